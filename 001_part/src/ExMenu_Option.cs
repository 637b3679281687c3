/*
 * Options screen that shows ON or OFF for music, sound effects and hard mode, read from GameData,
 * and flips each setting when its button is pressed. The hard mode row is shown only once hard
 * mode is unlocked.
 */
using UnityEngine;

public class ExMenu_Option : EX2D_GUIController {
	public exSpriteFont MenuTitle;
	
	public exSprite    BGM;
	public exSprite    SE;
	public exSpriteFont BGMStateText;
	public exSpriteFont SEStateText;
	
	public exSprite HardMode;
	public exSpriteFont HardModeText;
	
	public override void Open( bool isAnimation ) {
		base.Open (isAnimation);
		
		if (GameData.GetHardModeUnlocked()) {
			HardMode.gameObject.SetActiveRecursively(true);
		} else {
			HardMode.gameObject.SetActiveRecursively(false);
		}
		
		SetButtonState();
	}

	public override void Close( bool isAnimation ) {
		base.Close( isAnimation );
	}

	protected override void AssignLocalizedStrings() {
		MenuTitle.text = GameString.GetString("GUI_TITLE_OPTION");
	}
	
	/// <summary>
	/// Runs after every toggle so the labels always match the stored settings.
	/// </summary>
	private void SetButtonState(){
		BGMStateText.text = GameData.GetUseBGM() ? "ON" : "OFF";
		SEStateText.text  = GameData.GetUseSE()  ? "ON" : "OFF";
		HardModeText.text = GameData.GetHardModeActive() ? "ON" : "OFF";
	}
	
	public override void OnButtonPressed( EX2D_Button iButton ) {
		switch( iButton.name ) {
		case "Back":
			Close(false);
			GUIManager.OpenCommonDefaultMenu();
			break;
		
		case "BGM":
			GameData.SetUseBGM(!GameData.GetUseBGM());
			SetButtonState();
			// The new setting decides playback: off stops the music at once, and on restarts the
			// title track.
			if(!GameData.GetUseBGM()) {
				SoundPool.StopBGM();
			} else {
				SoundPool.PlayBGM("BGM_TITLE");
			}
			SoundPool.PlaySE("SE_SELECT");
			break;
		
		case "SE":
			GameData.SetUseSE(!GameData.GetUseSE());
			SetButtonState();
			SoundPool.PlaySE("SE_SELECT");
			break;
			
		case "HardMode":
			// The hard mode toggle refreshes the label but plays no select sound.
			GameData.SetHardModeActive(!GameData.GetHardModeActive());
			SetButtonState();
			break;
			
		default:
			break;
		}
	}
}
