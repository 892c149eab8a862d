/*
 * Keeps the device awake. At start, it scales this object's x and y by the visible world width
 * over a 1280-unit reference.
 */
using UnityEngine;
public class MainContainer : MonoBehaviour {
	
	private const int DEFAULT_WIDTH = 1280;
	private const int DEFAULT_HEIGHT = 800;
	
	void Start() {
		Screen.sleepTimeout=SleepTimeout.NeverSleep;
		initScreen();
	}
	
	private void initScreen() {
		Vector3 min = Camera.mainCamera.ScreenToWorldPoint(new Vector3(0, 0, 0));
		Vector3 max = Camera.mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		int width = (int)(max.x - min.x);
		int height = (int)(max.y - min.y);
		Vector3 newScale = transform.localScale;
		// Example: a view 640 world units wide gives 0.5, halving both axes; the cast drops any
		// fraction of the width first.
		newScale.x *= width / (float)DEFAULT_WIDTH;
		newScale.y *= width / (float)DEFAULT_WIDTH;
		transform.localScale = newScale;	
	}
}
