/*
 * Shows a detail popup for one special audience member. Open fills the name, favorite firework and
 * description from the payload, and spawns the face icon. It also spawns the photo when that
 * audience is Satisfied. OnOpened then slides the panel in. The Back button slides it out and
 * calls Close when done, which destroys the spawned icons and releases the three photo textures
 * loaded in Open. Tutorial phases advance as the popup opens and closes.
 */
using UnityEngine;

public class Popup_AudienceInfo : EX2D_GUIController
{
	/// <summary>
	/// Open reads info straight from this cast payload without a null check, so callers must pass
	/// this type.
	/// </summary>
	public class AudienceInfoPayload : Object
	{
		public SpecialAudience info;

		public AudienceInfoPayload( SpecialAudience sa )
		{
			info = sa;
		}
	}
	
	public GameObject MoveTarget;
	public GameObject MiniPhotoLocator;
	public GameObject PhotoLocator;

	public exSpriteFont NameLabel;
	public exSpriteFont FavoriteLabel;
	public exSpriteFont FavoriteFireName;
	public exSpriteFont DescriptionText;

	/// <summary>
	/// Instances created by Open and destroyed by UnloadIcons.
	/// </summary>
	private GameObject photoObject;
	private GameObject faceObject;

	public override void Open( bool isAnimation )
	{
		base.Open( isAnimation );
	}

	public override void Open( bool isAnimation, Object payload )
	{
		// The three textures loaded here are released by the matching calls in Close.
		LocalizeTextureLoader.LoadTexture("GUI_Photo00");
		LocalizeTextureLoader.LoadTexture("GUI_Photo01");
		LocalizeTextureLoader.LoadTexture("GUI_Photo02");

		base.Open( false, payload );

		SoundPool.PlaySE("SE_SELECT");
		// Clears icons left by an earlier Open before the new ones are created.
		UnloadIcons();

		FavoriteLabel.text = GameString.GetString( "GUI_ALBUM_FAV_FIRE" );
		
		AudienceInfoPayload ap = payload as AudienceInfoPayload;
		
		NameLabel.text = GameString.GetString( ap.info.LocalizeKey );

		int favoriteFireID = ap.info.FavoriteFireID;
		// A negative FavoriteFireID means there is no favorite, and the name stays empty.
		FavoriteFireName.text = string.Empty;
		if( favoriteFireID >= 0 )
		{
			string fireLocalizeKey = Parameters.Fireworks.GetFire( favoriteFireID ).LocalizeKey;
			FavoriteFireName.text = GameString.GetString( fireLocalizeKey );
		}

		DescriptionText.text   = GameString.GetString( ap.info.DescriptionKey );
		
		// slideを設定しても良いが
		MoveTarget.transform.localPosition	= new Vector3( 600f, 0f, -100f );

		// Face Icon
		string faceFilePath = string.Format( "Audience/MiniPhoto/Mini_{0:D2}", ap.info.ID );
		// Icons load by two-digit ID, so ID 3 reads Audience/MiniPhoto/Mini_03; the instance sits
		// on its locator at zero offset and unit scale.
		GameObject faceIcon = Instantiate( Resources.Load( faceFilePath ) ) as GameObject;
		faceIcon.transform.parent = MiniPhotoLocator.transform;
		faceIcon.transform.localPosition = new Vector3( 0f, 0f, 0f );
		faceIcon.transform.localScale    = new Vector3( 1f, 1f, 1f );
		faceObject = faceIcon;

		// Photo Poster
		if( SpecialAudienceStatus.GetState( ap.info.ID ) == SpecialAudienceStatus.State.Satisfied )
		{
			string photoFilePath = string.Format( "Audience/Photo/Photo_{0:D2}", ap.info.ID );
			GameObject photoIcon = Instantiate( Resources.Load( photoFilePath ) ) as GameObject;
			photoIcon.transform.parent = PhotoLocator.transform;
			photoIcon.transform.localPosition = new Vector3( 0f, 0f, 0f );
			// The photo exists only for a Satisfied audience and is shown at 1.3 times size in x
			// and y.
			photoIcon.transform.localScale    = new Vector3( 1.3f, 1.3f, 1f );
			photoObject = photoIcon;
		}

		// サイトチュートリアル制御
		if( TutorialManager.IsTutorial() && (TutorialManager.GetCurrentPhase() == TutorialManager.Phase.Album_Tap_Vip ) )
		{
			// Opening during the Album_Tap_Vip phase moves the tutorial on to Album_Text_Vip.
			TutorialManager.SetNextPhase( TutorialManager.Phase.Album_Text_Vip );
		}

		// 次ページのチュートリアル制御
		CheckTutorial();
	}
	
	/// <summary>
	/// Slides MoveTarget in local space from x 600, where Open placed it, to x 0 over 0.7 s.
	/// </summary>
	public override void OnOpened()
	{
		// こっちのスライドで入ってくる
		iTween.MoveTo( MoveTarget,
		               iTween.Hash
		               (
			"position", new Vector3( 0f, 0f, -100f ),
			"time", 0.7f,
			"loopType",	iTween.LoopType.none,
			"islocal", true
		)
		);
	}

	// 次ページに伝搬させたい場合はここに書いて制御する
	private void CheckTutorial()
	{
		if( TutorialManager.IsTutorial() )
		{
			TutorialManager.Phase currentPhase = TutorialManager.GetCurrentPhase();

			// 閉じないと次のページに進めず止まる
			if( currentPhase == TutorialManager.Phase.Album_Tap_Close )
			{
				TutorialManager.Show( TutorialManager.Phase.Album_Tap_Close );
			}
		}
		else
		{
			// なにもしない
		}
	}

	public override void OnClosed()
	{
		// アルバムに戻る完了
	}
	
	public override void Close( bool isAnimation )
	{
		// During the tutorial, closing sets and shows the Album_Tap_Close phase before anything is
		// unloaded.
		if( TutorialManager.IsTutorial() )
		{
			TutorialManager.SetNextPhase( TutorialManager.Phase.Album_Tap_Close );
			TutorialManager.Show( TutorialManager.GetCurrentPhase() );
		}

		// 下記の2つの処理は絶対にあわさって実行される
		UnloadIcons();

		LocalizeTextureLoader.UnloadTexture("GUI_Photo00");
		LocalizeTextureLoader.UnloadTexture("GUI_Photo01");
		LocalizeTextureLoader.UnloadTexture("GUI_Photo02");
		
		Resources.UnloadUnusedAssets( );
		base.Close( isAnimation );
	}

    protected override void AssignLocalizedStrings()
    {
    }

    public override void OnButtonPressed( EX2D_Button iButton )
    {
        switch( iButton.name )
        {
        case "Back":
            // Back slides the panel out to x 600, and when the tween ends it calls Close with
            // false.
            iTween.MoveTo( MoveTarget,
                iTween.Hash
                (
                    "position", new Vector3( 600f, 0f, -100f ),
                    "time", 0.7f,
                    "loopType",	iTween.LoopType.none,
                    "islocal", true,
                    "oncompletetarget",	gameObject,
                    "oncomplete",	"Close",
                    "oncompleteparams",	false
                )
            );
            break;
        }
    }

	// Unload
	private void UnloadIcons()
	{
		if( photoObject != null )
		{
			Destroy( photoObject );
			photoObject = null;
		}
		
		if( faceObject != null )
		{
			Destroy( faceObject );
			faceObject = null;
		}
	}
}
