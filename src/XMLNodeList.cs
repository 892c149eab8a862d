/*
 * An ArrayList of XMLNode used as a stack: Push appends and returns the new count, Pop removes and
 * returns the last item.
 */
using System.Collections;

public class XMLNodeList : ArrayList
{
	
	/****************************************************/
	public XMLNodeList () : base () {}
	
	/****************************************************/
	public XMLNode Pop () 
	{
		// On an empty list Count - 1 is -1 and the indexer throws.
		XMLNode temp = (XMLNode) this [Count - 1];
		Remove (temp);		
		return temp;
	}
	
	/****************************************************/
	public int Push (XMLNode item) 
	{
		Add (item);
		return Count;
	}
}
