/*
 * Applies a completed purchase by its product ID. The ads remover is switched on through GameData
 * and GameManager. Coin and point packs add fixed amounts through KumaStatus, which clamps and
 * saves them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemShop : MonoBehaviour
{
	public const string ITEM_ID_ADS_REMOVER = "jp.brarovik.fireworks.adsremover";
	public const string ITEM_ID_COIN1 = "jp.brarovik.fireworks.coin1";
	public const string ITEM_ID_COIN2 = "jp.brarovik.fireworks.coin2";
	public const string ITEM_ID_COIN3 = "jp.brarovik.fireworks.coin4";
	public const string ITEM_ID_POINT1 = "jp.brarovik.fireworks.point1";
	public const string ITEM_ID_POINT2 = "jp.brarovik.fireworks.point2";
	public const string ITEM_ID_POINT3 = "jp.brarovik.fireworks.point3";
	public const string ITEM_ID_POINT4 = "jp.brarovik.fireworks.point4";

	static Dictionary<string, int> bd;

	public ItemShop() {}

	//-------------------------------------------------------------------
	//アイテム ID を生成する
	//-------------------------------------------------------------------
	public static string GetItemID(string shortID)
	{
		// Builds an ID from whatever Property.BundleIdentifier holds at call time, whereas the
		// constants above are written out in full.
		return Property.BundleIdentifier + "." + shortID;
	}

	//アイテム購入処理
	public void buyItem(string productId)
	{
		// An ID that matches no case has no effect.
		switch (productId) {
			case ITEM_ID_ADS_REMOVER:
				// Buying the ads remover again when the flag is already set skips the GameManager
				// setup.
				if(GameData.GetAdsRemover() == false) {
					GameData.SetAdsRemover(true);
					EL_Singleton<GameManager>.GetInstance().SetAdsRemover();
				}
			  	break;
			case ITEM_ID_COIN1:
			  	KumaStatus.AddCoin(3);
			  	break;
			case ITEM_ID_COIN2:
			  	KumaStatus.AddCoin(9);
				break;
			case ITEM_ID_COIN3:
			  	KumaStatus.AddCoin(18);
			  	break;
			case ITEM_ID_POINT1:
			  	KumaStatus.AddPoint(3000);
			  	break;
			case ITEM_ID_POINT2:
			  	KumaStatus.AddPoint(18000);
			  	break;
			case ITEM_ID_POINT3:
			  	KumaStatus.AddPoint(50000);
			  	break;
			case ITEM_ID_POINT4:
			  	KumaStatus.AddPoint(150000);
			  	break;
		}
	}
}
