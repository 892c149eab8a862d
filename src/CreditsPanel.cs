/*
 * Shows or hides the credits background, shadow and back-button objects together. The flag is
 * static, so CreditsText reads it every frame, and a new instance starts in the last state set.
 */
using UnityEngine;

public class CreditsPanel : MonoBehaviour {

    public static bool isShow = false;
    public Transform background;
    public Transform shadow;
    public UITexture shadow2;
    public Transform back;

	// Use this for initialization
	void Start () {
        activateObjects(isShow);
    }
    public void show()
    {
        isShow = true;
        activateObjects(isShow);
    }
    public void hide()
    {
        isShow = false;
        activateObjects(isShow);
    }
    private void activateObjects(bool isActive)
    {
        background.gameObject.SetActive(isActive);
        shadow.gameObject.SetActive(isActive);
        back.gameObject.SetActive(isActive);
    }
}
