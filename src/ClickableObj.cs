/*
 * Raises onClick when the left mouse button is released while the pointer is over this object's
 * collider, with no visual feedback. Each Update first refreshes the over state and then checks
 * for the release.
 */
using System;
using UnityEngine;

public class ClickableObj : MonoBehaviour
{
	public event EventHandler onClick;
	
	private bool isMouseOver;
	
	private Camera mainCamera;

    private int mouseState = 0;  //0=mouseExit, 1=mouseEnter         

	/// <summary>
	/// Needs an object named "Main Camera" that carries a camera.
	/// </summary>
	private void Start()
	{
		//get main camera
		GameObject mainCam = GameObject.Find("Main Camera");
        mainCamera = mainCam.camera;
	}
	
	private void MyOnMouseEnter()
	{
		isMouseOver = true;
	}
	
	private void MyOnMouseExit()
	{
		isMouseOver = false;
	}
	
	private void MyOnMouseOver()
	{
	}
	
	private void OnMouseClick()
	{
        if (onClick != null)
        {
            onClick(this, EventArgs.Empty);
        }
	}
	
	private void Update()
    {
        UpdateInput();

        if (Input.GetMouseButtonUp(0) && isMouseOver)
        {
            OnMouseClick();
        }
    }

	private void UpdateInput()
	{
        
        Collider collider = GetComponent<Collider>();
        RaycastHit hitInfo;
        Ray mainRay = mainCamera.ScreenPointToRay(Input.mousePosition);
        // Raycasting against this collider alone ignores anything in front of it; the ray reaches
        // 30 units.
        if(collider.Raycast(mainRay, out hitInfo, 30.0f))
        {
            if(mouseState==0) MyOnMouseEnter();
            if(mouseState==1) MyOnMouseOver();
            mouseState=1;
        } else {
            if(mouseState==1) MyOnMouseExit();
            mouseState=0;
        }
		
    }
}
