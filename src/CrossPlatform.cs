/*
 * Scene-level singleton that fronts all platform services. Game code calls its methods, which
 * forward to a BasePlatformUtils subtype picked for the running platform. Results come back
 * through its notification methods, which raise UnityEvents. Calls that wait on the platform
 * (screen ad, reward ad, buy, restore, item list) first activate a loading dialog found by name in
 * Awake, and HideLoaddingDialog deactivates it. Start makes the startup, ad initialisation and
 * game-center login calls, after Awake has set Instance and chosen the bridge.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// UnityEvent with one string argument, used for purchase, restore and item-list results.
/// </summary>
[System.Serializable]
public class CrossPlatformEvent : UnityEvent<string> {};
public class CrossPlatform : MonoBehaviour {
	
	private BasePlatformUtils utils;

	/// <summary>
	/// Null until Awake runs; a later CrossPlatform's Awake overwrites it.
	/// </summary>
	private static CrossPlatform sInstance = null;

	public static CrossPlatform Instance{
		get{
			return sInstance;
		}
	}

	private GameObject loaddingDialog;

	public UnityEvent OnLoaddingDialogShowEvent;
	public UnityEvent OnLoaddingDialogHideEvent;
	public UnityEvent OnRewardVideoCompleteEvent;
	public UnityEvent OnWaittingTaskFinishedEvent;

	public CrossPlatformEvent OnBuyItemFinishedEvent;
	public CrossPlatformEvent OnIAPRestoreFinishedEvent;
	public CrossPlatformEvent OnGetAllPurchasableItemsFinishedEvent;

	public UnityEvent OnShareGameFinishedEvent;

	private void Awake() {
		CrossPlatform.sInstance = this;
		// Android and iOS get their native bridges; any other runtime, including the editor, gets
		// the logging fallback.
		if(Application.platform == RuntimePlatform.Android) {
			utils = new AndroidPlatformUtils(); 
		}else if(Application.platform == RuntimePlatform.IPhonePlayer) {
			utils = new iOSPlatformUtils();
		}else {
			utils = new BasePlatformUtils(); 
		}
		// Each event is replaced with a new, empty instance, so listeners wired in the Inspector
		// are dropped and only listeners added after this Awake remain.
		OnLoaddingDialogShowEvent = new UnityEvent();
		OnLoaddingDialogHideEvent = new UnityEvent();

		OnRewardVideoCompleteEvent = new UnityEvent();
		OnWaittingTaskFinishedEvent = new UnityEvent();

		OnBuyItemFinishedEvent = new CrossPlatformEvent();
		OnIAPRestoreFinishedEvent = new CrossPlatformEvent();
		OnGetAllPurchasableItemsFinishedEvent = new CrossPlatformEvent();

		OnShareGameFinishedEvent = new UnityEvent();

		// GameObject.Find only returns active objects, so the dialog has to be active in the scene
		// here; it is then hidden until a waiting call shows it.
		loaddingDialog = GameObject.Find("ScreenADLoaddingDialog");
		if (loaddingDialog != null) {
			loaddingDialog.SetActive(false);
		}

		this.gameObject.transform.localScale = new Vector3(1,1,1);
	}

	void Start() {
		// Startup notice, ad initialisation and game-center login run in this order, after every
		// Awake in the scene has run.
		this.GameSartupFinished();
		this.InitAD();
		this.LoginGameCenter();
	}

	public void ShowAlertDialog(string msg, string bttext) {
		utils.ShowAlertDialog(msg, bttext);
	}

	public void InitAD() {
		utils.InitAD();
	}
	public void InitBanerAD() {
		utils.InitBannerAD();
	}
	public void ShowBannerAD(bool isBottom) {
		utils.ShowBannerAD(isBottom);
	}
	public void HideBannerAD() {
		utils.HideBannerAD();
	}
	public void LoadScreenAD() {
		utils.LoadScreenAD();
	}
	public void LoadRewardAD() {
		utils.LoadRewardAD();
	}
	public void ShowScreenAD() {
		// The dialog is shown before the platform call because the base fallback hides it again
		// within that same call.
		this.ShowLoaddingDialog();
		utils.ShowScreenAD();
	}
	public void LoadCBScreenAD(string adid, string appsign) {
		utils.LoadCBScreenAD(adid, appsign);
	}
	public void LoadVGScreenAD(string adid, string rewardPlacementid, string screenPlacementid) {
		utils.LoadVGScreenAD(adid, rewardPlacementid, screenPlacementid);
	}
	public void ShowRewardAD() {
		this.ShowLoaddingDialog();
		utils.ShowRewardAD();
	}
	public bool HasRewardAD() {
		return utils.HasRewardAD();
	}
	public bool IsNetworkAvailable() {
		return utils.IsNetworkAvailable();
	}

	public void RateGame(string appid) {
		utils.RateGame(appid);
	}

	public void LoginGameCenter() {
		utils.LoginGameCenter();
	}

	public void PostScore(int score, string leaderboardId) {
		utils.PostScore(score, leaderboardId);
	}

	public void ShowLeaderboard(string leaderboardId) {
		utils.ShowLeaderboard(leaderboardId);
	}

	public void BuyItem(string itemId) {
		this.ShowLoaddingDialog();
		utils.BuyItem(itemId);
	}

	public void RestoreItems() {
		this.ShowLoaddingDialog();
		utils.RestoreItems();
	}
	public void GetAllPurchasableItems(string itemIds) {
		this.ShowLoaddingDialog();
		utils.GetAllPurchasableItems(itemIds);
	}

	public void ShareGame(string msg, string url, string img) {
		utils.ShareGame(msg, url, img);
	}

	public void ShowWebView(string url) {
		utils.ShowWebView(url);
	}

	public void GameSartupFinished() {
		utils.GameSartupFinished();
	}
	public bool CheckAppIsInstalledByPackgeName(string packgeName) {
		return utils.CheckAppIsInstalledByPackgeName(packgeName);
	}
	/// <summary>
	/// Does nothing when no dialog was found in Awake, and then the show event is not raised
	/// either.
	/// </summary>
	public void ShowLoaddingDialog() {
		if (loaddingDialog != null) {
			this.OnLoaddingDialogShowEvent.Invoke();
			loaddingDialog.SetActive(true);

		}
	} 
	/// <summary>
	/// msg is not used; the hide event fires before the dialog is deactivated.
	/// </summary>
	public void HideLoaddingDialog(string msg) {
		if (loaddingDialog != null) {
			this.OnLoaddingDialogHideEvent.Invoke();
			loaddingDialog.SetActive(false);
		}
	} 
	public void OnWaittingTaskFinished(string msg) {
		this.OnWaittingTaskFinishedEvent.Invoke();
	} 
	public void RewardVideoComplete(string msg) {
		this.OnRewardVideoCompleteEvent.Invoke(); 
	}

	/// <summary>
	/// msg is passed unchanged to OnBuyItemFinishedEvent listeners.
	/// </summary>
	public void OnBuyItemFinished(string msg) {
		this.OnBuyItemFinishedEvent.Invoke(msg);
	}

	public void OnRestoreItemFinished(string itemId) {
		this.OnIAPRestoreFinishedEvent.Invoke(itemId);
	}

	public void OnGetAllPurchasableItemsFinished(string msg) {
		this.OnGetAllPurchasableItemsFinishedEvent.Invoke(msg);
	}

	public void OnShareGameSuccessed(){
		this.OnShareGameFinishedEvent.Invoke ();
	}
}
