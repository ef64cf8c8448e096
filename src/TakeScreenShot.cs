using UnityEngine;

public class TakeScreenShot : MonoBehaviour {

	private static int count = 0;

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.S)) {
			count++;
			ScreenCapture.CaptureScreenshot ("/Users/devuser/Desktop/screenshot" + count +  ".png");
		} 
	}
}
