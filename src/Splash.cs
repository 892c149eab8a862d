using UnityEngine;

public class Splash : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Application.LoadLevel("MainMenu");
		// NeverSleep disables screen dimming, and the setting outlasts the scene change.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
}
