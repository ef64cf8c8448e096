/*
 * Bridges each platform call to a native function linked into the iOS player, through DllImport of
 * "__Internal". Every override passes its arguments straight to the matching extern and returns
 * its result where there is one. The overrides don't call the base class, so they neither log,
 * hide the loading dialog nor raise completion events; those depend on CrossPlatform's
 * notification methods. CheckAppIsInstalledByPackgeName is not overridden, so on iOS the base
 * version runs and returns false.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class iOSPlatformUtils:BasePlatformUtils {

	/// <summary>
	/// "__Internal" binds to symbols linked into the app binary itself; each extern name has to
	/// match an exported native function or the call fails when first made.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void ShowAlertDialog_(string msg, string bttext);

	[DllImport("__Internal")]
	private static extern void InitAD_();

	[DllImport("__Internal")]
	private static extern void InitBannerAD_();

	[DllImport("__Internal")]
	private static extern void ShowBannerAD_(bool isBottom);

	[DllImport("__Internal")]
	private static extern void HideBannerAD_();

	[DllImport("__Internal")]
	private static extern void LoadScreenAD_();

	[DllImport("__Internal")]
	private static extern void LoadRewardAD_();

	[DllImport("__Internal")]
	private static extern void ShowScreenAD_();

	/// <summary>
	/// Lower-case name, unlike the other externs; the IsNetworkAvailable override maps to it.
	/// </summary>
	[DllImport("__Internal")]
	private static extern bool isNetworkAvailable_();

	[DllImport("__Internal")]
	private static extern void LoadCBScreenAD_(string adid, string appsign);

	[DllImport("__Internal")]
	private static extern void LoadVGScreenAD_(string adid, string rewardPlacementid, string screenPlacementid);

	[DllImport("__Internal")]
	private static extern void ShowRewardAD_();

	[DllImport("__Internal")]
	private static extern bool HasRewardAD_();

	[DllImport("__Internal")]
	private static extern void RateGame_(string appid);

	[DllImport("__Internal")]
	private static extern void LoginGameCenter_();

	[DllImport("__Internal")]
	private static extern void PostScore_(int score, string leaderboardId);

	[DllImport("__Internal")]
	private static extern void ShowLeaderboard_(string leaderboardId);

	[DllImport("__Internal")]
	private static extern void BuyItem_(string itemId);

	[DllImport("__Internal")]
	private static extern void RestoreItems_();

	[DllImport("__Internal")]
	private static extern void GetAllPurchasableItems_(string items);

	[DllImport("__Internal")]
	private static extern void ShareGame_(string msg, string url, string img);

	[DllImport("__Internal")]
	private static extern void ShowWebView_(string url);

	[DllImport("__Internal")]
	private static extern void GameSartupFinished_();

	public iOSPlatformUtils() : base() { 
	}
	 
	public override void ShowAlertDialog(string msg, string btText) {
		ShowAlertDialog_(msg, btText);
	}

	public override void InitAD() {
		InitAD_();
	}
	public override void InitBannerAD() {	
		InitBannerAD_();
	}
	public override void ShowBannerAD(bool isBottom) {	
		ShowBannerAD_(isBottom);
	}
	public override void HideBannerAD() {		
		HideBannerAD_();
	}
	public override void LoadScreenAD() {		
		LoadScreenAD_(); 
	}
	public override void LoadRewardAD() {		
		LoadRewardAD_();
	}
	public override void ShowScreenAD() {
		ShowScreenAD_();
	}
	/// <summary>
	/// The native answer is returned directly, with no true fallback as in the base.
	/// </summary>
	public override bool IsNetworkAvailable() {
		return isNetworkAvailable_();
	}
	public override void LoadCBScreenAD(string adid, string appsign) {
		LoadCBScreenAD_(adid, appsign);
	}
	public override void LoadVGScreenAD(string adid, string rewardPlacementid, string screenPlacementid) {
		LoadVGScreenAD_(adid, rewardPlacementid, screenPlacementid);
	}
	/// <summary>
	/// Hides no dialog and raises no reward event itself, unlike the base fallback, although
	/// CrossPlatform.ShowRewardAD has already shown the loading dialog before this runs.
	/// </summary>
	public override void ShowRewardAD() {
		ShowRewardAD_();
	}
	public override bool HasRewardAD() {
		return HasRewardAD_();
	}
	public override void RateGame(string appid) {
		RateGame_(appid);
	}
	public override void LoginGameCenter() {
		LoginGameCenter_();
	}
	public override void PostScore(int score, string leaderboardId) {
		PostScore_(score, leaderboardId);
	}
	public override void ShowLeaderboard(string leaderboardId) {
		ShowLeaderboard_(leaderboardId);
	}
	/// <summary>
	/// Returns right after handing the item id to native code; this method reports no purchase
	/// result.
	/// </summary>
	public override void BuyItem(string itemId) {
		BuyItem_(itemId);
	}
	public override void RestoreItems() {
		RestoreItems_();
	}
	public override void GetAllPurchasableItems(string items) {
		GetAllPurchasableItems_(items);
	}
	public override void ShareGame(string msg, string url, string img) {
		ShareGame_(msg, url, img);
	}
	public override void ShowWebView(string url) {
		ShowWebView_(url);
	}
	public override void GameSartupFinished() {
		GameSartupFinished_();
	}
}
