/*
 * Pause menu that pauses the game on open and unpauses it on Resume. Retire is guarded by a
 * confirmation dialog that scales open and shut with tweens set to ignore the time scale.
 * OnDialogClosed is the tween callback that hides the dialog once it has shrunk.
 */
using UnityEngine;

public class Main_Pause : EX2D_GUIController {
	public exSpriteFont ResumeText;
	public exSpriteFont RetireText;
	public exSprite     Back;
	
	public GameObject RetireDialog;
	public exSpriteFont RetireDialogText;
	
	public override void Open( bool isAnimation ) {
		RetireDialog.SetActiveRecursively(false);
		
		// The backdrop is 1.3 times the screen in each direction; for example, 1280×720 gives
		// 1664×936.
		Back.width  = Screen.width * 1.3f;
		Back.height = Screen.height * 1.3f;
		GameManager.Pause(true);
		base.Open( isAnimation );
	}
	
	public override void OnOpened() {
		RetireDialog.SetActiveRecursively(false);
	}

	public override void Close( bool isAnimation ) {
		base.Close( isAnimation );
	}
	
	protected override void AssignLocalizedStrings() {
		ResumeText.text = GameString.GetString("GUI_PAUSE_RESUME");
		RetireText.text = GameString.GetString("GUI_PAUSE_RETIRE");
	}
	
	public override void OnButtonPressed( EX2D_Button iButton ) {
		switch( iButton.name ) {
		case "ButtonResume":
			Close(false);
			GameManager.Pause(false);
			break;
		
		case "ButtonRetire":
			OpenDialog("DialogRetire");
			break;
		case "RetireDialogYes":
			// The retire request is made before the dialog starts shrinking and the menu closes.
			GameManager.RequestRetire();
			CloseDialog("DialogRetire");
			Close( false );
			break;
		case "RetireDialogNo":
			CloseDialog("DialogRetire");
			break;
		
		default:
			break;
		}
	}
	
	private void OpenDialog(string name) {
		switch(name) {
		case "DialogRetire":
			RetireDialogText.text = GameString.GetString("GUI_PAUSE_RETIRE_MESSAGE");
			
			// The dialog starts flat, at y scale 0, and is activated before its 0.35 s grow to
			// full height.
			RetireDialog.transform.localScale=new Vector3(1.0f, 0.0f, 1.0f);
			RetireDialog.SetActiveRecursively(true);
			iTween.ScaleTo(
				RetireDialog,
				iTween.Hash(
					"scale", new Vector3(1.0f,1.0f,1.0f),
					"time", 0.35f, 
					"easetype", iTween.EaseType.easeOutExpo,
					"ignoretimescale", true));
			break;
		
		default: break;
		}
	}
	
	private void CloseDialog(string name) {
		switch(name) {
		case "DialogRetire":
			iTween.ScaleTo(
				RetireDialog,
				iTween.Hash(
					"scale", new Vector3(1.0f, 0.0f, 1.0f),
					"time", 0.25f, 
					"easetype", iTween.EaseType.easeOutExpo,
					"oncompletetarget", gameObject,
					"oncomplete", "OnDialogClosed",
					"oncompleteparams", "DialogRetire",
					"ignoretimescale", true));
			break;
		
		default: break;
		}
	}
	
	/// <summary>
	/// Receives "DialogRetire" through oncompleteparams and deactivates the dialog once it has
	/// shrunk to zero height.
	/// </summary>
	private void OnDialogClosed(string name) {
		switch(name) {
		case "DialogRetire":
			RetireDialog.SetActiveRecursively(false);
			break;
		
		default: break;
		}
	}
}
