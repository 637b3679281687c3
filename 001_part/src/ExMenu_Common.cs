/*
 * Main menu hub. It shows the player's honor, coins, points, unlock counts and notification icons,
 * and slides its menu buttons in from off-screen locators. When a button is pressed, the buttons
 * slide out and the chosen sub-menu opens once the matching tween ends. Every button tween in
 * MoveToOutPosition reports to OnCompleteButtonTransition with its own menu name, and
 * pressedMenuName decides which of those reports opens a menu. pressedMenuName also locks out
 * further presses until Open or OpenDefaultMenu clears it. During the tutorial only the button for
 * the current phase is accepted.
 */
using UnityEngine;
using System;

public class ExMenu_Common : EX2D_GUIController {

	public exSpriteFont HonorText;
	public exSpriteFont CoinText;
	public exSpriteFont PointText;
	public exSpriteFont RankText;

	public exSprite Back;

	public exSprite ButtonGame;
	public exSprite ButtonAlbum;
	public exSprite ButtonCraft;
	public exSprite ButtonShop;
	public exSprite ButtonOption;
	public exSprite ButtonHelp;
	public exSprite PointBoard;

	public GameObject LocatorTitle;
	public GameObject LocatorGame;
	public GameObject LocatorAlbum;
	public GameObject LocatorCraft;
	public GameObject LocatorShop;
	public GameObject LocatorOption;
	public GameObject LocatorHelp;
	public GameObject LocatorPointBoard;
	public GameObject LocatorSwapIn;

	public GameObject OutLocatorGame;
	public GameObject OutLocatorAlbum;
	public GameObject OutLocatorCraft;
	public GameObject OutLocatorShop;
	public GameObject OutLocatorOption;
	public GameObject OutLocatorHelp;
	public GameObject OutLocatorPointBoard;
	
	public GameObject LocatorKuma;
	public GameObject OutLocatorKuma;

	public exSprite Kuma;

	public exSpriteAnimation KumaAnimation;

	public exSpriteFont ButtonGameText;
	public exSpriteFont ButtonAlbumText;
	public exSpriteFont ButtonCraftText;
	public exSpriteFont ButtonShopText;
	public exSpriteFont ButtonOptionText;
	public exSpriteFont ButtonHelpText;
	public exSpriteFont ValueAlbum;
	public exSpriteFont ValueCraft;

	public GameObject DailyIcon;
	
	public GameObject DialogNewHonor;
	public exSpriteFont NewHonorName;
	public exSpriteFont NewHonorDesc;
	public exSpriteFont NewHonorMessage;

	public GameObject DialogHardMode;
	public exSpriteFont DialogHardModeDesc;

	public exSpriteFont CoinUpTimeLabel;
	public exSpriteFont CoinUpTime;

	public GameObject AlbumNewIcon;
	public GameObject CraftCreateIcon;	

	private string pressedMenuName = string.Empty;

	protected override void OnUpdateSub()
	{
		// While the coin timer runs, the countdown text is refreshed every frame. The full status
		// is rebuilt only when CoinState flags a coin change, and clearing the flag limits that
		// rebuild to once per change.
		if( CoinState.IsEnable() )
		{
			CoinUpTime.text = CoinState.GetTimeRemaining();

			// 通常はこっちが反映されます.
			if( CoinState.IsCoinUpdated() ){
				UpdateCurrentStatus();
				CoinState.SetCoinUpdated( false );
			}

		} else {
			// 減少中通知の状態であれば一度切る.
			// ※コインが減っている以上 UpdateStatus は走行するので.
			if (CoinUpTime.enabled || CoinUpTimeLabel.enabled) {
				// When the timer has stopped but its labels are still on, one rebuild lets
				// UpdateCurrentStatus set their visibility from the coin count.
				UpdateCurrentStatus ();
			}
		}
	}

