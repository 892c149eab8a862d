/*
 * Tracks whether the mouse is over this object through a main-camera raycast each frame, shows a
 * normal, down or focused texture to match, and raises onClick when the left button is released
 * while over it. Update advances the enter, over and exit state, and LateUpdate checks for the
 * release afterwards in the same frame.
 */
using System;
using UnityEngine;
using TalriNix.SDK.Components;

public class Button : MonoBehaviour
{
	public Texture2D normal;

	public Texture2D down;

	public Texture2D focused;

	public event EventHandler onClick;

	private int state;

	private bool isMouseOver;

	private Camera mainCamera;

    private int mouseState = 0;  //0=mouseExit, 1=mouseEnter         

	/// <summary>
	/// State 0 shows normal, 1 down and 2 focused, falling back to normal when that texture is
	/// missing; a disabled component is forced to 0.
	/// </summary>
	private void SetState(int v)
	{
		if (v == state)
        {
			return;
        } else if (!enabled)
        {
			v = 0;
        }
        state = v;
		Texture mainTexture = normal;

        if (state == 1 && down != null)
        {
			mainTexture = down;
        }

        if (state == 2 && focused != null)
        {
			mainTexture = focused;
        }
        
        base.transform.gameObject.renderer.material.SetTexture("_MainTex", mainTexture);
	}

	private void MyOnMouseEnter()
	{
		isMouseOver = true;
	}

	private void MyOnMouseOver()
	{

        int v = (Input.GetMouseButton(0)) ? 1 : 2;
		SetState(v);
		
	}

	private void MyOnMouseExit()
	{
		SetState(0);
		isMouseOver = false;
	}
	
	
	private void OnMouseClick()
	{
        SetState(0);
        if (onClick != null)
        {
            onClick(this, EventArgs.Empty);
        }
	}

	private void Start()
	{
		mainCamera = Camera.main;
	}

    private void Update()
    {
        UpdateInput();
    }

    private void LateUpdate()
    {
        if (Input.GetMouseButtonUp(0) && isMouseOver)
        {
            OnMouseClick();         
            
        }
    }
	
	private void UpdateInput()
	{
        RaycastHit hitInfo;
        bool mouseOn = false;

        Ray mainRay = mainCamera.ScreenPointToRay(Input.mousePosition);

        // The hit must be this transform, so another collider in front within 15 units hides the
        // pointer from it.
        if (Physics.Raycast(mainRay, out hitInfo, 15) && hitInfo.transform == transform)
        {
            mouseOn = true;
        }

        if (mouseOn)
        {
            if (mouseState == 0) MyOnMouseEnter();
            if (mouseState == 1) MyOnMouseOver();
            mouseState = 1;
        }
        else
        {
            if (mouseState == 1) MyOnMouseExit();
            mouseState = 0;
        }
    }
}
