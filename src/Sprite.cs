/*
 * Exposes the world and local x and y of the transform as properties. Each setter rebuilds the
 * Vector3, because a component of transform.position cannot be assigned directly, and keeps the
 * other two coordinates.
 */
using UnityEngine;

public class Sprite : MonoBehaviour {
	public float x {
		get {
			return transform.position.x;
		}
		set {
			transform.position = new Vector3(value, transform.position.y, transform.position.z);
		}
	}
	public float y {
		get {
			return transform.position.y;
		}
		set {
			transform.position = new Vector3(transform.position.x, value, transform.position.z);
		}
	}
	public float localX {
		get {
			return transform.localPosition.x;
		}
		set {
			transform.localPosition = new Vector3(value, transform.localPosition.y, transform.localPosition.z);
		}
	}
	public float localY {
		get {
			return transform.localPosition.y;
		}
		set {
			transform.localPosition = new Vector3(transform.localPosition.x, value, transform.localPosition.z);
		}
	}
}