	public override void Open( bool isAnimation ) {

		GameManager.UnloadCurrentMap();

		// 毎回表示.
		Back.enabled = true; // これだけは残す.
		// The backdrop is sized to 1.3 times the screen on each axis, so it overfills the screen
		// both ways.
		Back.width	 = Screen.width * 1.3f;
		Back.height	 = Screen.height * 1.3f;

		// Clearing the pressed name re-arms OnButtonPressed, which ignores presses while a name is
		// set.
		pressedMenuName = string.Empty;

		base.Open( true ); // 常にアニメーションつきで表示する.

		// ExMenu_Common では生成時に必ず閉じておく.
		DialogNewHonor.SetActiveRecursively(false);
		DialogHardMode.SetActiveRecursively(false);
		UpdateCurrentStatus();

		// Tutorial hints and popups run after the status refresh; the review prompt is checked
		// only here, not in OpenDefaultMenu.
		CheckTutorial();
		CheckPopup();
		CheckReviewWindow();

		GUIManager.OpenDebugger();
	}

	/// <summary>
	/// Returns to this menu from a sub-menu without replaying the open animation. Input is
	/// re-enabled, Kuma is put back at its start locator and the buttons tween back in.
	/// </summary>
	public void OpenDefaultMenu()
	{
		System.GC.Collect();
		GUIManager.OpenDebugger();

		GameManager.UnloadCurrentMap();

		ControllerEnabled = true;
		pressedMenuName = string.Empty;
		Kuma.gameObject.transform.position = LocatorKuma.transform.position;
		MoveToDefaultPosition();
		UpdateCurrentStatus();

		CheckTutorial();
		CheckPopup();
	}

	private void CheckPopup()
	{
		// The two checks are independent, so both dialogs can open in the same call. Only the
		// hard-mode flag is cleared here; the honor check clears nothing.
		if( MessageManager.GetNotifyHardMode() )
		{
			MessageManager.SetNotifyHardMode( false ); // 通知済み.
			OpenDialog( "DialogHardMode" );
		}
		if( MessageManager.HasNewHonor() )
		{
			OpenDialog( "DialogHonor" );	
		}
	}

	private	void CheckTutorial()
	{
		if (TutorialManager.IsTutorial()) {
			
			switch (TutorialManager.GetCurrentPhase()) {
			case TutorialManager.Phase.Main_Tap_Start:
				TutorialManager.Show (TutorialManager.Phase.Main_Tap_Start);
				break;
			case TutorialManager.Phase.Album_Tap_Album:
				TutorialManager.Show (TutorialManager.Phase.Album_Tap_Album);
				break;
			case TutorialManager.Phase.Craft_Tap_Craft:
				TutorialManager.Show (TutorialManager.Phase.Craft_Tap_Craft);
				break;
			case TutorialManager.Phase.Main_Text_Preview:
				TutorialManager.Show (TutorialManager.Phase.Main_Text_Preview);
				break;
			default:
				break;
			}
		}
	}

	private void CheckReviewWindow()
	{
		if( MessageManager.GetShowReview() )
		{
			// A state of 0 means the prompt has not been shown. Setting 1 and saving it makes
			// later opens skip the prompt while the saved state stays 1.
			if( GameData.GetReviewWindowState() == 0 )
			{
				Native.goReview();
				GameData.SetReviewWindowState(1);
				GameData.Save();
			}
		}
	}

	public override void Close( bool isAnimation )
	{
		GUIManager.CloseDebugger();
		base.Close( isAnimation );
	}

	protected override void AssignLocalizedStrings()
	{
		ButtonGameText.text = GameString.GetString("GUI_TITLE_MAPSELECT");
		ButtonAlbumText.text = GameString.GetString("GUI_TITLE_ALBUM");
		ButtonCraftText.text = GameString.GetString("GUI_TITLE_CRAFT");
		ButtonShopText.text = GameString.GetString("GUI_TITLE_SHOP");
		ButtonOptionText.text = GameString.GetString("GUI_TITLE_OPTION");
		ButtonHelpText.text = GameString.GetString("GUI_TITLE_HELP");
	}

