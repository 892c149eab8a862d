/*
 * Scrolls a credits text built through GuiMainMenu while CreditsPanel.isShow is set, moving its
 * vertical position dy by touch drag; hiding it resets dy and zeroes flag so the next showing
 * rebuilds ui through Start.
 */
using UnityEngine;

public class Credits_Panel : MonoBehaviour
{
		private GuiMainMenu ui;		
		private float dy;
		private int flag;
		
		private void Start ()
		{
				ui = new GuiMainMenu ();
				ui.Init ();
				ui.DrawCredits (Screen.width / 2, Screen.height);
				dy = Screen.height;
				flag = 1;
		}
		
		private void Update ()
		{
				if(CreditsPanel.isShow)
				{
					if(flag==0)
					{
						ui=null;
						Start();
					}
				
				ui.DrawCredits (Screen.width / 2, dy);			
				Show ();
				}
				else
				{
						ui.Hide();	
						dy = Screen.height;
						 flag=0;
				}
		}

		private void Show ()
		{
				if (Input.touches.Length > 0 && Input.touches [0].phase == TouchPhase.Moved) {
						float deltaDown = Input.touches [0].deltaPosition.y;
						// Drag is scaled by 2.5: a 10 pixel move changes dy by 25.
						dy += deltaDown * 2.5f;
						ui.DrawCredits (Screen.width / 2, dy);
				}
				
				if (dy > ui.textHeight ()) {
						dy = ui.textHeight ();
				}
		
				// The lower clamp runs last, so if textHeight() is below Screen.height, dy stays
				// at Screen.height.
				if (dy < Screen.height) {
						dy = Screen.height;
				}	
		}
}
