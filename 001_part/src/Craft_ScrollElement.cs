/*
 * Holds the widgets of one firework row and switches it between locked and unlocked looks.
 * UpdateState rereads unlock status and current points for the row's ID, so rows can be refreshed
 * after a purchase without rebuilding them.
 */
using UnityEngine;

public class Craft_ScrollElement : MonoBehaviour {
    public GameObject LockMode;
    public GameObject UnlockMode;

    public int ID;
    public exSprite Icon;
    public exSpriteFont Name;
    public exSpriteFont SubText;

    public exSpriteFont PointNumText;

    public int UnlockPoint;
    public exSpriteFont UnlockPointText;

    public exSpriteFont YakuNumber;

    public GameObject EnableUnlockButton;
    public GameObject DisableUnlockButton;
    public Transform[] handLocator;
    public Transform iconLocator;
    public Transform lockIconLocator;

    public EX2D_Button UnlockButton;

    void Start () {
    }
    
    void Update () {
    }
    
    /// <summary>
    /// Exactly one of the two groups is active. Unlocked rows show the TERM_YAKU label and locked
    /// rows clear it.
    /// </summary>
    public void SetDisplayMode(bool unlocked) {
        if (unlocked) {
            UnlockMode.SetActiveRecursively(true);
            LockMode.SetActiveRecursively(false);
            SubText.text = GameString.GetString("TERM_YAKU");
        } else {
            UnlockMode.SetActiveRecursively(false);
            LockMode.SetActiveRecursively(true);
            SubText.text = string.Empty;
        }
    }

    public void UpdateState() {
        bool isUnlocked = FireworksStatus.IsUnlocked(ID);

        SetDisplayMode(isUnlocked);

        if (!isUnlocked) {
            // Only locked rows choose between the enabled and disabled button. The cost is read
            // from Parameters rather than the stored UnlockPoint field.
            bool hasUnlockPoint = KumaStatus.GetPoint() >= Parameters.Fireworks.GetFire(ID).UnlockPoint;
            EnableUnlockButton.SetActiveRecursively(hasUnlockPoint);
            DisableUnlockButton.SetActiveRecursively(!hasUnlockPoint);
        }
    }
}
