using UnityEngine;

public class Splash : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Application.LoadLevel("MainMenu");
		// A value of -1 disables screen dimming, and the setting outlasts the scene change.
		Screen.sleepTimeout = -1;
	}
}