	public void UpdateCurrentStatus()
	{
		int currentHonorID = KumaStatus.GetHonor();
		string currentHonor = Parameters.Honors.GetHonor( currentHonorID ).LocalizeKey;
		HonorText.text = GameString.GetString( currentHonor );
		CoinText.text = KumaStatus.GetCoin().ToString();
		PointText.text = KumaStatus.GetPoint().ToString();
		// Counts are zero-padded to two digits; for example, 7 unlocked out of 12 gives "07/12".
		ValueCraft.text = string.Format("{0:D2}", FireworksStatus.GetUnlockedCount() ) + "/" + GameData.FIREWORKS_SPECIAL_NUM;
		ValueAlbum.text = string.Format("{0:D2}", SpecialAudienceStatus.GetUnlockedCount() ) + "/" + GameData.AUDIENCE_NUM;
		// The rank shows the raw honor ID, not the localized honor name used above.
		RankText.text = "Rank " + KumaStatus.GetHonor().ToString();

		// At or above ADD_MAX_COIN the refill countdown is hidden; below it, both the label and
		// the timer are shown.
		if( KumaStatus.GetCoin() >= CoinState.ADD_MAX_COIN )
		{
			CoinUpTimeLabel.gameObject.SetActiveRecursively( false );
			CoinUpTime.gameObject.SetActiveRecursively( false );
			CoinUpTime.text = CoinState.GetTimeRemaining();
		}
		else
		{
			CoinUpTimeLabel.gameObject.SetActiveRecursively( true );
			CoinUpTime.gameObject.SetActiveRecursively( true );
		}

		if( MessageManager.HasNewVip() ){
			AlbumNewIcon.SetActiveRecursively( true );
		} else {
			AlbumNewIcon.SetActiveRecursively( false );
		}

		if( MessageManager.HasCreatableFire() ){
			CraftCreateIcon.SetActiveRecursively( true );
		} else {
			CraftCreateIcon.SetActiveRecursively( false );
		}

		if( GameData.GetDailyPresentFlag() == true ){
			DailyIcon.SetActiveRecursively( true );
			// While the flag is set, the daily icon pulses between its current scale and 1.5 on a
			// 0.7 s ping-pong loop.
			iTween.ScaleTo( DailyIcon, iTween.Hash(
				"x", 1.5f, "y", 1.5f, "z", 1.5f,
				"time", 0.7f,
				"looptype", iTween.LoopType.pingPong ,
				"easetype", iTween.EaseType.linear ));
		} else {
			DailyIcon.SetActiveRecursively( false );
		}
	}

	public override void OnButtonPressed( EX2D_Button iButton )
	{
		// A non-empty pressedMenuName means a slide-out is already under way, so further presses
		// are dropped until the menu is reopened.
		if (pressedMenuName != string.Empty) {
			return; // Prool ボタン.
		} else if (TutorialManager.IsTutorial()) {
			EL_Singleton<TutorialManager>.GetInstance().OnTutorialButtonPressed( iButton );
		}

		// チュートリアル中に、プッシュして構わないボタンかをチェック.
		if( CheckTutorialButtonPress( iButton.name ) == false )
		{
			return;
		}

		// Menu buttons only start the slide-out, and the sub-menu opens later in
		// OnCompleteButtonTransition. The Kuma and dialog-close buttons act at once.
		switch( iButton.name )
		{
		case "ButtonMap":
			if (TutorialManager.IsTutorial()) {
				TutorialManager.SetNextPhase(  TutorialManager.Phase.Main_Tap_Start  );
				TutorialManager.Hide();
			}
			MoveToOutPosition("Menu_MapSelect");
			break;
		case "ButtonShop":
			MoveToOutPosition("Menu_Shop");
			break;
		case "ButtonHelp":
			MoveToOutPosition("Menu_Help");
			break;
		case "ButtonCraft":
			if (TutorialManager.IsTutorial()) {
				TutorialManager.SetNextPhase(  TutorialManager.Phase.Craft_Tap_Craft  );
				TutorialManager.Hide();
			}
			MoveToOutPosition("Menu_Craft");
			break;
		case "ButtonAlbum":
			if (TutorialManager.IsTutorial()) {
				TutorialManager.SetNextPhase(  TutorialManager.Phase.Album_Tap_Album  );
				TutorialManager.Hide();
			}
			if( MessageManager.HasNewVip() ){
				AlbumNewIcon.SetActiveRecursively( false );
			}
			MoveToOutPosition("Menu_Album");
			break;
		case "ButtonOption":
			MoveToOutPosition("Menu_Option");
			break;
		case "ButtonKuma":
			Native.goDeveloperSite();
			break;
		case "ButtonNewHonorClose":
			CloseDialog("DialogHonor");
			break;
		case "ButtonHardModeClose":
			CloseDialog("DialogHardMode");
			break;
		}
	}	

