/*
 * Handles the buttons of the rate-request panel, which first asks whether the player likes the
 * game and then offers rating. Only rate sets the rated flag that stops future prompts; the other
 * buttons remove the panel and leave the launch schedule in RequestRateLogic running.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RequestRatePanel : MonoBehaviour {

	public GameObject requestLikePanel;
	public GameObject requestRatePanel;

	public void dontLike() {
		AudioManager.Instance.PlayClickSound();
		Destroy(this.gameObject);
		Resources.UnloadUnusedAssets();
	}

	public void like() {
		AudioManager.Instance.PlayClickSound();
		Destroy(requestLikePanel);
		requestRatePanel.SetActive(true);
	}

	public void noThanks() {
		AudioManager.Instance.PlayClickSound();
		Destroy(this.gameObject);
		Resources.UnloadUnusedAssets();
	}

	public void rate() {
		AudioManager.Instance.PlayClickSound();
		GamePlayerPrefs.SetInt(RequestRateLogic.KEY_HAS_RATED, 1);
		CrossPlatform.Instance.RateGame("YOUR_APP_ID");
		Destroy(this.gameObject);
		Resources.UnloadUnusedAssets();
	}
}
