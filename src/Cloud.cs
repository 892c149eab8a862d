/*
 * Drifts the object right at a random 30–49 units per second, wrapping past x 3802 to -850 with a
 * new speed.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {
	private float speedX;
	
	void Start () {
		speedX=Random.Range(30, 50);
	}
	
	void Update () {
		Vector3 pos=transform.position;
		pos.x+=speedX*Time.deltaTime;
		if(pos.x>3802) { pos.x=-850; speedX=Random.Range(30, 50); }
		transform.position=pos;
	}
}
