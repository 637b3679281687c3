/*
 * Loss screen: opening it pauses the game, and its back button asks GameManager to retire the run
 * before closing itself.
 */
using UnityEngine;

public class Main_Lose : EX2D_GUIController {
	public override void Open( bool isAnimation ) {
		GameManager.Pause(true);
		base.Open (isAnimation);
	}
	
	public override void Close( bool isAnimation ) {
		base.Close( isAnimation );
	}
	
	protected override void AssignLocalizedStrings() {
	}
	
	public override void OnButtonPressed( EX2D_Button iButton ) {
		switch( iButton.name ) {
		case "ButtonBack":
			GameManager.RequestRetire();
			Close(false);
			break;
		
		default:
			break;
		}
	}
}
