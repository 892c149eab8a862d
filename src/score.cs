/*
 * Stores an integer and a GameObject reference as inspector fields, with no behaviour of its own.
 */
using UnityEngine;

public class score : MonoBehaviour {
	public int Score;
	public GameObject btrestartP;
}
