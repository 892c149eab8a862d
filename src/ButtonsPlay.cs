/*
 * Handles the pointer like Button, raising onClick from LateUpdate on a release over the object,
 * and shrinks the object while it shows the down texture. Entering that texture subtracts 15 from
 * the current x and y scale, and any other state resets the scale to 135 by 135.
 */
using System;
using UnityEngine;
using TalriNix.SDK.Components;

public class ButtonsPlay : MonoBehaviour
{
	public Texture2D normal;
	
	public Texture2D down;
	
	public Texture2D focused;
	
	public event EventHandler onClick;
	
	private int state;
	
	private bool isMouseOver;
	
	private Camera mainCamera;
    private Vector3 tr;
	
	private int mouseState = 0; //0=mouseExit, 1=mouseEnter         

	/// <summary>
	/// An unchanged state returns early, so the shrink runs once per press: 135 becomes 120 until
	/// the next state change restores 135. Both branches set the z scale to 0.
	/// </summary>
	private void SetState(int v)
	{
		if(v==state) return;
		if(!enabled) v=0;
        state = v;
        
		Texture mainTexture = normal;
		Vector3 transformVect = new Vector3(135, 135);

        if (state == 1 && down != null)
        {
			mainTexture = down;
        }
		// The test is on the texture chosen so far, which is why it comes before focused can
		// replace it.
		if(mainTexture == down)
		{
			float transformVectX = this.transform.localScale.x;
			float transformVectY = this.transform.localScale.y;
			this.transform.localScale = new Vector3(transformVectX - 15, transformVectY - 15);
		}else
        {
			this.transform.localScale = transformVect;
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

        // Only a hit on this transform within 15 units counts, so nearer colliders block it.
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
