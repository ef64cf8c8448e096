/*
 * Decides at scene start whether to show the rate-request panel, then destroys its own object.
 * Until the rated flag is set, it counts launches and shows the panel when the count reaches the
 * current wait count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RequestRateLogic : MonoBehaviour {

	public const string KEY_HAS_RATED = "KEY_HAS_RATED";

	public Transform canvas;

	// Use this for initialization
	void Start () {
		if (GamePlayerPrefs.GetInt (KEY_HAS_RATED, 0) == 0) {
			int startup_count_for_rate = GamePlayerPrefs.GetInt ("startup_count_for_rate", 0);

			int newStartupCountForRate = startup_count_for_rate + 1;

			GamePlayerPrefs.SetInt ("startup_count_for_rate", newStartupCountForRate);

			if(GamePlayerPrefs.GetInt ("wait_count_for_rate", 0) == 0)
			{
				GamePlayerPrefs.SetInt ("wait_count_for_rate", 3);
			}

			int waitCount = GamePlayerPrefs.GetInt ("wait_count_for_rate", 0);

			Debug.Log ("waitCount = " + waitCount);

			// The wait count starts at 3 and grows by 3 up to 9. The panel appears on launch 3,
			// then 6 launches later, then every 9 launches, because the counter is reset to 0 each
			// time.
			if(newStartupCountForRate % waitCount == 0)
			{
				GamePlayerPrefs.SetInt ("startup_count_for_rate", 0);

				if(waitCount < 9)
				{
					GamePlayerPrefs.SetInt ("wait_count_for_rate", waitCount+3);
				}

				GameObject requestRatePrefab = Resources.Load ("RequesRatePanel", typeof(GameObject)) as GameObject;
				Instantiate (requestRatePrefab, canvas);
			}

		}

		Destroy (this.gameObject);
	}

	/// <summary>
	/// Skips the launch counter and shows the panel whenever the rated flag is still 0.
	/// </summary>
	public static void showRateDialog(Transform mainCanvas) {
		if (GamePlayerPrefs.GetInt (KEY_HAS_RATED, 0) == 0) {
			GameObject requestRatePrefab = Resources.Load ("RequesRatePanel", typeof(GameObject)) as GameObject;
			Instantiate (requestRatePrefab, mainCanvas);
		}
	}
}