	private bool CheckTutorialButtonPress( string name )
	{
		// チュートリアル中でなければ処理しない.
		if( TutorialManager.IsTutorial() == false ) {
			return true;
		}

		// Phases not listed here allow any button; the preview and add-coin phases block every
		// button on this menu.
		bool is_push = true;
		switch( TutorialManager.GetCurrentPhase() )
		{
			case TutorialManager.Phase.Main_Tap_Start:
				if( !name.Equals( "ButtonMap" ) )  is_push = false;
				break;

			case TutorialManager.Phase.Album_Tap_Album:
				if( !name.Equals( "ButtonAlbum" ) )  is_push = false;
				break;

			case TutorialManager.Phase.Craft_Tap_Craft:
				if( !name.Equals( "ButtonCraft" ) )  is_push = false;
				break;

			case TutorialManager.Phase.Main_Text_Preview:
			case TutorialManager.Phase.Main_Add_Coin:
				// ポップの表示や、演出予約中は処理させない.
				is_push = false;
				break;
		}

		return is_push;
	}

	public void OnCompleteButtonTransition( string toName )
	{
		// Every button tween calls back here with its own name, and the debugger is closed on each
		// callback before the name filter. Only the callback matching the pressed menu continues,
		// so one slide-out opens one menu even though Option and Help report last, at 1.0 s.
		GUIManager.CloseDebugger();

		if (pressedMenuName != toName) return;

		switch( toName )
		{
		// None of the slide-out tweens reports "Status"; this branch runs only when a caller
		// passes that name directly and pressedMenuName equals it.
		case "Status":
			MoveToDefaultPosition();
			break;
		case "Menu_MapSelect":
			GUIManager.Open( "Menu_MapSelect", false );
			break;
		case "Menu_Shop":
			// 個数制限画面は特別.
			GUIManager.Open( "Menu_Shop", false );
			break;
		case "Menu_Help":
			// ヘッダの情報は見えなくていいので State は変えない.
			GUIManager.Open( "Menu_Help", false );
			break;
		case "Menu_Craft":
			// クラフトはポイントやコインが表示が必要.
			GUIManager.Open( "Menu_Craft", false );
			break;
		case "Menu_Album":
			// アルバムは見えなくていいのでStateは変えない.
			GUIManager.Open( "Menu_Album", false );
			break;
		case "Menu_Option":
			GUIManager.Open( "Menu_Option", false );
			break;
		}
	}

	private void MoveToDefaultPosition()
	{
		// Slides everything back to the on-screen locators with staggered delays of 0 to 0.3 s, so
		// the last buttons arrive at 1.0 s.
		iTween.MoveTo( PointBoard.gameObject, iTween.Hash(
			"position", LocatorPointBoard.transform.position,
			"time", 0.5f,
			"loopType", iTween.LoopType.none ));

		iTween.MoveTo( ButtonGame.gameObject, iTween.Hash(
			"position", LocatorGame.transform.position,
			"time", 0.7f,
			"loopType", iTween.LoopType.none ));
		iTween.MoveTo( ButtonAlbum.gameObject, iTween.Hash(
			"position", LocatorAlbum.transform.position,
			"time", 0.7f,
			"loopType", iTween.LoopType.none,
			"delay", 0.1f ));
		iTween.MoveTo( ButtonCraft.gameObject, iTween.Hash(
			"position", LocatorCraft.transform.position,
			"time", 0.7f,
			"loopType", iTween.LoopType.none,
			"delay", 0.2f ));
		iTween.MoveTo( ButtonShop.gameObject, iTween.Hash(
			"position", LocatorShop.transform.position,
			"time", 0.7f,
			"loopType", iTween.LoopType.none,
			"delay", 0.3f ));
		iTween.MoveTo( ButtonOption.gameObject, iTween.Hash(
			"position", LocatorOption.transform.position,
			"time", 0.7f,
			"loopType", iTween.LoopType.none,
			"delay", 0.3f ));
		iTween.MoveTo( ButtonHelp.gameObject, iTween.Hash(
			"position", LocatorHelp.transform.position,
			"time", 0.7f,
			"loopType", iTween.LoopType.none,
			"delay", 0.3f ));

		// Kuma drifts to its out locator over 15 s and then restarts from its start point on each
		// loop.
		iTween.MoveTo( Kuma.gameObject, iTween.Hash(
			"position", OutLocatorKuma.transform.position,
			"time", 15.0f,
			"easetype", iTween.EaseType.linear,
			"loopType", iTween.LoopType.loop ));
	}

