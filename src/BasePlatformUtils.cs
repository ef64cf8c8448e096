/*
 * Declares every platform call as a virtual method and supplies the fallback used in the editor
 * and on other runtimes. Most fallbacks only log. IsNetworkAvailable and HasRewardAD report true,
 * and CheckAppIsInstalledByPackgeName reports false. The reward, buy, restore and item-list
 * fallbacks act as if the platform finished at once: they hide the loading dialog CrossPlatform
 * opened, raise the waiting-finished event, then the matching completion event. The non-virtual
 * helpers at the end forward each notification to the CrossPlatform singleton, so they need its
 * Awake to have run first.
 */
using UnityEngine;

public class BasePlatformUtils {
	public BasePlatformUtils() {}
	 
	public virtual void ShowAlertDialog(string msg, string btText) {
		Debug.Log("BasePlatformUtils.ShowAlertDialog");
	}

	public virtual void InitAD() {
		Debug.Log("BasePlatformUtils.InitAD");
	} 

	public virtual void InitBannerAD() {	
		Debug.Log("BasePlatformUtils.InitBannerAD");
	}
	public virtual void ShowBannerAD(bool isBottom) {	
		Debug.Log("BasePlatformUtils.ShowBannerAD");
	}
	public virtual void HideBannerAD() {		
		Debug.Log("BasePlatformUtils.HideBannerAD");
	}

	public virtual void LoadScreenAD() {		
		Debug.Log("BasePlatformUtils.LoadGoogleScreenAD");
	}
	public virtual void LoadRewardAD() {		
		Debug.Log("BasePlatformUtils.LoadAdmobRewardAD");
	}
	/// <summary>
	/// Hides the dialog that CrossPlatform.ShowScreenAD activated just before this call, but raises
	/// no waiting-finished event, unlike the reward and purchase fallbacks.
	/// </summary>
	public virtual void ShowScreenAD() {
		Debug.Log("BasePlatformUtils.ShowScreenAD");
		this.HideLoaddingDialog();
	}
	/// <summary>
	/// Reports true off device, so callers behave as if a connection exists.
	/// </summary>
	public virtual bool IsNetworkAvailable() {
		Debug.Log("BasePlatformUtils.isNetworkAvailable");
		return true;
	}
	public virtual void LoadCBScreenAD(string adid, string appsign) {
		Debug.Log("BasePlatformUtils.LoadCBScreenAD");
	}
	public virtual void LoadVGScreenAD(string adid, string rewardPlacementid, string screenPlacementid) {
		Debug.Log("BasePlatformUtils.LoadVGScreenAD");
	}
	public virtual void ShowRewardAD() {
		Debug.Log("BasePlatformUtils.ShowRewardAD");

		// hide loading dialog
		this.HideLoaddingDialog();
		// Raised after the dialog is hidden and before the reward event, so waiting listeners are
		// released before reward listeners run.
		this.OnWaittingTaskFinished();

		// invoke event
		this.RewardVideoComplete();
	}

	public virtual bool HasRewardAD() {
		Debug.Log("BasePlatformUtils.HasRewardAD");
		// Returns true off device, so reward flows can proceed without an ad provider.
		return true;
	}

	public virtual void RateGame(string appid) {
		Debug.Log("BasePlatformUtils.RateGame");
	}

	public virtual void LoginGameCenter() {
		Debug.Log("BasePlatformUtils.LoginGameCenter");
	}

	public virtual void PostScore(int score, string leaderboardId) {
		Debug.Log("BasePlatformUtils.PostScore");
	}

	public virtual void ShowLeaderboard(string leaderboardId) {
		Debug.Log("BasePlatformUtils.ShowLeaderboard");
	}

	/// <summary>
	/// The item id is not passed on; OnBuyItemFinished sends a fixed label string as the event
	/// argument, so listeners receive that label rather than an id.
	/// </summary>
	public virtual void BuyItem(string itemId) {
		Debug.Log("BasePlatformUtils.BuyItem");

		// hide loading dialog
		this.HideLoaddingDialog();
		this.OnWaittingTaskFinished();

		// invoke event
		this.OnBuyItemFinished();
	}
	public virtual void RestoreItems() {
		Debug.Log("BasePlatformUtils.RestoreItems");

		// hide loading dialog
		this.HideLoaddingDialog();
		this.OnWaittingTaskFinished();

		// invoke event
		this.OnRestoreItemFinished();
	}

	public virtual void GetAllPurchasableItems(string items) {
		Debug.Log("BasePlatformUtils.GetAllPurchasableItems");
		// hide loading dialog
		this.HideLoaddingDialog();
		this.OnWaittingTaskFinished();

		// invoke event
		this.OnGetAllPurchasableItemsFinished();
	}

	public virtual void ShareGame(string msg, string url, string img) {
		Debug.Log("BasePlatformUtils.ShareGame");
	}

	public virtual void ShowWebView(string url) {
		Debug.Log("BasePlatformUtils.ShowWebView");
	}

	public virtual void GameSartupFinished() {
		Debug.Log("BasePlatformUtils.GameSartupFinished");
	}
	public virtual bool CheckAppIsInstalledByPackgeName(string packgeName) {
		Debug.Log("BasePlatformUtils.CheckAppIsInstalledByPackgeName");
		// No package lookup exists here, so every package is reported as not installed.
		return false;
	}

	/// <summary>
	/// Throws NullReferenceException if CrossPlatform.Instance is still null, that is before any
	/// CrossPlatform has run Awake.
	/// </summary>
	public  void ShowLoaddingDialog() {
		CrossPlatform.Instance.ShowLoaddingDialog();
		Debug.Log("BasePlatformUtils.ShowLoaddingDialog");
	} 
	public  void HideLoaddingDialog() {
		// CrossPlatform.HideLoaddingDialog ignores this label; only the dialog and its hide event
		// are affected.
		CrossPlatform.Instance.HideLoaddingDialog("BasePlatformUtils.HideLoaddingDialog");
		Debug.Log("BasePlatformUtils.HideLoaddingDialog");
	} 
	public  void OnWaittingTaskFinished() {
		CrossPlatform.Instance.OnWaittingTaskFinished("BasePlatformUtils.OnWaittingTaskFinished");
		Debug.Log("BasePlatformUtils.OnWaittingTaskFinished");
	} 
	public  void RewardVideoComplete() {
		CrossPlatform.Instance.RewardVideoComplete("BasePlatformUtils.RewardVideoComplete"); 
		Debug.Log("BasePlatformUtils.RewardVideoComplete");
	}

	public  void OnBuyItemFinished() {
		CrossPlatform.Instance.OnBuyItemFinished("BasePlatformUtils.OnBuyItemFinished");
		Debug.Log("BasePlatformUtils.OnBuyItemFinished");
	}

	public  void OnRestoreItemFinished() {
		CrossPlatform.Instance.OnRestoreItemFinished("BasePlatformUtils.OnRestoreItemFinished");
		Debug.Log("BasePlatformUtils.OnRestoreItemFinished");
	}

	/// <summary>
	/// When this fallback runs, OnGetAllPurchasableItemsFinishedEvent listeners receive this label
	/// string, not an item list.
	/// </summary>
	public  void OnGetAllPurchasableItemsFinished() {
		CrossPlatform.Instance.OnGetAllPurchasableItemsFinished("BasePlatformUtils.OnGetAllPurchasableItemsFinished");
		Debug.Log("BasePlatformUtils.OnGetAllPurchasableItemsFinished");


	} 
}
