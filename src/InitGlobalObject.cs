/*
 * Creates the audio, cross-platform and localization objects once and keeps them across scene
 * loads. Each prefab is looked up by its name. Only when no active object of that name exists is a
 * copy instantiated, renamed and marked DontDestroyOnLoad.
 */
using UnityEngine;

public class InitGlobalObject : MonoBehaviour {

	public GameObject audioManagerPrefab;
	public GameObject crossPlatformPrefab;
	public GameObject leanLocalizationPrefab;

	void Awake() {

		GameObject audioManagerGameObject = GameObject.Find (audioManagerPrefab.name);
		if (audioManagerGameObject == null) {
			audioManagerGameObject = Instantiate (audioManagerPrefab, Vector3.zero, Quaternion.identity);
			// Renaming removes Unity's "(Clone)" suffix, so the Find above matches this object
			// when a later scene runs this Awake again.
			audioManagerGameObject.name = audioManagerPrefab.name;
			DontDestroyOnLoad (audioManagerGameObject);
		}

		GameObject crossPlatformGameObject = GameObject.Find (crossPlatformPrefab.name);
		if (crossPlatformGameObject == null) {
			crossPlatformGameObject = Instantiate (crossPlatformPrefab, Vector3.zero, Quaternion.identity);
			crossPlatformGameObject.name = crossPlatformPrefab.name;
			DontDestroyOnLoad (crossPlatformGameObject);
		}

		GameObject leanLocalizationGameObject = GameObject.Find (leanLocalizationPrefab.name);
		if (leanLocalizationGameObject == null) {
			leanLocalizationGameObject = Instantiate (leanLocalizationPrefab, Vector3.zero, Quaternion.identity);
			leanLocalizationGameObject.name = leanLocalizationPrefab.name;
			DontDestroyOnLoad (leanLocalizationGameObject);
		}
	}
}
