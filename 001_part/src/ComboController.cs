/*
 * Displays the combo count through a singleton. A count of 0 hides the counter; any other count
 * shows it, sets the text to the count followed by Hit and replays the object's animation.
 */
using UnityEngine;

public class ComboController : EL_Singleton<ComboController> {
    public exSpriteFont ComboValue;
    private int comboNum;
    private float startTime;

    protected override void Initialize() {
    }
    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    public void SetCombo(int count) {
        comboNum = count;
        if (count == 0) {
            ComboValue.gameObject.SetActiveRecursively(false);
        }
        else {
            if (!ComboValue.gameObject.active) {
                ComboValue.gameObject.SetActiveRecursively(true);
            }
            ComboValue.text = comboNum + "  Hit";
            gameObject.animation.Play();
        }
    }
}
