/*
 * Routes every virtual platform call to static methods of a Java plugin class, using Unity's JNI
 * wrapper. Each override opens an AndroidJavaClass for that class, calls the static method of the
 * same name with the arguments unchanged, and disposes the wrapper when the using block ends. None
 * of the overrides call the base class. So the loading-dialog hiding, waiting-finished and
 * completion events that BasePlatformUtils raises at once are not raised here. CrossPlatform
 * creates this class in Awake when the runtime platform is Android.
 */
using UnityEngine;

public class AndroidPlatformUtils:BasePlatformUtils {
	public AndroidPlatformUtils() : base() {
	}
	 
	public override void ShowAlertDialog(string msg, string btText) {
		// A new wrapper is made for each call and released by using, so no Java class reference is
		// kept between calls; the method is looked up by this string, so it has to match the Java
		// method name exactly.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.commons.unityplugin.UtilsForUnity")) {
			jc.CallStatic("ShowAlertDialog", msg, btText);
		}
	}

	public override void InitAD() {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.commons.unityplugin.UtilsForUnity")) {
			jc.CallStatic("InitAD");
		}
	}
	public override void InitBannerAD() {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.commons.unityplugin.UtilsForUnity")) {
			jc.CallStatic("InitBannerAD");
		}
	}
	public override void ShowBannerAD(bool isBottom) {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.commons.unityplugin.UtilsForUnity")) {
			jc.CallStatic("ShowBannerAD", isBottom);
		}
	}
	public override void HideBannerAD() {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.commons.unityplugin.UtilsForUnity")) {
			jc.CallStatic("HideBannerAD");
		}
	}
	public override void LoadScreenAD() {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.commons.unityplugin.UtilsForUnity")) {
			jc.CallStatic("LoadScreenAD");
		}
	}
	public override void LoadRewardAD() {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.commons.unityplugin.UtilsForUnity")) {
			jc.CallStatic("LoadRewardAD");
		}
	}
	/// <summary>
	/// Only forwards the request; the loading dialog that CrossPlatform.ShowScreenAD activated just
	/// before this call is not hidden here.
	/// </summary>
	public override void ShowScreenAD() {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.commons.unityplugin.UtilsForUnity")) {
			jc.CallStatic("ShowScreenAD");
		}
	}
	/// <summary>
	/// CallStatic&lt;bool&gt; converts the Java boolean result to a C# bool, which CrossPlatform
	/// hands straight back to its caller.
	/// </summary>
	public override bool IsNetworkAvailable() {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.commons.unityplugin.UtilsForUnity")) {
			return jc.CallStatic<bool>("IsNetworkAvailable");
		}
	}
	public override void LoadCBScreenAD(string adid, string appsign) {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.commons.unityplugin.UtilsForUnity")) {
			jc.CallStatic("LoadCBScreenAD", adid, appsign);
		}
	}
	public override void LoadVGScreenAD(string adid, string rewardPlacementid, string screenPlacementid) {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.commons.unityplugin.UtilsForUnity")) {
			jc.CallStatic("LoadVGScreenAD", adid, rewardPlacementid, screenPlacementid);
		}
	}
	/// <summary>
	/// Unlike the base version, this neither hides the loading dialog nor raises the reward event;
	/// listeners only hear of a finished reward when CrossPlatform.RewardVideoComplete is called.
	/// </summary>
	public override void ShowRewardAD() {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.commons.unityplugin.UtilsForUnity")) {
			jc.CallStatic("ShowRewardAD");
		}
	}
	public override bool HasRewardAD() {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.commons.unityplugin.UtilsForUnity")) {
			return jc.CallStatic<bool>("HasRewardAD");
		}
	}
	public override void RateGame(string appid) {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.commons.unityplugin.UtilsForUnity")) {
			jc.CallStatic("RateGame", appid);
		}
	}
	public override void LoginGameCenter() {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.commons.unityplugin.UtilsForUnity")) {
			jc.CallStatic("LoginGameCenter");
		}
	}
	public override void PostScore(int score, string leaderboardId) {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.commons.unityplugin.UtilsForUnity")) {
			jc.CallStatic("PostScore", score, leaderboardId);
		}
	}
	public override void ShowLeaderboard(string leaderboardId) {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.commons.unityplugin.UtilsForUnity")) {
			jc.CallStatic("ShowLeaderboard", leaderboardId);
		}
	}
	/// <summary>
	/// The base is not invoked, so OnBuyItemFinished is not raised during this call; a purchase
	/// result has to reach listeners through CrossPlatform.OnBuyItemFinished.
	/// </summary>
	public override void BuyItem(string itemId) {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.commons.unityplugin.UtilsForUnity")) {
			jc.CallStatic("BuyItem", itemId);
		}
	}
	public override void RestoreItems() {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.commons.unityplugin.UtilsForUnity")) {
			jc.CallStatic("RestoreItems");
		}
	}
	public override void GetAllPurchasableItems(string items) {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.commons.unityplugin.UtilsForUnity")) {
			jc.CallStatic("GetAllPurchasableItems", items);
		}
	}
	public override void ShareGame(string msg, string url, string img) {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.commons.unityplugin.UtilsForUnity")) {
			jc.CallStatic("ShareGame", msg, url, img);
		}
	}
	public override void ShowWebView(string url) {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.commons.unityplugin.UtilsForUnity")) {
			jc.CallStatic("ShowWebView", url);
		}
	}

	public override void GameSartupFinished() {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.commons.unityplugin.UtilsForUnity")) {
			jc.CallStatic("GameSartupFinished");
		}
	}
	/// <summary>
	/// Returns the Java side's answer; off Android the base version returns false, and
	/// iOSPlatformUtils has no override of this method.
	/// </summary>
	public override bool CheckAppIsInstalledByPackgeName(string packgeName) {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.commons.unityplugin.UtilsForUnity")) {
			return jc.CallStatic<bool>("CheckAppIsInstalledByPackgeName", packgeName);
		}
	}
}
