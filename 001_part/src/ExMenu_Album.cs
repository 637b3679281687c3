/*
 * Album screen. After the open animation it grows a clipped viewing area and loads the scroll list
 * once that growth ends. On Back it unloads the list, shrinks the area and returns to the common
 * menu. isAnimation blocks button handling while either tween runs.
 */
using UnityEngine;

public class ExMenu_Album : EX2D_GUIController
{
	public Album_ScrollController scrollController;
	public exSoftClip viewableClip;
	public exSprite viewableBack;
	public exSprite viewableLineBottom;

	bool isAnimation = false;


	//---------------------------------------------------------------------
	// EX2D_GUIController implements.

	public override void Open( bool isAnimation )
	{
		// The clip and its frame stay hidden during the open animation; OnOpened turns them back
		// on before tweening the height.
		viewableClip.enabled	= false;
		viewableBack.enabled	= false;
		viewableLineBottom.enabled = false;
		base.Open( isAnimation );
	}

	public override void OnOpened()
	{
		viewableClip.enabled	= true;
		viewableLineBottom.enabled = true;
		viewableClip.UpdateClipList();
		viewableBack.enabled	= true;

		isAnimation = true;

		// Tweens the clip height from 0 to 600 over 0.7 s, calling ViewAreaUpdate on each step;
		// the list loads only in CompleteViewAreaUpdate.
		iTween.ValueTo( gameObject, iTween.Hash(
			"from",			0.0f,
			"to",			600.0f,
			"time",			0.70f,
			"easetype",		iTween.EaseType.easeInOutExpo,
			"onupdate",		"ViewAreaUpdate",
			"oncomplete",	"CompleteViewAreaUpdate" ) );

		CheckTutorial();
	}

	private void CheckTutorial()
	{
		if (TutorialManager.IsTutorial()) {
			
			switch (TutorialManager.GetCurrentPhase()) {
			case TutorialManager.Phase.Album_Tap_Vip:
				TutorialManager.Show (TutorialManager.Phase.Album_Tap_Vip);
				break;
			case TutorialManager.Phase.Album_Tap_Close:
				TutorialManager.Show (TutorialManager.Phase.Album_Tap_Close);
				break;
			default:
				break;
			} 
		}
	}


	public void ViewAreaUpdate( float val )
	{
		viewableClip.height = val;

		Vector3 pos = viewableLineBottom.transform.localPosition;
		// The bottom line tracks the lower edge of the clip, so a height of 600 puts it at local y
		// -600.
		pos.y = - val;
		viewableLineBottom.transform.localPosition = pos;
	}

	public void CompleteViewAreaUpdate()
	{
		isAnimation = false;

		scrollController.LoadElements();
	}


	public void CompleteCloseViewArea()
	{
		isAnimation = false;

		// 明示的に Close 処理を呼ぶ.
		Close( false );

		Resources.UnloadUnusedAssets();

		GUIManager.OpenCommonDefaultMenu();
	}

	public override void Close( bool isAnimation )
	{

		base.Close( isAnimation );
	}

	public override void OnClosed()
	{
	}

	protected override void AssignLocalizedStrings()
	{
	}

	public override void OnButtonPressed( EX2D_Button iButton )
	{
		if( isAnimation ) return; // アニメーション中はボタンを受け付けない.


		if (TutorialManager.IsTutorial()) {
			// The tutorial manager is told about every press before the Back phase check below can
			// reject it.
			EL_Singleton<TutorialManager>.GetInstance().OnTutorialButtonPressed( iButton );
		}


		switch( iButton.name )
		{
		case "Back":

			if (TutorialManager.IsTutorial()) {

				if( TutorialManager.GetCurrentPhase() != TutorialManager.Phase.Album_Tap_Back ){
					return;
				}
				TutorialManager.SetNextPhase(  TutorialManager.Phase.Album_Tap_Back  );
				TutorialManager.Hide();
			}

			isAnimation = true;
			scrollController.UnloadElements();

			// Shrinks from 600 to 20 rather than to 0; CompleteCloseViewArea then closes the menu
			// without animation and opens the common menu.
			iTween.ValueTo( gameObject, iTween.Hash(
				"from",			600.0f,
				"to",			20.0f,
				"time",			0.50f,
				"easetype",		iTween.EaseType.easeOutExpo,
				"onupdate",		"ViewAreaUpdate",
				"oncomplete",	"CompleteCloseViewArea" ) );
			break;
		}
	}

}