	private void MoveToOutPosition( string pressName )
	{
		ControllerEnabled = false;
		pressedMenuName = pressName;

		iTween.MoveTo( PointBoard.gameObject, iTween.Hash(
			"position", OutLocatorPointBoard.transform.position,
			"time", 0.7f,
			"loopType", iTween.LoopType.none ));

		// The pressed button slides to the title locator and the rest slide to their out locators;
		// Option and Help always go out because they have no title case.
		iTween.MoveTo( ButtonGame.gameObject, iTween.Hash(
			"position", pressName == "Menu_MapSelect" ? LocatorTitle.transform.position : OutLocatorGame.transform.position,
			"time", 0.7f,
			"loopType", iTween.LoopType.none,
			"oncompletetarget", gameObject,
			"oncomplete", "OnCompleteButtonTransition",
			"oncompleteparams", "Menu_MapSelect" ));

		iTween.MoveTo( ButtonAlbum.gameObject, iTween.Hash(
			"position", pressName == "Menu_Album" ? LocatorTitle.transform.position : OutLocatorAlbum.transform.position,
			"time", 0.7f,
			"loopType", iTween.LoopType.none,
			"delay", 0.1f,
			"oncompletetarget", gameObject,
			"oncomplete", "OnCompleteButtonTransition",
			"oncompleteparams", "Menu_Album" ));

		iTween.MoveTo( ButtonCraft.gameObject, iTween.Hash(
			"position", pressName == "Menu_Craft" ? LocatorTitle.transform.position : OutLocatorCraft.transform.position,
			"time", 0.7f,
			"loopType", iTween.LoopType.none,
			"delay", 0.2f,
			"oncompletetarget", gameObject,
			"oncomplete", "OnCompleteButtonTransition",
			"oncompleteparams", "Menu_Craft" ));

		iTween.MoveTo( ButtonShop.gameObject, iTween.Hash(
			"position", pressName == "Menu_Shop" ? LocatorTitle.transform.position : OutLocatorShop.transform.position,
			"time", 0.7f,
			"loopType", iTween.LoopType.none,
			"delay", 0.2f,
			"oncompletetarget", gameObject,
			"oncomplete", "OnCompleteButtonTransition",
			"oncompleteparams", "Menu_Shop" ));

		iTween.MoveTo( ButtonOption.gameObject, iTween.Hash(
			"position", OutLocatorOption.transform.position,
			"time", 0.7f,
			"loopType", iTween.LoopType.none,
			"delay", 0.3f,
			"oncompletetarget", gameObject,
			"oncomplete", "OnCompleteButtonTransition",
			"oncompleteparams", "Menu_Option" ));

		iTween.MoveTo( ButtonHelp.gameObject, iTween.Hash(
			"position", OutLocatorHelp.transform.position,
			"time", 0.7f,
			"loopType", iTween.LoopType.none,
			"delay", 0.3f,
			"oncompletetarget", gameObject,
			"oncomplete", "OnCompleteButtonTransition",
			"oncompleteparams", "Menu_Help" ));

		// Kuma leaves in 1 s and snaps back to its start locator when that tween ends, ready for
		// the next MoveToDefaultPosition.
		iTween.MoveTo( Kuma.gameObject, iTween.Hash(
			"position", OutLocatorKuma.transform.position,
			"time", 1.0f,
			"easetype", iTween.EaseType.linear,
			"loopType", iTween.LoopType.none,
			"oncompletetarget", gameObject,
			"oncomplete", "SetKumaToDefaultPos" ));
	}

	public void SetKumaToDefaultPos()
	{
		Kuma.transform.position = LocatorKuma.transform.position;
	}

