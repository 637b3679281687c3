/*
 * Builds and drives the map-select screen: a carousel of five map icons around the current map,
 * three VIP audience slots for that map, the hi score, and four pop-up dialogs for spending coins.
 * LoadCurrentMapElement instantiates every per-map object and records it in instances, and
 * UnloadCurrentMapElement destroys them, so the two must stay paired. Changing map first saves the
 * new index, then slides the icons with iTween, and the slide's completion calls ReloadMap to
 * rebuild everything for the new map. Dialogs open by growing their Y scale from 0 and close by
 * shrinking it, with OnDialogClosed hiding them afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExMenu_MapSelect : EX2D_GUIController
{
	
	/// <summary>
	/// Centre slot for the current map's icon; MoveNext and MovePrev also slide icons to its world
	/// position.
	/// </summary>
	public GameObject MapIconLocator;
	/// <summary>
	/// Side slots, read by index: 0 previous map, 1 next map, 2 map two back, 3 map two ahead. The
	/// code uses four entries.
	/// </summary>
	public GameObject[] AnotherMapIconLocator;
	/// <summary>
	/// Three parents, one per VIP slot, each receiving a state frame and an audience icon on every
	/// load.
	/// </summary>
	public GameObject[] AudienceLocators;
	
	public exSpriteFont MapName;
	
	// Infomation window
	public exSoftClip	ClipArea;
	
	public exSpriteFont HiScoreValue;
	
	// Dialog coin
	public GameObject DialogCoin;
	public exSpriteFont CurrentCoinText;
	public exSpriteFont NextCoinText;
	public exSpriteFont DialogCoinDesc;
	
	// Dialog new map
	public GameObject DialogNewMap;
	public GameObject DialogNewMapIconLocator;
	public exSpriteFont DialogMapNo;
	public exSpriteFont DialogMapName;
	public exSpriteFont DialogKumaMessage;
	public exSpriteFont DialogNewMapDesc;
	/// <summary>
	/// Icon created for the new-map dialog, kept so OnDialogClosed can destroy it once the close
	/// animation ends.
	/// </summary>
	private GameObject dialogNewMapLoadIcon;
	/// <summary>
	/// Map index reported by MessageManager on Open; the dialog shows it as a 1-based number.
	/// </summary>
	private int newMapID;
	
	// No coin
	public GameObject DialogNoCoin;
	public exSpriteFont DialogNoCoinMessage;
	
	// Dialog invite
	public GameObject DialogInvite;
	public exSpriteFont DialogInviteMessage;
	public exSpriteFont DialogInviteCurrCoin;
	public exSpriteFont DialogInviteNextCoin;
	public exSpriteFont DialogInviteVipInfo;
	/// <summary>
	/// Which VIP slot (0 to 2) was last tapped; the invite dialog's Yes and Info buttons both act
	/// on this slot.
	/// </summary>
	private int inviteSelectedIndex = 0;

	// Vip Rank
	public exSpriteFont[] RankTexts = new exSpriteFont[3];

	// Hard Badge
	public exSprite[] HardBadge = new exSprite[3];

	// Hatena ICON
	public Object hatenaIconPrefab;
	
	/// <summary>
	/// Carousel icons in the order 0 previous, 1 current, 2 next, 3 two back, 4 two ahead, which is
	/// not the AnotherMapIconLocator order; MoveNext and MovePrev index into it.
	/// </summary>
	private GameObject[] currentMapIcons = new GameObject[5];
	
	private GameObject nextSlideIcon;
	
	// 読み込んだインスタンスがしまわれるリスト.
	private List< GameObject > instances = new List< GameObject >();
	
	// 現在のステージに対応するVIPerのIDを格納する.
	private int[] currentVipID = new int[3];
	
	//--------------------------------------------------
	// setting
	//--------------------------------------------------
	
	// Opening
	public override void Open(bool isAnimation)
	{
		// Swipe flags are cleared so a drag left over from before the menu closed cannot trigger a
		// map change.
		isSwipeDetectorBegan = false;
		isSwipeExecuted = false;
		base.Open(isAnimation);
		LoadCurrentMapElement();
		
		CheckTutorial();

		DialogCoin.SetActiveRecursively(false);
		DialogNewMap.SetActiveRecursively(false);
		DialogNoCoin.SetActiveRecursively(false);
		DialogInvite.SetActiveRecursively(false);

		// A new-map index of 0 never opens the dialog, even when HasNewMap reports one.
		if( MessageManager.HasNewMap() )
		{
			newMapID = MessageManager.GetNewMap();
			if( newMapID != 0 )
			{
				OpenDialog( "DialogNewMap" );
			}
		}
	}
	
	/// <summary>
	/// Shows the tutorial prompt only when the tutorial is at the Map_Tap_Map phase; every other
	/// phase shows nothing here.
	/// </summary>
	private void CheckTutorial()
	{
		if( TutorialManager.IsTutorial() )
		{
			switch( TutorialManager.GetCurrentPhase() )
			{
			case TutorialManager.Phase.Map_Tap_Map:
				TutorialManager.Show( TutorialManager.Phase.Map_Tap_Map );
				break;
			}
		}
	}
	
	// Closing
	public override void Close(bool isAnimation)
	{
		// The lock prefab reference is dropped before Resources.UnloadUnusedAssets so that asset
		// is no longer held by this menu when unused assets are released.
		if( hatenaIconPrefab != null )
			hatenaIconPrefab = null;
		UnloadCurrentMapElement();
		Resources.UnloadUnusedAssets();
		base.Close(isAnimation);
	}
	
	protected override void AssignLocalizedStrings()
	{
		
	}
	
	//--------------------------------------------------
	// update
	//--------------------------------------------------
	public void LoadCurrentMapElement()
	{
		// Previous and next indices wrap around the map count; e.g. with 8 maps and current map 0,
		// previous is 7, two back is 6, next is 1, two ahead is 2.
		int currentMapID = MapStatus.GetCurrentMap();
		int nextIconIndex = ( currentMapID + 1 ) % GameData.MAP_NUM;
		int lastIconIndex = currentMapID - 1;
		if( lastIconIndex < 0 )
		{
			lastIconIndex = GameData.MAP_NUM + lastIconIndex;
		}
		
		// Minorな位置にもうひとつ表示する
		int farNextIconIndex = ( currentMapID + 2 ) % GameData.MAP_NUM;
		// A negative index is wrapped by adding the map count; this relies on current minus 2
		// never being below minus the map count.
		int farLastIconIndex = currentMapID - 2;
		if( farLastIconIndex < 0 )
		{
			farLastIconIndex = GameData.MAP_NUM + farLastIconIndex;
		}
		
		Stage currStage = Parameters.Stages.GetStage( currentMapID );
		Stage lastStage = Parameters.Stages.GetStage( lastIconIndex );
		Stage nextStage = Parameters.Stages.GetStage( nextIconIndex );
		Stage farLastStage = Parameters.Stages.GetStage( farLastIconIndex );
		Stage farNextStage = Parameters.Stages.GetStage( farNextIconIndex );
		
		// タイトル
		MapName.text = MapStatus.IsUnlocked( currentMapID ) ? GameString.GetString( currStage.LocalizeKey ) : "???????";
		// アイコン
		GameObject iconCurrent = Instantiate( Resources.Load( currStage.IconPrefabPath ) ) as GameObject;
		iconCurrent.transform.parent = MapIconLocator.transform;
		iconCurrent.transform.localPosition = Vector3.zero;
		
		GameObject iconLast = Instantiate( Resources.Load( lastStage.IconPrefabPath ) ) as GameObject;
		iconLast.transform.parent = AnotherMapIconLocator[0].transform;
		iconLast.transform.localPosition = Vector3.zero;
		
		GameObject iconNext = Instantiate( Resources.Load( nextStage.IconPrefabPath ) ) as GameObject;
		iconNext.transform.parent = AnotherMapIconLocator[1].transform;
		iconNext.transform.localPosition = Vector3.zero;
		
		GameObject iconAddLeft = Instantiate( Resources.Load( farLastStage.IconPrefabPath ) ) as GameObject;
		iconAddLeft.transform.parent = AnotherMapIconLocator[2].transform;
		iconAddLeft.transform.localPosition = Vector3.zero;
		
		GameObject iconAddRight = Instantiate( Resources.Load( farNextStage.IconPrefabPath ) ) as GameObject;
		iconAddRight.transform.parent = AnotherMapIconLocator[3].transform;
		iconAddRight.transform.localPosition = Vector3.zero;

		hatenaIconPrefab = Resources.Load("Fire/FireIcon_Lock");
		
		// Each locked map icon is blackened and gets the lock prefab as a child, drawn at z -1 and
		// scaled 2x; being a child, it is destroyed along with its icon.
		if(! MapStatus.IsUnlocked( currentMapID ) )
		{
			exSprite bg = iconCurrent.GetComponent< exSprite >();
			bg.color = Color.black;
			var instance = Instantiate( hatenaIconPrefab ) as GameObject;
			instance.transform.parent = iconCurrent.transform;
			instance.transform.localPosition = new Vector3( 0.0f, 0.0f, -1.0f );
			instance.transform.localScale = new Vector3( 2.0f, 2.0f, 1.0f );
		}	
		if( ! MapStatus.IsUnlocked( lastIconIndex ) )
		{
			exSprite bg = iconLast.GetComponent< exSprite >();
			bg.color = Color.black;
			var instance = Instantiate( hatenaIconPrefab ) as GameObject;
			instance.transform.parent = iconLast.transform;
			instance.transform.localPosition = new Vector3( 0.0f, 0.0f, -1.0f );
			instance.transform.localScale = new Vector3( 2.0f, 2.0f, 1.0f );
		}
		if( ! MapStatus.IsUnlocked( nextIconIndex ) )
		{
			exSprite bg = iconNext.GetComponent< exSprite >();
			bg.color = Color.black;
			var instance = Instantiate( hatenaIconPrefab ) as GameObject;
			instance.transform.parent = iconNext.transform;
			instance.transform.localPosition = new Vector3( 0.0f, 0.0f, -1.0f );
			instance.transform.localScale = new Vector3( 2.0f, 2.0f, 1.0f );
		}
		if( ! MapStatus.IsUnlocked( farLastIconIndex ) )
		{
			exSprite bg = iconAddLeft.GetComponent< exSprite >();
			bg.color = Color.black;
			var instance = Instantiate( hatenaIconPrefab ) as GameObject;
			instance.transform.parent = iconAddLeft.transform;
			instance.transform.localPosition = new Vector3( 0.0f, 0.0f, -1.0f );
			instance.transform.localScale = new Vector3( 2.0f, 2.0f, 1.0f );
		}
		if( ! MapStatus.IsUnlocked( farNextIconIndex ) )
		{
			exSprite bg = iconAddRight.GetComponent< exSprite >();
			bg.color = Color.black;
			var instance = Instantiate( hatenaIconPrefab ) as GameObject;
			instance.transform.parent = iconAddRight.transform;
			instance.transform.localPosition = new Vector3( 0.0f, 0.0f, -1.0f );
			instance.transform.localScale = new Vector3( 2.0f, 2.0f, 1.0f );
		}
		
		// Every icon goes into instances, which UnloadCurrentMapElement destroys, so a reload
		// leaves nothing behind.
		instances.Add( iconCurrent );
		instances.Add( iconLast );
		instances.Add( iconNext );
		instances.Add( iconAddLeft );
		instances.Add( iconAddRight );
		
		currentMapIcons[ 0 ] = iconLast;
		currentMapIcons[ 1 ] = iconCurrent;
		currentMapIcons[ 2 ] = iconNext;
		currentMapIcons[ 3 ] = iconAddLeft;
		currentMapIcons[ 4 ] = iconAddRight;

		// Fills the three VIP slots from the current stage's audience list. Each gets a frame
		// chosen by state (Frame0 locked, Frame1 not satisfied, Frame2 satisfied) and an icon
		// placed at z -5, in front of the frame.
		for( int i = 0; i < 3; ++i )
		{
			int viperID = currStage.ApeearAudience[ i ];
			SpecialAudienceStatus.State state = SpecialAudienceStatus.GetState( viperID );
			// state
			string prefabPath = string.Empty;
			switch( state )
			{
			case SpecialAudienceStatus.State.Locked:
				prefabPath = "IconFrame/Frame0";
				break;
			case SpecialAudienceStatus.State.NotSatisfied:
				prefabPath = "IconFrame/Frame1";
				break;
			case SpecialAudienceStatus.State.Satisfied:
				prefabPath = "IconFrame/Frame2";
				break;
			}
			var clearMark = Instantiate( Resources.Load( prefabPath ) ) as GameObject;
			clearMark.transform.parent = AudienceLocators[ i ].transform;
			clearMark.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
			instances.Add( clearMark );
			
			// prefab path
			string prefabIconpath = string.Empty;
			// Any state ordered at or after NotSatisfied shows the real icon. E.g. VIP 7 not
			// satisfied loads "Audience/1/Icon_07", and satisfied loads "Audience/2/Icon_07".
			if( SpecialAudienceStatus.GetState( viperID ) >= SpecialAudienceStatus.State.NotSatisfied )
			{
				int rankNumber = ( SpecialAudienceStatus.GetState( viperID ) == SpecialAudienceStatus.State.NotSatisfied ) ? 1 : 2;
				prefabIconpath = "Audience/" + rankNumber + string.Format( "/Icon_{0:D2}", viperID );
				
				RankTexts[ i ].text = string.Empty;
			}
			else
			{
				prefabIconpath = "Audience/Icon_Lock";
				
				// A locked slot shows the stage's requirement instead, e.g. "Rank 3" when
				// AppearLeastFireCount for that slot is 3.
				RankTexts[ i ].text = "Rank " + currStage.AppearLeastFireCount[ i ].ToString();
			}
			
			var icon = Instantiate( Resources.Load( prefabIconpath ) ) as GameObject;
			icon.transform.parent = AudienceLocators[ i ].transform;
			icon.transform.localPosition = new Vector3( 0.0f, 0.0f, -5.0f );
			currentVipID[ i ] = currStage.ApeearAudience[ i ];
			instances.Add( icon );

			// The hard badge appears only when hard mode is both unlocked and active, and then
			// only if that VIP's hard-mode state is true.
			if( GameData.GetHardModeUnlocked () && GameData.GetHardModeActive () )
			{
				HardBadge[ i ].gameObject.SetActiveRecursively( SpecialAudienceStatus.GetHardModeState( viperID ) );
			}
			else
			{
				HardBadge[ i ].gameObject.SetActiveRecursively( false );
			}
		}
		
		// Refreshed after the new sprites are parented, so the clip area covers what this load
		// created.
		ClipArea.UpdateClipList();
		
		// Hi score
		HiScoreValue.text = MapStatus.GetHiScore( currentMapID ).ToString();		
	}
	
	/// <summary>
	/// Destroys every object recorded in instances and clears the list. It also hides the hard
	/// badges so the next load starts from a hidden state.
	/// </summary>
	public void UnloadCurrentMapElement()
	{
		if( instances != null && instances.Count > 0)
		{
			foreach( GameObject item in instances )
			{
				Destroy( item );
			}
		}
		instances.Clear();
		
		for( int i = 0; i < 3; ++i )
		{
			Destroy( currentMapIcons[ i ] );
			currentMapIcons[ i ] = null;
		}
		
		for( int i = 0; i < 3; ++i )
		{
			HardBadge[ i ].gameObject.SetActiveRecursively( false );
		}
	}
	
	/// <summary>
	/// Called when the carousel slide finishes; it rebuilds all icons from the map index that
	/// IncreaseMapId or DecreaseMapId already saved.
	/// </summary>
	private void ReloadMap()
	{
		UnloadCurrentMapElement();
		LoadCurrentMapElement();
	}
	
	/// <summary>
	/// Does nothing during the tutorial. Otherwise it advances with wrap-around (the last map goes
	/// to 0), saves, and refreshes the VIP IDs before the slide starts.
	/// </summary>
	private void IncreaseMapId()
	{
		if( TutorialManager.IsTutorial() )
		{
			return;
		}
		
		int currMapIndex = MapStatus.GetCurrentMap();
		int nextMapIndex = (currMapIndex + 1) % GameData.MAP_NUM;
		MapStatus.SetCurrentMap( nextMapIndex );
		GameData.Save();
		UpdateVipperID();
		
		MoveNext();
	}
	
	/// <summary>
	/// Mirror of IncreaseMapId: e.g. from map 0 with 8 maps it moves to 7, saves, and then slides
	/// the icons the other way.
	/// </summary>
	private void DecreaseMapId()
	{
		if( TutorialManager.IsTutorial() )
		{
			return;
		}
		
		int currMapIndex = MapStatus.GetCurrentMap();
		int lastMapIndex = currMapIndex - 1;
		if( lastMapIndex < 0 )
		{
			lastMapIndex = GameData.MAP_NUM + lastMapIndex;
		}
		MapStatus.SetCurrentMap( lastMapIndex );
		GameData.Save();
		UpdateVipperID();

		MovePrev();
	}
	
	/// <summary>
	/// Updates currentVipID right away, so VIP buttons pressed during the slide already target the
	/// new map's audience.
	/// </summary>
	private void UpdateVipperID()
	{
		int currMapIndex = MapStatus.GetCurrentMap();
		Stage currStage = Parameters.Stages.GetStage( currMapIndex );
		for( int i = 0; i < 3; ++i )
		{
			currentVipID[ i ] = currStage.ApeearAudience[ i ];
		}
	}
	
	// Map slide
	private void MoveNext()
	{
		// Shifts the carousel one step left over 0.3 s: previous goes to the two-back slot,
		// current to previous, next to centre, and two-ahead to next. Only the current icon's
		// tween calls ReloadMap.
		iTween.MoveTo( currentMapIcons[0], 
						iTween.Hash("position", AnotherMapIconLocator[2].gameObject.transform.position, 
									"time", 0.3f,
									"loopType", iTween.LoopType.none,
									"easetype",iTween.EaseType.easeOutExpo) );
		iTween.MoveTo( currentMapIcons[1], 
						iTween.Hash("position", AnotherMapIconLocator[0].gameObject.transform.position, 
									"time", 0.3f,
									"loopType", iTween.LoopType.none,
									"easetype",iTween.EaseType.easeOutExpo,
									"oncompletetarget", gameObject,
									"oncomplete", "ReloadMap") );
		iTween.MoveTo( currentMapIcons[2], 
						iTween.Hash("position", MapIconLocator.gameObject.transform.position, 
									"time", 0.3f,
									"loopType", iTween.LoopType.none,
									"easetype",iTween.EaseType.easeOutExpo) );
		iTween.MoveTo( currentMapIcons[4], 
						iTween.Hash("position", AnotherMapIconLocator[1].gameObject.transform.position, 
									"time", 0.3f,
									"loopType", iTween.LoopType.none,
									"easetype",iTween.EaseType.easeOutExpo) );
	}
		
	private void MovePrev()
	{
		// Shifts one step right: previous goes to centre, current to next, next to two-ahead, and
		// two-back to previous. ReloadMap again runs when the current icon's tween finishes.
		iTween.MoveTo( currentMapIcons[0], 
						iTween.Hash("position", MapIconLocator.gameObject.transform.position, 
									"time", 0.3f,
									"loopType", iTween.LoopType.none,
									"easetype",iTween.EaseType.easeOutExpo) );
		iTween.MoveTo( currentMapIcons[1], 
						iTween.Hash("position", AnotherMapIconLocator[1].gameObject.transform.position, 
									"time", 0.3f,
									"loopType", iTween.LoopType.none,
									"easetype",iTween.EaseType.easeOutExpo,
									"oncompletetarget", gameObject,
									"oncomplete", "ReloadMap") );
		iTween.MoveTo( currentMapIcons[2], 
						iTween.Hash("position", AnotherMapIconLocator[3].gameObject.transform.position, 
									"time", 0.3f,
									"loopType", iTween.LoopType.none,
									"easetype",iTween.EaseType.easeOutExpo) );
		iTween.MoveTo( currentMapIcons[3], 
						iTween.Hash("position", AnotherMapIconLocator[0].gameObject.transform.position, 
									"time", 0.3f,
									"loopType", iTween.LoopType.none,
									"easetype",iTween.EaseType.easeOutExpo) );
	}

	private bool CheckUnlocked( int next )
	{
		return MapStatus.IsUnlocked( next );
	}
	
	//--------------------------------------------------
	// events
	//--------------------------------------------------
	
	public override void OnButtonPressed(EX2D_Button iButton)
	{
		// Dispatches by the pressed button's GameObject name; any name not listed is ignored.
		switch( iButton.name )
		{
		case "Back":
			// During the Map_Tap_Map tutorial phase, Back is swallowed so the player cannot leave
			// the screen.
			if( TutorialManager.IsTutorial()
				&& TutorialManager.GetCurrentPhase() == TutorialManager.Phase.Map_Tap_Map )
			{
				return;
			}
			Close(false);
			GUIManager.OpenCommonDefaultMenu();
			break;
		case "ButtonStart":
			// Start only acts on an unlocked map: with at least one coin it asks for confirmation,
			// otherwise it offers the shop.
			if( MapStatus.IsUnlocked( MapStatus.GetCurrentMap() ) )
			{
				if( KumaStatus.GetCoin() > 0 )
				{
					if( TutorialManager.IsTutorial() )
					{
						TutorialManager.Hide();
					}
					OpenDialog( "DialogCoin" );
				}
				else
				{
					OpenDialog( "DialogNoCoin" );
				}
			}
			break;
		case "DialogGameYes":
			if( MapStatus.IsUnlocked( MapStatus.GetCurrentMap() ) )
			{
				if( TutorialManager.IsTutorial() )
				{
					TutorialManager.SetNextPhase( TutorialManager.Phase.Map_Tap_Map );
				}
				
				// One coin is taken only if any remain. Then the menu closes, the stage is
				// readied, and the gauge and score maximums are set to the stage's
				// SatisfactionPoint.
				if( KumaStatus.GetCoin() > 0 )
				{
					KumaStatus.AddCoin( -1 );
				}
				CloseDialog( "DialogCoin" );
				Close(true);
				GameManager.ReadyStage();
				int maxValue = GameManager.stages.GetStage( MapStatus.GetCurrentMap() ).SatisfactionPoint;
				EL_Singleton<GaugeController2>.GetInstance().SetMaxValue( maxValue );
				EL_Singleton<PleasureScore>.GetInstance().SetMaxValue( maxValue );
			}
			break;
		case "DialogGameNo":
			CloseDialog("DialogCoin");
			break;
		case "DialogNewMapClose":
			CloseDialog("DialogNewMap");
			break;
		case "DialogNoCoinYes":
			CloseDialog("DialogNoCoin");

			GUIManager.Open( "Menu_Shop", true );
			GUIManager.SwapCommonMenuTitleBar( "MapSelect", "Shop" );
			break;
		case "DialogNoCoinNo":
			CloseDialog("DialogNoCoin");
			break;
		case "DialogInviteYes":
			if( MapStatus.IsUnlocked( MapStatus.GetCurrentMap() ) )
			{
				// Inviting costs 2 coins; with fewer, it returns at once and leaves the dialog and
				// menu untouched.
				if( KumaStatus.GetCoin() >= 2 )
				{
					KumaStatus.AddCoin( -2 );
				}
				else
				{
					return;
				}
				
				if( TutorialManager.GetFinishAndFixVip() )
				{
					TutorialManager.SetFinishAndFixVip( false );
				}
				Close(true);
				// Passes the ID of the VIP slot picked by inviteSelectedIndex to GameManager
				// before the stage is readied.
				GameManager.SetInvite( currentVipID[ inviteSelectedIndex ] );
				GameManager.ReadyStage();
				int maxValue = GameManager.stages.GetStage( MapStatus.GetCurrentMap() ).SatisfactionPoint;
				EL_Singleton<GaugeController2>.GetInstance().SetMaxValue( maxValue );
				EL_Singleton<PleasureScore>.GetInstance().SetMaxValue( maxValue );
			}
			break;
		case "DialogInviteNo":
			CloseDialog("DialogInvite");
			break;
		case "DialogInviteInfo":
			OpenVipperInfo( inviteSelectedIndex );
			break;
		case "ButtonNextMap":
			IncreaseMapId();
			break;
		case "ButtonPrevMap":
			DecreaseMapId();
			break;
		// VIP boss
		case "VipButton0":
			SoundPool.PlaySE( "SE_SELECT" );
			inviteSelectedIndex = 0;
			// With 2 or more coins, an unlocked VIP opens the invite dialog and a locked one does
			// nothing. With fewer coins, the info popup is tried instead.
			if( KumaStatus.GetCoin() >= 2 )
			{
				if( SpecialAudienceStatus.GetState( currentVipID[ inviteSelectedIndex ] ) != SpecialAudienceStatus.State.Locked )
				{
					OpenDialog( "DialogInvite" );
				}
			}
			else
			{
				OpenVipperInfo( inviteSelectedIndex );	
			}
			break;
		case "VipButton1":
			SoundPool.PlaySE( "SE_SELECT" );
			inviteSelectedIndex = 1;
			if( KumaStatus.GetCoin() >= 2 )
			{
				if( SpecialAudienceStatus.GetState( currentVipID[ inviteSelectedIndex ] ) != SpecialAudienceStatus.State.Locked )
				{
					OpenDialog( "DialogInvite" );
				}
			}
			else
			{
				OpenVipperInfo( inviteSelectedIndex );	
			}
			break;
		case "VipButton2":
			SoundPool.PlaySE( "SE_SELECT" );
			inviteSelectedIndex = 2;
			if( KumaStatus.GetCoin() >= 2 )
			{
				if( SpecialAudienceStatus.GetState( currentVipID[ inviteSelectedIndex ] ) != SpecialAudienceStatus.State.Locked )
				{
					OpenDialog( "DialogInvite" );
				}
			}
			else
			{
				OpenVipperInfo( inviteSelectedIndex );	
			}
			break;
		default:
			break;
		}
	}
	
	private void OpenVipperInfo( int buttonIndex )
	{
		// Opens the audience info popup only for a VIP at or after NotSatisfied; a locked VIP gets
		// no popup.
		int id = currentVipID[ buttonIndex ];
		if( SpecialAudienceStatus.GetState( id ) >= SpecialAudienceStatus.State.NotSatisfied )
		{
			var payload = new Popup_AudienceInfo.AudienceInfoPayload( Parameters.Audiences.GetAudience( id ) );
			GUIManager.OpenPopup( "Popup_AudienceInfo", false, payload);
		}
	}
	
	// Swipe
	private bool isSwipeDetectorBegan = false;
	/// <summary>
	/// Set once a drag has changed the map, so one touch changes it at most once; the start
	/// position is in screen pixels.
	/// </summary>
	private bool isSwipeExecuted = false;
	private Vector3 detectBeganPos;
	
	protected override bool OnTouchBegan ()
	{
		// A swipe is armed only when the touch starts on the SwipeDetector or ButtonStart
		// collider. Touch 0 is used when present, else the mouse.
		isSwipeDetectorBegan = false;
		isSwipeExecuted = false;
		Vector3 screenTouchPoint;
		if( Input.touchCount > 0 )
		{
			screenTouchPoint = Input.GetTouch( 0 ).position;
		}
		else
		{
			screenTouchPoint = Input.mousePosition;
		}
		
		Ray ray = GUICamera.ScreenPointToRay( screenTouchPoint );
		RaycastHit hit;
		if( Physics.Raycast (ray, out hit, 1000.0f, GUILayerMask.value ) )
		{
			GameObject hitObject = hit.collider.gameObject;
			if( hitObject != null )
			{
				if( hitObject.name == "SwipeDetector" || hitObject.name == "ButtonStart" )
				{
					isSwipeDetectorBegan = true;
					if( Input.touchCount > 0 )
					{
						detectBeganPos = Input.GetTouch( 0 ).position;
					}
					else
					{
						detectBeganPos = Input.mousePosition;
					}
				}
			}
		}
		return true;
	}
	
	protected override bool OnTouchMoved ()
	{
		// The offset is start minus current, so dragging right gives a negative x. E.g. a start at
		// x 200 and current x 240 gives -40, past the 30-pixel threshold, and moves to the
		// previous map.
		if( isSwipeDetectorBegan
			&& ! isSwipeExecuted )
		{
			Vector3 screenTouchPoint;
			if( Input.touchCount > 0 )
			{
				screenTouchPoint = Input.GetTouch( 0 ).position;
			}
			else
			{
				screenTouchPoint = Input.mousePosition;
			}

			Vector3 moved = detectBeganPos - screenTouchPoint;
			const float moveRange = 30.0f;
			if( moved.x < -moveRange )
			{
				isSwipeDetectorBegan = false;
				DecreaseMapId ();
				isSwipeExecuted = true;
			}
			else if( moved.x > moveRange )
			{
				isSwipeDetectorBegan = false;
				isSwipeExecuted = true;
				IncreaseMapId ();
			}
			else
			{
				// no code
			}
		}

		return true;
	}

	protected override bool OnTouchEnded ()
	{
		// Returns false only when this touch produced a swipe; every other path returns true. Both
		// flags are reset either way.
		if( isSwipeExecuted )
		{
			isSwipeDetectorBegan = false;
			isSwipeExecuted = false;
			return false;
		}
		
		isSwipeDetectorBegan = false;
		isSwipeExecuted = false;
		return true;
	}

	//--------------------------------------------------
	// Private
	//--------------------------------------------------
	private void OpenDialog( string name )
	{
		// Each dialog refreshes its texts, collapses to Y scale 0, activates, and grows to full
		// size over 0.35 s. The coin texts preview the balance after paying, e.g. 5 then 4, or 5
		// then 3 for an invite.
		switch( name )
		{
		case "DialogCoin":
			CurrentCoinText.text = KumaStatus.GetCoin().ToString();
			NextCoinText.text = ( KumaStatus.GetCoin() - 1 ).ToString();
			DialogCoinDesc.text = GameString.GetString( "GUI_MAP_USE_COIN" );
			DialogCoin.transform.localScale = new Vector3( 1, 0, 1 );
			DialogCoin.SetActiveRecursively(true);
			iTween.ScaleTo( DialogCoin.gameObject,
				iTween.Hash( "scale", new Vector3( 1, 1, 1 ), 
				"time", 0.35f, 
				"easetype", iTween.EaseType.easeOutExpo ) );
			break;
		case "DialogNewMap":
			SoundPool.PlaySE( "SE_HAPPY" );
			// Shown as 1-based: index 2 gives "No.3", message key "MAP_OPEN02" and icon
			// "Map/MapIcon_02".
			DialogMapNo.text = "No." + ( newMapID + 1 ).ToString();
			DialogMapName.text = GameString.GetString( Parameters.Stages.GetStage( newMapID ).LocalizeKey );
			DialogKumaMessage.text = GameString.GetString( string.Format( "MAP_OPEN{0:D2}", newMapID ) );
			DialogNewMapDesc.text = GameString.GetString( "GUI_MAP_NEW_MAP_DESC" );
			GameObject iconNewMap = Instantiate( Resources.Load( string.Format( "Map/MapIcon_{0:D2}", newMapID ) ) ) as GameObject;
			iconNewMap.transform.parent = DialogNewMapIconLocator.transform;
			iconNewMap.transform.localPosition = Vector3.zero;
			iconNewMap.transform.localScale = new Vector3( 0.85f, 0.85f, 1.0f );
			dialogNewMapLoadIcon = iconNewMap;
			DialogNewMap.transform.localScale = new Vector3( 1, 0, 1 );
			DialogNewMap.SetActiveRecursively(true);
			iTween.ScaleTo( DialogNewMap.gameObject,
				iTween.Hash( "scale", new Vector3( 1, 1, 1 ),
				"time", 0.35f,
				"easetype", iTween.EaseType.easeOutExpo ) );
			break;
		case "DialogNoCoin":
			DialogNoCoinMessage.text = GameString.GetString( "GUI_MAP_NO_COIN_DIALOG" );
			DialogNoCoin.transform.localScale = new Vector3( 1, 0, 1 );
			DialogNoCoin.SetActiveRecursively(true);
			iTween.ScaleTo( DialogNoCoin.gameObject,
				iTween.Hash( "scale", new Vector3( 1, 1, 1 ), 
				"time", 0.35f, 
				"easetype", iTween.EaseType.easeOutExpo ) );
			break;
		case "DialogInvite":
			DialogInviteCurrCoin.text = KumaStatus.GetCoin().ToString();
			DialogInviteNextCoin.text = ( KumaStatus.GetCoin() - 2 ).ToString();	
			DialogInviteMessage.text = GameString.GetString("GUI_MAP_USE_COIN_INVITE");
			DialogInviteVipInfo.text = GameString.GetString( "GUI_MAP_VIPINFO" );	
			DialogInvite.transform.localScale = new Vector3( 1, 0, 1 );
			DialogInvite.SetActiveRecursively(true);
			iTween.ScaleTo( DialogInvite.gameObject,
				iTween.Hash( "scale", new Vector3( 1, 1, 1 ), 
				"time", 0.35f, 
				"easetype", iTween.EaseType.easeOutExpo ) );
			break;
		}
	}
	
	private void CloseDialog( string name )
	{
		switch( name )
		{
		case "DialogCoin":
			// Shrinks the named dialog to Y scale 0 over 0.25 s. Its completion calls
			// OnDialogClosed with the same name, so the dialog stays active until the animation
			// ends.
			iTween.ScaleTo( DialogCoin.gameObject,
				iTween.Hash( "scale", new Vector3( 1, 0, 1 ), 
				"time", 0.25f, 
				"easetype", iTween.EaseType.easeOutExpo,
				"oncompletetarget", gameObject,
				"oncomplete", "OnDialogClosed",
				"oncompleteparams", "DialogCoin" ) );
			break;
		case "DialogNewMap":
			iTween.ScaleTo( DialogNewMap.gameObject,
				iTween.Hash( "scale", new Vector3( 1, 0, 1 ),
				"time", 0.25f,
				"easetype", iTween.EaseType.easeOutExpo,
				"oncompletetarget", gameObject,
				"oncomplete", "OnDialogClosed",
				"oncompleteparams", "DialogNewMap" ) );
			break;
		case "DialogNoCoin":
			iTween.ScaleTo( DialogNoCoin.gameObject,
				iTween.Hash( "scale", new Vector3( 1, 0, 1 ),
				"time", 0.25f,
				"easetype", iTween.EaseType.easeOutExpo,
				"oncompletetarget", gameObject,
				"oncomplete", "OnDialogClosed",
				"oncompleteparams", "DialogNoCoin" ) );
			break;
		case "DialogInvite":
			iTween.ScaleTo( DialogInvite.gameObject,
				iTween.Hash( "scale", new Vector3( 1, 0, 1 ),
				"time", 0.25f,
				"easetype", iTween.EaseType.easeOutExpo,
				"oncompletetarget", gameObject,
				"oncomplete", "OnDialogClosed",
				"oncompleteparams", "DialogInvite" ) );
			break;
		}
	}
	
	private void OnDialogClosed( string name )
	{
		// Deactivates the dialog whose close animation finished. The new-map dialog also destroys
		// its instantiated icon so it is not duplicated the next time it opens.
		switch( name )
		{
		case "DialogCoin":
			DialogCoin.SetActiveRecursively(false);
			break;
		case "DialogNewMap":
			if( dialogNewMapLoadIcon != null )
			{
				Destroy( dialogNewMapLoadIcon );
				dialogNewMapLoadIcon = null;
			}
			DialogNewMap.SetActiveRecursively(false);
			break;
		case "DialogNoCoin":
			DialogNoCoin.SetActiveRecursively(false);
			break;
		case "DialogInvite":
			DialogInvite.SetActiveRecursively (false);
			break;
		}
	}
}
