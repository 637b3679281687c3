/*
 * Shop screen that opens by tweening a clipped view area from 0 to 600 high and shows the item
 * list only when that tween ends. Back reverses this, shrinking the area to 20, then closes the
 * shop, unloads unused assets and returns to the default menu. isAnimationPlaying blocks all
 * buttons while either tween runs. mode separates the item list from the daily present dialog.
 * Purchases go to Native.RequestPurchase by product index.
 */
using UnityEngine;

public class ExMenu_Shop : EX2D_GUIController {
	public GameObject ItemList;
	public exSoftClip viewableClip;
	public exSprite   viewableBack;
	public exSprite   viewableLineBottom;
	public GameObject DailyIcon;
	public exSpriteFont DailyText;
	public exSpriteFont PointHead;
	public exSpriteFont PointText;
	public exSpriteFont CoinHead;
	public exSpriteFont CoinText;
	public exSpriteFont AdsHead;
	public exSpriteFont AdsText;
	
	/// <summary>
	/// Product indices passed to Native.RequestPurchase. Each purchase button maps to one of them.
	/// </summary>
	private const int AdsRemover = 0;
	private const int Point1     = 1;
	private const int Point2     = 2;
	private const int Point3     = 3;
	private const int Point4     = 4;
	private const int Coin1      = 5;
	private const int Coin2      = 6;
	private const int Coin3      = 7;
	
	public GameObject DailyDialog;
	public exSpriteFont DailyDialogText;
	
	/// <summary>
	/// 0 while the item list is in use. 1 while the daily present dialog is open, when only its
	/// Close button is handled.
	/// </summary>
	private int mode;
	/// <summary>
	/// True during the open and close tweens; OnButtonPressed ignores every press while it is set.
	/// </summary>
	private bool isAnimationPlaying;
	
	public override void Open( bool isAnimation ) {
		Native.SetShopMenuButton(true);
		isAnimationPlaying = false;
		// The clip, backdrop and bottom line stay disabled through base.Open and are turned on in
		// OnOpened.
		viewableClip.enabled = false;
		viewableBack.enabled = false;
		viewableLineBottom.enabled = false;
		base.Open (isAnimation);
		ItemList.SetActiveRecursively(false);
		DailyDialog.SetActiveRecursively(false);
		mode = 0;
		LocalizeText();
	}
	
	private void LocalizeText() {
		DailyText.text = GameString.GetString("DAILY_BUTTON_LABEL");
		DailyDialogText.text = GameString.GetString("DAILY_DIALOG_TEXT");
		PointHead.text       = GameString.GetString("SHOP_POINT_HEAD");
		PointText.text       = GameString.GetString("SHOP_POINT_TEXT");
		CoinHead.text        = GameString.GetString("SHOP_COIN_HEAD");
		CoinText.text        = GameString.GetString("SHOP_COIN_TEXT");
		AdsHead.text         = GameString.GetString("SHOP_ADS_HEAD");
		AdsText.text         = GameString.GetString("SHOP_ADS_TEXT");
	}
	
