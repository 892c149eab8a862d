using UnityEngine;

public class kolba : MonoBehaviour {
	public GameObject kolbaa;
	// Update is called once per frame
	void Update () {
		// Copies this object's local scale onto kolbaa every frame.
		kolbaa.transform.localScale=transform.localScale;
	}
}
