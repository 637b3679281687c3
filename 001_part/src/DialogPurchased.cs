/*
 * A purchase-confirmation popup that starts inactive. When opened, it grows the dialog from zero
 * height over one second and shows the text set through SetText only after the tween completes.
 * The Close button hides the dialog and closes the controller.
 */
using UnityEngine;

public class DialogPurchased : EX2D_GUIController {

	public GameObject Dialog;
	public exSpriteFont DialogText;

	void Awake() {
		gameObject.SetActiveRecursively(false);
	}

	public override void Open (bool isAnimation) {
		base.Open(isAnimation);
		Dialog.SetActiveRecursively(true);
		DialogText.gameObject.SetActiveRecursively(false);

		Dialog.transform.localScale = new Vector3 (1, 0, 1);
		iTween.ScaleTo (Dialog, iTween.Hash ( "y", 1f, "time", 1f, "isLocal", true, "oncomplete", "OnComplete", "oncompletetarget", gameObject ));
	}
	void OnComplete() {
		DialogText.gameObject.SetActiveRecursively(true);
		DialogText.text = text;
	}

	/// <summary>
	/// Static, so SetText can be called before any instance exists; it must be set before the
	/// opening tween completes to appear.
	/// </summary>
	private static string text;
	public static void SetText(string str) {
		text = str;
	}

	// Update is called once per frame
	void Update () {	
	}
	
	public override void OnButtonPressed(EX2D_Button iButton) {	
		switch ( iButton.name ) {
			case "Close":
				Dialog.SetActiveRecursively(false);
				Close(false);
				break;
			default:
				break;
		}
	}
}
