/*
 * Extension methods on GameObject that set the active state of the object or of one descendant
 * found by exact name, or that return that descendant.
 */
using UnityEngine;

namespace TalriNix.SDK
{
	public static class Extentions
	{	
		public static void activate(this GameObject go)
		{
			go.SetActive(true);
		}
		
		public static void deactivate(this GameObject go)
		{
			go.SetActive(false);
		}
		
		public static void activateChild(this GameObject go, string child_name)
		{
			// The search includes inactive objects and go itself. The first name match in
			// hierarchy order wins, and no match leaves everything unchanged.
			Transform[] all = go.GetComponentsInChildren<Transform>(true);
			
			for(int i = 0; i < all.Length; i++) 
			{
				if(child_name == all[i].name){
					all[i].gameObject.SetActive(true); break;
				}
			}
		}
		
		public static void deactivateChild(this GameObject go, string child_name)
		{
			Transform[] all = go.GetComponentsInChildren<Transform>(true);
			
			for(int i = 0; i < all.Length; i++) 
			{
				if(child_name == all[i].name){
					all[i].gameObject.SetActive(false); break;
				}
			}
		}
		
		public static GameObject getChild(this GameObject go, string child_name)
		{
			Transform[] all = go.GetComponentsInChildren<Transform>(true);
			
			for(int i = 0; i < all.Length; i++) 
			{
				if(child_name == all[i].name){
					return all[i].gameObject;
				}
			}
			
			// Null when nothing under go, go included, has that name.
			return null;
		}
	}
}
