/*
 * Controls a native ad banner. init runs only once and passes the int values of MoveType and Align
 * plus a position; play and stop then drive the banner. Every call does nothing in the editor or
 * before Core is initialized.
 */
using System;
using UnityEngine;

namespace TalriNix.SDK
{
	public class ServerAD
	{
		public enum Align
		{
			LEFT = 0,
			RIGHT = 1,
			CENTER = 2
		}
		
		public enum MoveType
		{	
			FROM_TOP = 0,
			FROM_BOTTOM = 1,
			FROM_LEFT_TOP = 2,
			FROM_LEFT_BOTTOM = 3,
			FROM_RIGHT_TOP = 4,
			FROM_RIGHT_BOTTOM = 5
		}
		
		static private bool initialized_ = false;
		
		
		static public void init(int move_type, int align, int x, int y)
		{
			if(Application.isEditor)
			{
				return;
			}
			
			if(!Core.initialized())
			{
				return;
			}

			// If Core was not ready at init, initialized_ stays false, so play and stop throw once
			// Core is ready.
			if(initialized_)
			{
				return;
			}
		
			Natives.serverADInit(move_type, align, x, y);
			initialized_ = true;	
		}
		
		static public void play()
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
				throw new Exception("[ServerAD::play] Server AD was not inited!!!");	
			}
			
			Natives.serverADPlay();			
		}
		
		static public void stop()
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
				throw new Exception("[ServerAD::stop] Server AD was not inited!!!");	
			}
			
			Natives.serverADStop();
		}
	}
}