	public override void OnOpened() {
		viewableClip.enabled = true;
		viewableLineBottom.enabled = true;
		viewableClip.UpdateClipList();
		viewableBack.enabled = true;
		isAnimationPlaying = true;
		
		// Grows the visible area from 0 to 600 in 0.7 s. Items appear only when
		// CompleteViewAreaUpdate runs at the end.
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 0f,
			"to", 600f,
			"time", 0.7f,
			"easetype", iTween.EaseType.easeInOutExpo,
			"onupdate", "ViewAreaUpdate",
			"oncomplete", "CompleteViewAreaUpdate"));
	}
	
	/// <summary>
	/// Called on each tween frame, so the clip height and the bottom line move together. For
	/// example, 300 gives a 300-high area with the line at y -300.
	/// </summary>
	public void ViewAreaUpdate(float val) {
		viewableClip.height = val;
		
		Vector3 p = viewableLineBottom.transform.localPosition;
		p.y = -val;
		viewableLineBottom.transform.localPosition = p;
	}
	
	public void CompleteViewAreaUpdate() {
		isAnimationPlaying = false;
		SetShopItem();
	}
	
	private void SetShopItem() {
		ItemList.SetActiveRecursively(true);
		// With a present waiting, the icon pulses between its scale and 1.5 without end and the
		// label is white. Otherwise the icon is hidden and the label is grey at 0.4.
		if(GameData.GetDailyPresentFlag()){
			DailyIcon.SetActiveRecursively(true);
			iTween.ScaleTo(DailyIcon,iTween.Hash("x", 1.5f, "y", 1.5f, "z", 1.5f, "time", 0.7f,
						"looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
			DailyText.topColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			DailyText.botColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);	
		}else{
			DailyIcon.SetActiveRecursively(false);
			DailyText.topColor = new Color(0.4f, 0.4f, 0.4f, 1.0f);
			DailyText.botColor = new Color(0.4f, 0.4f, 0.4f, 1.0f);	
		}
	}
	
	/// <summary>
	/// Same logic as the branch in SetShopItem, run again after the present is claimed so the icon
	/// hides and the label turns grey.
	/// </summary>
	private void UpdateDailyPresentIcon(){
		if(GameData.GetDailyPresentFlag()){
			DailyIcon.SetActiveRecursively(true);
			iTween.ScaleTo(DailyIcon,iTween.Hash("x", 1.5f, "y", 1.5f, "z", 1.5f, "time", 0.7f,
						"looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
			DailyText.topColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			DailyText.botColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);	
		}else{
			DailyIcon.SetActiveRecursively(false);
			DailyText.topColor = new Color(0.4f, 0.4f, 0.4f, 1.0f);
			DailyText.botColor = new Color(0.4f, 0.4f, 0.4f, 1.0f);	
		}
	}
	
	/// <summary>
	/// Reached at the end of the Back tween. The shop is closed before unused assets are unloaded,
	/// and then the default menu opens.
	/// </summary>
	public void CompleteCloseViewArea() {
		isAnimationPlaying = false;
		Close(false);
		
		Resources.UnloadUnusedAssets();
		
		GUIManager.OpenCommonDefaultMenu();
	}

	public override void Close( bool isAnimation ) {
		// Reverses the SetShopMenuButton(true) call made in Open.
		Native.SetShopMenuButton(false);
		base.Close( isAnimation );
	}

	protected override void AssignLocalizedStrings() {
	}
	
	public override void OnButtonPressed( EX2D_Button iButton ) {
		if (isAnimationPlaying) {
			return;
		}
		
		if(mode == 0){
			switch( iButton.name ) {
			case "Back":
				// The items are hidden first, and the area shrinks from 600 to 20 over 0.5 s
				// before CompleteCloseViewArea closes the shop.
				isAnimationPlaying = true;
				ItemList.SetActiveRecursively(false);
				iTween.ValueTo(gameObject, iTween.Hash(
					"from", 600f,
					"to", 20f,
					"time", 0.5f,
					"easetype", iTween.EaseType.easeOutExpo,
					"onupdate", "ViewAreaUpdate",
					"oncomplete", "CompleteCloseViewArea"));
				break;
			
			
			case "DailyBonus":
				// The flag is cleared before the 3000 points are added, so a later press finds it
				// false and does nothing.
				if(GameData.GetDailyPresentFlag()){
					mode = 1;
					DailyDialog.SetActiveRecursively(true);
					DailyDialog.transform.localScale=new Vector3(1.0f, 0.0f, 1.0f);
					iTween.ScaleTo(DailyDialog, iTween.Hash("y",1.0f, "time", 1.0f));
					GameData.SetDailyPresentFlag(false);
					KumaStatus.AddPoint(3000);
					SoundPool.PlaySE("SE_HAPPY");
					GUIManager.GetCommonMenu().UpdateCurrentStatus();
					UpdateDailyPresentIcon();
				}
				break;
				
			case "AdsRemver":
				Native.RequestPurchase(AdsRemover);
				if (!Property.release) {

				}
				break;
			case "Point1":
				Native.RequestPurchase(Point1);
				// When Property.release is false, the amount is also credited at once, in addition
				// to the purchase request.
				if (!Property.release) {
					KumaStatus.AddPoint(3000);
				}
				break;
			case "Point2":
				Native.RequestPurchase(Point2);
				if (!Property.release) {
					KumaStatus.AddPoint(18000);
				}
				break;
			case "Point3":
				Native.RequestPurchase(Point3);
				if (!Property.release) {
					KumaStatus.AddPoint(50000);
				}
				break;
			case "Point4":
				Native.RequestPurchase(Point4);
				if (!Property.release) {
					KumaStatus.AddPoint(150000);
				}
				break;
			case "Coin1":
				Native.RequestPurchase(Coin1);
				if (!Property.release) {
					KumaStatus.AddCoin(3);
				}
				break;
			case "Coin2":
				Native.RequestPurchase(Coin2);
				if (!Property.release) {
					KumaStatus.AddCoin(9);
				}
				break;
			case "Coin3":
				Native.RequestPurchase(Coin3);
				if (!Property.release) {
					KumaStatus.AddCoin(18);
				}
				break;
			default:
				break;
			}
		}else if (mode == 1){
			// Closing the dialog returns to mode 0 and reports a page view.
			if(iButton.name.Equals("Close")){
				DailyDialog.SetActiveRecursively(false);
				mode = 0;
				Native.TrackPageView("DailyPresentRecieved");
			}
		}
	}
}
