using UnityEngine;
using UnityEngine.SceneManagement;

namespace ZallaNor {
public class BBGetScreenShoot : MonoBehaviour {
	public int progr = 0;
	public string levelName = "level_1";

	// Use this for initialization
	void Start () {
		// Starts disabled; it must be enabled from elsewhere before the J key captures anything.
		this.enabled = false;
		progr = 0;
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp (KeyCode.J)) {
			// The counter resets each start, so files from an earlier run in the same scene are
			// overwritten.
			ScreenCapture.CaptureScreenshot ("Screenshot_" + SceneManager.GetActiveScene ().name + "_" + progr + ".png");
			progr++;
		}
	}
}

	
}
