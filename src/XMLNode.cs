/*
 * A parsed XML element stored as a Hashtable, with child lists held as XMLNodeList; the three
 * getters resolve a '>'-separated path and cast the result, giving null when the type differs.
 */
using UnityEngine;
using System.Collections;

public class XMLNode : Hashtable
{
	
	/****************************************************/
	public XMLNode ()  : base () {}
	
	/****************************************************/
	public XMLNodeList GetNodeList (string path)
	{
		return GetObject (path) as XMLNodeList;
	}
	
	/****************************************************/
	public XMLNode GetNode (string path)
	{		
		return GetObject (path) as XMLNode;		
	}
	
	/****************************************************/
	public string GetValue (string path)
	{
		return GetObject (path) as string;
	}
	
	/****************************************************/
	private object GetObject (string path)
	{
		// Each key looks up the current node; a list value makes the next key an index, so
		// "items>2>name" takes the name from the third item. A non-list value returns at once,
		// even if keys remain, and a missing key yields null.
		string[] keys = path.Split (">".ToCharArray ());
		XMLNode node = this;
		XMLNodeList nodeList = null;
		bool isList = false;
		
		for (int i = 0; i < keys.Length; i++)
		{
			if (isList)
			{
				node = (XMLNode) nodeList [int.Parse (keys [i])];
				isList = false;
			}
			else
			{				
				object result = node [keys [i]];
				if (result is ArrayList)
				{
					nodeList = (XMLNodeList) result;
					isList = true;
				}
				else
				{
					return result;
				}
			}
		}		
		
		if (isList)
		{
			return nodeList;
		}
		return node;
	}
}