	public void SwapTitleBarPosition( string fromName, string toName )
	{
		// Only the MapSelect-to-Shop swap is handled; any other pair leaves the title bar as it
		// is.
		if( fromName.Equals( "MapSelect" ) == true
		 && toName.Equals( "Shop" ) == true )
		{
			iTween.MoveTo( ButtonGame.gameObject, iTween.Hash(
				"position", OutLocatorPointBoard.transform.position,
				"time", 0.5f,
				"loopType", iTween.LoopType.none ));

			// Shop is first placed at the swap-in locator so that it slides into the title slot
			// from there.
			ButtonShop.transform.position = LocatorSwapIn.transform.position;

			iTween.MoveTo( ButtonShop.gameObject, iTween.Hash(
				"position", LocatorTitle.transform.position,
				"time", 0.5f,
				"loopType", iTween.LoopType.none ));
		}
	}

	/// <summary>
	/// After an animated Open, the buttons slide in only once the open animation has finished.
	/// </summary>
	public override void OnOpened()
	{
		GameManager.UnloadCurrentMap();
		MoveToDefaultPosition();
	}


	public override void OnClosed()
	{
	}

	private void OpenDialog( string name )
	{
		switch( name )
		{
			case "DialogHonor":
				SoundPool.PlaySE("SE_HAPPY");

				int newHonor = MessageManager.GetNewHonor();
				NewHonorName.text = GameString.GetString( Parameters.Honors.GetHonor( newHonor ).LocalizeKey );
				NewHonorDesc.text = GameString.GetString( "GUI_COMMON_GET_HONOR" );
				NewHonorMessage.text = GameString.GetString( Parameters.Honors.GetHonor( newHonor ).MessageKey );

				// The dialog grows from a y-scale of 0 to full size in 0.35 s, a vertical pop-in.
				DialogNewHonor.transform.localScale = new Vector3( 1, 0, 1 );
				DialogNewHonor.SetActiveRecursively( true );
				iTween.ScaleTo( DialogNewHonor.gameObject, iTween.Hash(
					"scale", new Vector3(1, 1, 1),
					"time", 0.35f,
					"easetype", iTween.EaseType.easeOutExpo ));				

				break;

			case "DialogHardMode":
				SoundPool.PlaySE("SE_HAPPY");

				DialogHardModeDesc.text = GameString.GetString( "NOTIFY_HARD_MODE" );

				DialogHardMode.transform.localScale = new Vector3( 1, 0, 1 );
				DialogHardMode.SetActiveRecursively( true );
				iTween.ScaleTo( DialogHardMode.gameObject, iTween.Hash(
					"scale", new Vector3(1, 1, 1),
					"time", 0.35f,
					"easetype", iTween.EaseType.easeOutExpo ));				
				break;
		}
	}

	private void CloseDialog( string name )
	{
		switch( name )
		{
			case "DialogHonor":
				// Closing reverses the pop-in over 0.25 s. OnDialogClosed deactivates the dialog
				// only when that tween ends, so it stays visible while it shrinks.
				iTween.ScaleTo( DialogNewHonor.gameObject, iTween.Hash(
					"scale", new Vector3(1, 0, 1),
					"time", 0.25f,
					"easetype", iTween.EaseType.easeOutExpo ,
					"oncompletetarget", gameObject,
					"oncomplete", "OnDialogClosed",
					"oncompleteparams", "DialogHonor"));
				break;

			case "DialogHardMode":
				iTween.ScaleTo( DialogHardMode.gameObject, iTween.Hash(
					"scale", new Vector3(1, 0, 1),
					"time", 0.25f,
					"easetype", iTween.EaseType.easeOutExpo,
					"oncompletetarget", gameObject,
					"oncomplete", "OnDialogClosed",
					"oncompleteparams", "DialogHardMode"));
				break;
		}	
	}

	/// <summary>
	/// iTween calls this through its oncomplete message, passing the dialog name given in
	/// CloseDialog.
	/// </summary>
	private void OnDialogClosed( string name )
	{
		switch( name )
		{
			case "DialogHonor":
				DialogNewHonor.SetActiveRecursively( false );
				break;
			case "DialogHardMode":
				DialogHardMode.SetActiveRecursively( false );
				break;
		}
	}
}
