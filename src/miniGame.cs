/*
 * Holds textures, a frame number and three scene objects, with no behaviour of its own.
 */
using UnityEngine;

public class miniGame : MonoBehaviour {
	public Texture2D[] fon;
	public int Frame;
	public GameObject firstKartina;
	public GameObject secondKartina;
	public GameObject thirdKartina;
	
}
