/*
 * Declares a Hero reference and a private int but no behaviour.
 */
using UnityEngine;

public class scoresShow : MonoBehaviour {
	public GameObject Hero;
	private int text;

}
