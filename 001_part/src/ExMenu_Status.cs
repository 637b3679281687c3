/*
 * Status menu that shows the current point total and sends each named button to another menu. Each
 * route closes this menu with animation before opening the target.
 */
using UnityEngine;

public class ExMenu_Status : EX2D_GUIController {
	public exSpriteFont PointText;
	
	public override void Open( bool isAnimation ) {
		base.Open( isAnimation );
		
		UpdateCurrentStatus();
	}

	public override void Close( bool isAnimation ) {
		base.Close( isAnimation );
	}

	protected override void AssignLocalizedStrings() {
	}
	
	public void UpdateCurrentStatus() {
		// The total is appended to the "Point." prefix, so 1200 shows as "Point.1200".
		PointText.text     = "Point." + KumaStatus.GetPoint();
	}
	
	public override void OnButtonPressed( EX2D_Button iButton ) {
		switch( iButton.name ) {
		case "ButtonMap":
			Close(true);
			GUIManager.Open("Menu_MapSelect", true);
			break;
		
		case "ButtonShop":
			Close(true);
			GUIManager.Open("Menu_Shop", true);
			break;
		
		case "ButtonHelp":
			Close(true);
			GUIManager.Open("Menu_Help", true);
			break;
		
		case "ButtonCraft":
			Close(true);
			GUIManager.Open("Menu_Craft", true);
			break;
		
		case "ButtonAlbum":
			Close(true);
			GUIManager.Open("Menu_Album", true);
			break;
		
		case "ButtonOption":
			Close(true);
			GUIManager.Open("Menu_Option", true);
			break;
		
		case "ButtonMoreGames":
			break;
		
		default:
			break;
		}
	}
}
