/*
 * Shows a clickable language button that cycles through eight language codes. Each click shows the
 * matching texture from Lang, stores the choice in MainMenu.lang, saves it through SaveLoad and
 * activates the native localization. Start picks the first index with defLang, and Update checks
 * the mouse every frame.
 */
using UnityEngine;
using System;

using TalriNix.SDK;
using TalriNix.SDK.Utils;

public class LangButton : MonoBehaviour
{
	private bool isMouseOver = false;
	private Camera mainCamera;
	/// <summary>
	/// Raw click counter; only its value modulo 8 is used, so it may grow past 7.
	/// </summary>
	static int state = 7;
	
	public Texture2D[] Lang = new Texture2D[8];
	/// <summary>
	/// The order must match the Lang textures, because index i selects both langs[i] and Lang[i].
	/// </summary>
	private string[] langs = new string[] {"ru","de","fr","it","pl","pt","sp","en"};
	private int mouseState;
	
	public static int langIndex;
	
	public event EventHandler onClick;

	void SetState(int v)
	{
		Texture2D t = Lang[v];
		this.transform.gameObject.renderer.material.SetTexture ("_MainTex", t);
	}
	
	void Start ()
	{
		mainCamera = Camera.main;
		MainMenu.lang = langs[defLang()];
		state = defLang();
		SetState(state%8);
		
   	}
	
	void Update ()
	{	
		UpdateInput();
	}
	
	void OnMeClick()
	{
		btnSetColor(Color.white);
		// Example: state 7 ("en") becomes 8, and 8 % 8 = 0 selects "ru" and Lang[0].
		state++;
		
		 langIndex = state % 8;
		
		SetState(state % 8);
			
		if (onClick != null) 
		{
			onClick (this, EventArgs.Empty);
   		}
		
		MainMenu.lang = langs[langIndex];
		SaveLoad.BinarySave();
		IntPtrExW intexw = new IntPtrExW();
		intexw.allocateString(langs[langIndex]);
		Natives.stringsActivateLocalizationShortName(intexw.ptr());
		intexw.release();
	}
	
	private void UpdateInput()
	{			
		RaycastHit hit;
		
		bool overGUI = false;
		
		Ray mouseRay = mainCamera.ScreenPointToRay(Input.mousePosition);

		if (collider.Raycast(mouseRay, out hit, 15f)) 
		{
			if(MainMenu.menu_state == 0){
				overGUI = true;
				// isMouseOver is set only further down, so a release on the first frame the cursor
				// reaches the button does not count as a click.
				if (Input.GetMouseButtonUp(0) && isMouseOver)
				{
				
				OnMeClick();
				
				}
			}
			
		}
		
		if (overGUI)
		{
			if (Input.GetMouseButtonDown(0))
			{
				btnSetColor(new Color32(240,128,128,255));
			}
			
			if (mouseState == 0)
			{
				isMouseOver = true;
				mouseState = 1;
			}
		}
		
		else 
		{
			btnSetColor(Color.white);
			if (mouseState == 1)
			{
				isMouseOver = false;
				mouseState = 0;
			}
		}
	}
	
	private void btnSetColor(Color32 col)
	{
		this.transform.gameObject.renderer.material.shader = Shader.Find("Transparent/Diffuse");
		this.transform.gameObject.renderer.material.SetColor ("_Color", col);
	}

	int defLang()
	{
	// 60 marks no match; when neither the saved language nor LogoScene.lang is in langs, the
	// result falls back to 7, "en".
	int ret_val = 60;
	
	
		for(int i = 0; i<8;i++)
		{
			if(langs[i] == SaveLoad.temp_lang)
			{
			
				ret_val = i;
			}
		}
		
		if(ret_val == 60)
		{
			for(int i = 0; i<8;i++)
			{
				if(langs[i] == LogoScene.lang)
				{
				
					ret_val = i;
				}
			}
			if(ret_val >8){
				ret_val =7;
			}
		}
		
	return ret_val;	
		
	}

}
