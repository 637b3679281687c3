/*
 * Bridges the game to Android helper classes through AndroidJavaClass, naming each class by
 * appending a suffix to Property.BundleIdentifier. The calls cover billing, analytics, app links,
 * screen-lock and sound settings, ads and daily-present state, boot time, and quit. When
 * Property.release is false, each bridging method returns at once with a fixed fallback, so the
 * game runs without the Java side; analytics additionally needs Property.analytics.
 * GetApplicationBootTime records whether it parsed a time, and IsNativeTimeReceived reports that.
 */
using UnityEngine;

public static class Native
{
	static bool isNativeTimeReceived = false;

	public static void ShowIndicator(){
		if(!Property.release)return;
	}

	public static void HideIndicator(){
		if(!Property.release)return;
	}

	public static void CallItemList(){
		if(!Property.release)return;
		AndroidJavaClass androidJavaClass = new AndroidJavaClass(Property.BundleIdentifier+".InAppBillingHelper");
		androidJavaClass.CallStatic("showItemList");
	}

	public static void RequestPurchase(int index){
		if(!Property.release)return;
		AndroidJavaClass androidJavaClass = new AndroidJavaClass(Property.BundleIdentifier+".InAppBillingHelper");
		// The item index is passed to the Java side as an int argument.
		androidJavaClass.CallStatic("requestMarket", index);
	}

	public static void TrackPageView(string page){
		if(!Property.release)return;
		if(!Property.analytics)return;
		AndroidJavaClass androidJavaClass = new AndroidJavaClass(Property.BundleIdentifier+".AnalyticsHelper");
		androidJavaClass.CallStatic("trackPageView", page);
	}

	public static void TrackLevelCount(int level){
		// Builds a page path, so level 12 is sent as "/L/12"; dance and prize counts use the same
		// pattern.
		TrackPageView("/L/"+level);
	}

	public static void TrackDanceCount(int dance){
		TrackPageView("/D/"+dance);
	}

	public static void TrackPrizeCount(int prize){
		TrackPageView("/P/"+prize);
	}

	public static void goReview() {
		if(!Property.release)return;
		AndroidJavaClass androidJavaClass = new AndroidJavaClass(Property.BundleIdentifier+".AppHelper");
		if(androidJavaClass != null) {
			androidJavaClass.CallStatic("goReview");
		}
	}

	public static void goDeveloperSite() {
		if(!Property.release)return;
		AndroidJavaClass androidJavaClass = new AndroidJavaClass(Property.BundleIdentifier+".AppHelper");
		if(androidJavaClass != null) {
			androidJavaClass.CallStatic("goDeveloperSite");
		}
	}

	public static bool getScreenLockMode(){
		if(!Property.release)return true;
		bool flag = true;
		AndroidJavaClass androidJavaClass = new AndroidJavaClass(Property.BundleIdentifier+".AppHelper");
		if(androidJavaClass != null) {
			// Only the exact string "true" counts as locked-on; any other returned text gives
			// false. Outside release the answer is always true.
			string s =androidJavaClass.CallStatic<string>("getScreenLockMode");
			flag = s.Equals("true");
		}
		return flag;
	}

	public static void setScreenLockMode(bool flag){
		if(!Property.release)return;
		AndroidJavaClass androidJavaClass = new AndroidJavaClass(Property.BundleIdentifier+".AppHelper");
		if(androidJavaClass != null) {
			// The flag is sent as the text "true" or "false", matching how getScreenLockMode reads
			// it back.
			androidJavaClass.CallStatic("setScreenLockMode", (flag)? "true":"false" );
		}
	}

	public static int getSoundResume() {
		if(!Property.release)return 0;
		AndroidJavaClass androidJavaClass = new AndroidJavaClass(Property.BundleIdentifier+".AppHelper");
		if(androidJavaClass != null) {
			int result = androidJavaClass.CallStatic<int>("getSoundResume");
			return result;
		}
		return 0;
	}

	public static bool IsAdsRemoved() {
		// Outside release, ads count as removed.
		if(!Property.release)return true;
		AndroidJavaClass androidJavaClass = new AndroidJavaClass(Property.BundleIdentifier+".AppHelper");
		if(androidJavaClass != null) {
			// Only a return value of 1 means removed.
			int adsRemoveState = androidJavaClass.CallStatic<int>("isAdsRemoved");
			return adsRemoveState == 1;
		}
		return false;
	}

	public static void SetShopMenuButton(bool flag) {
		if(!Property.release)return;
		AndroidJavaClass androidJavaClass = new AndroidJavaClass(Property.BundleIdentifier+".AppHelper");
		androidJavaClass.CallStatic("setShopMode", flag);
	}

	public static bool IsDailyPresentEnable() {
		if(!Property.release)return true;
		AndroidJavaClass androidJavaClass = new AndroidJavaClass(Property.BundleIdentifier+".AppHelper");
		// Only 1 means enabled; outside release the method reports true.
		int me = androidJavaClass.CallStatic<int>("isDailyPresentEnable");
		return me == 1;
	}


	public static bool IsNativeTimeReceived() {
		return isNativeTimeReceived;
	}

	public static System.DateTime GetApplicationBootTime() {
		if(!Property.release) {
			// Outside release the flag is set to true even though the time returned is
			// DateTime.MinValue.
			isNativeTimeReceived = true;
			return System.DateTime.MinValue;
		}
		
		
		AndroidJavaClass androidJavaClass = new AndroidJavaClass(Property.BundleIdentifier+".AppHelper");
		string me =androidJavaClass.CallStatic<string>("getApplicationBootTime");
		// The flag is cleared first, so it ends true only when Parse succeeds. A null, empty or
		// unparseable string yields MinValue with the flag false.
		isNativeTimeReceived = false;
		
		if(me != null && !me.Equals(string.Empty)) {
			try {
				// Parse is called without a culture, so the current culture decides the accepted
				// format.
				System.DateTime time = System.DateTime.Parse(me);
				isNativeTimeReceived = true;
				return time;
			}
			catch(System.Exception) {
				return System.DateTime.MinValue;
			}
		}
		return System.DateTime.MinValue;
		
	}

	public static bool isIphone4s(){
		if(!Property.release)return false;
		return false;
	}
	
	public static void applicationQuit() {
		if(!Property.release)return;
		// Quit and age check are only sent for the BRAROVO bundle.
		if(Property.BundleIndex != (int)Property.BUNDLE.BRAROVO)return;
		AndroidJavaClass androidJavaClass = new AndroidJavaClass(Property.BundleIdentifier+".AppHelper");
		androidJavaClass.CallStatic("quit");
	}
	
	public static void agecheck() {
		if(!Property.release)return;
		// Uses the same bundle check as applicationQuit.
		if(Property.BundleIndex != (int)Property.BUNDLE.BRAROVO)return;
		AndroidJavaClass androidJavaClass = new AndroidJavaClass(Property.BundleIdentifier+".AppHelper");
		androidJavaClass.CallStatic("agecheck");
	}

}
