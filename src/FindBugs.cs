/*
 * Shows a small ON/OFF toggle that slides down from above the screen while more than three fingers
 * touch the screen, and while ON adds buttons on the level-select scene that open or close all
 * levels. The toggle count is static, so the mode survives scene loads, and its parity sets
 * debugMode on every GUI pass.
 */
using UnityEngine;
 

public class FindBugs : MonoBehaviour 
{
	public static bool debugMode = false;
	/// <summary>
	/// Odd means ON; being static, each scene's new instance reads the same value.
	/// </summary>
	private static int counter;
	
	struct btn 
	{
		public float x;
		public float y;
		public float h;
		public float w;
	};
	
	private string status;
	
	private btn button;
	
	private void Start()
	{
		button.x=Screen.width-Screen.width/13;
		// Starts 10% of the screen height above the top, out of view; at height 800 that is -80,
		// about 160 frames of 0.5 to reach 0.
		button.y=Screen.height*-0.1f;
		button.w=Screen.width/13;
		button.h=Screen.height/10;
		if (counter%2==0)
		{
			debugMode = false;
			status = "OFF";
		} else {
			debugMode = true;
			status = "ON";
		}
	}
	
	private void OnGUI()
	{
		if (counter%2==0)
		{
			debugMode = false;
		} else {
			debugMode = true;
		}
		
		if (GUI.Button(new Rect(button.x,button.y,button.w,button.h), status))
		{
			counter++;
			if (counter%2==0)
			{
				status = "OFF";
			} else {
				status = "ON";
			}
		}
		
		if (debugMode && Application.loadedLevelName == "select level")
		{
			//control level
			if (GUI.Button(new Rect(200f, 50f, 100f, 50f), "Open!"))
			{
				for (int i = 0; i < MainMenu.TOTAL_LEVELS; i++)
				{
					MainMenu.scores[i] = 1;
				}
				Game.levelIndex = 19;
				SaveLoad.BinarySave();
				Application.LoadLevel("select level");
			}
			
			if (GUI.Button(new Rect(100f, 50f, 100f, 50f), "Close!"))
			{
				for (int i = MainMenu.TOTAL_LEVELS - 1; i >= 0; i--)
				{
					MainMenu.scores[i] = 0;
				}
				Game.levelIndex = 1;
				SaveLoad.BinarySave();
				Application.LoadLevel("select level");
			}			
		}
	}
	
	private void Update()
	{
		int touchesCount=0;
		
		foreach (Touch t in Input.touches) {
			if(t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
				touchesCount++;
		}
		
		if(touchesCount>3)
			btnMoveDown();
		else
			btnMoveUp();
	}
	
	private void btnMoveDown()
	{
		if(button.y<=0)
			button.y+=.5f;
	}
	
	private void btnMoveUp()
	{		
		if(button.y>=Screen.height*-0.1f)
			button.y-=.5f;
	}

}
