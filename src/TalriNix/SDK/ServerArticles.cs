/*
 * Shows and hides a native articles button. init runs only once, and only outside the editor with
 * Core initialized. showButton and hideButton do nothing in the editor or before Core is ready,
 * and they throw if init has not run.
 */
using System;
using UnityEngine;

namespace TalriNix.SDK
{
	public class ServerArticles
	{
		
		
		public enum Anchor
		{	
			NONE = 0,
			CENTER = 1,
			VCENTER = 2,
			LEFT = 4,
			RIGHT = 8,
			TOP = 16,
			BOTTOM = 32,
			/// <summary>
			/// Anchor values are bit flags that can be combined, so TOP_LEFT is 16 | 4 = 20;
			/// showButton takes the combined int.
			/// </summary>
			TOP_LEFT = TOP | LEFT,
			TOP_RIGHT = TOP | RIGHT,
			BOTTOM_LEFT = BOTTOM | LEFT,
			BOTTOM_RIGHT = BOTTOM | RIGHT
		}
		
		static private bool initialized_ = false;
		
		
		static public void init()
		{			
			if(Application.isEditor)
			{
				return;
			}
			
			if(!Core.initialized())
			{
				return;
			}
			
			if(initialized_)
			{
				return;
			}
			
			Natives.serverArticlesInit(0);
			initialized_ = true;
		}
		
		static public void showButton(int x, int y, int anchor)
		{
			if(Application.isEditor)
			{
				return;
			}
			
			if(!Core.initialized())
			{
				return;
			}
			
			if(!initialized_)
			{
				throw new Exception("[ServerArticles::showButton] Server srticles was not inited!!!");	
			}
			
			Natives.serverArticlesShowButton(0, x, y, anchor);
		}
		
		static public void hideButton()
		{
			if(Application.isEditor)
			{
				return;
			}
			
			if(!Core.initialized())
			{
				return;
			}
			
			if(!initialized_)
			{
				throw new Exception("[ServerArticles::hideButton] Server srticles was not inited!!!");	
			}
			
			Natives.serverArticlesHideButton(0);
		}
	}
}
