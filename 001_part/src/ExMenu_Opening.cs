/*
 * Runs the title screen: the logo bounces into place over 2 s, then the start prompt and a
 * character animation appear, the right firework plays at once and the left one after 0.5 s. The
 * start button then leaves for the common menu.
 */
using UnityEngine;

public class ExMenu_Opening : EX2D_GUIController {
	
	public Texture2D fadeTexture;
    public exSprite Logo;

	public GameObject StartObj;
	public exSpriteFont Start;
	public exSpriteAnimation KumaAnimation;
	
	public exSpriteAnimation right;
	public exSpriteAnimation left;
    
    //--------------------------------------------------
	// setting
	//--------------------------------------------------
	
	// Opening
	public override void Open(bool isAnimation)
	{
		LocalizeTextureLoader.LoadTexture( "GUI_Back02" );
		
		base.Open(isAnimation);

		right.gameObject.SetActiveRecursively( false );
		left.gameObject.SetActiveRecursively( false );
		
		StartObj.gameObject.SetActiveRecursively( false );
		
		// The logo's arrival drives the sequence, because ShowStartButton runs only from this
		// tween's completion.
		iTween.MoveTo( Logo.gameObject,
						iTween.Hash(  "position", new Vector3( 0.0f, 250.0f, -10.0f ),
							"time", 2.0f,
							"loopType", iTween.LoopType.none,
							"easetype", iTween.EaseType.easeOutBounce,
							"isLocal", true,
							"oncompletetarget", gameObject,
							"oncomplete", "ShowStartButton" ) );
	}

	public void ShowStartButton()
	{
		StartObj.gameObject.SetActiveRecursively( true );

		left.gameObject.SetActiveRecursively( false );
		
		GameManager.SetOpeningLaunchMode( true );
		KumaAnimation.Play( "Kuma_OP_Launch" );

		right.gameObject.SetActiveRecursively( true );
		right.Play( "Title_Hanabi" );

		// Used as a 0.5 s timer: the tweened value is ignored, and CompleteCount starts the left
		// firework when it ends.
		iTween.ValueTo( gameObject, 
						iTween.Hash( "from", 0.0f,
									"to", 1.0f,
									"time", 0.5f,
									"onupdate", "ValueUpdate",
									"oncompletetarget", gameObject,
									"oncomplete", "CompleteCount" ) );
	}
	/// <summary>
	/// Empty on purpose, as a target for the ValueTo tween's onupdate.
	/// </summary>
	public void ValueUpdate( float val )
	{
	}
	public void CompleteCount()
	{
        left.gameObject.SetActiveRecursively(true);
		left.Play( "Title_Hanabi" );
	}
	
	// Closing
	public override void Close(bool isAnimation)
	{
		base.Close(isAnimation);
		// Unloaded after base.Close, pairing the LoadTexture call made in Open.
		LocalizeTextureLoader.UnloadTexture( "GUI_Back02" );
	}
	
	protected override void AssignLocalizedStrings()
	{
		Start.text = GameString.GetString( "GUI_OP_START" );
	}
	
	//--------------------------------------------------
	// events
	//--------------------------------------------------
	
	public override void OnButtonPressed(EX2D_Button iButton)
	{
		switch( iButton.name )
		{
		case "ButtonStatus":
			// Turns opening-launch mode off before the common menu opens, undoing the flag set in
			// ShowStartButton.
			Close(false);
			GameData.LoadDailyPresentStatus();
			GameManager.SetOpeningLaunchMode( false );
			GUIManager.OpenCommonMenu();
			break;
		default:
			break;
		}
	}
}
