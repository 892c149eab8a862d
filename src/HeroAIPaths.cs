/*
 * Holds a fixed table of waypoints for each of twenty levels and returns the table for a level
 * number. Each entry is a string of two integers joined by a comma, left for the caller to parse.
 * Tables run from 3 to 32 entries, and some entries repeat so that a path can double back over
 * itself.
 */
using UnityEngine;
using TalriNix.SDK.Components;

public class HeroAIPaths : MonoBehaviour
{
	/// <summary>
	/// In most steps of these tables only one of the two numbers changes between consecutive
	/// entries.
	/// </summary>
	private static string[] lvl1 = {"2,3" , "0,3" , "0,0" , "3,0"};
	
	private static string[] lvl2 = {"0,0" , "0,2" , "1,2"};
	
	private static string[] lvl3 = {"0,0" , "0,3" , "2,3" , "2,1"};
		
	private static string[] lvl4 = {"3,1" , "0,1" , "0,3" , "2,3" , "2,0"};

	private static string[] lvl5 = {"2,3" , "0,3" , "0,2" , "3,2"};
	
	private static string[] lvl6 = {"1,3" , "1,0" , "0,0" , "0,4" , "2,4"};

	private static string[] lvl7 = {"3,4" , "3,2" , "2,2" , "2,1" , "2,2" , "0,2" , "0,0"};

	private static string[] lvl8 = {"2,3" , "2,1" , "0,1" , "3,1" , "0,1" , "0,2" , "4,2"};

	private static string[] lvl9 = {"1,2" , "0,2" , "1,2" , "1,0" , "2,0" , "2,3" , "2,0" , "2,5" , "3,5"};

	private static string[] lvl10 = {"0,4", "1,4", "1,7", "1,4", "2,4", "0,4", "2,4", "2,1", "0,1" };

	private static string[] lvl11 = {"2,5", "2,7", "2,5", "2,3", "0,3", "0,6", "0,3", "0,1", "1,1" };

	private static string[] lvl12 = {"0,3", "0,1", "2,1", "0,1", "2,1", "2,6", "1,6", "2,6", "1,6", "1,4", "3,4"};

	private static string[] lvl13 = {"2,1", "2,5", "2,1", "2,5", "3,5", "3,0", "4,0", "1,0", "4,0", "1,0", "1,5", "0,5", "4,5", "0,5", "4,5"};

	private static string[] lvl14 = {"2,7", "3,7", "2,7", "2,0", "1,0", "1,4", "3,4", "1,4", "1,7", "1,0", "1,3", "0,3"};

	private static string[] lvl15 = {"2,5", "0,5", "2,5", "2,2", "2,0", "2,2", "1,2", "1,4", "1,2", "1,4", "3,4"};

	private static string[] lvl16 = {"2,4", "2,2", "2,0", "2,2", "2,4", "3,4", "3,1", "3,4", "3,1", "1,1", "1,3", "4,3", "1,3", "0,3", "4,3"};

	private static string[] lvl17 = {"2,5", "0,5", "0,3", "0,1", "2,1", "2,5", "0,5", "0,3", "0,1", "2,1", "2,3", "1,3", "1,2", "1,4", "1,6", "3,6", "3,4", "3,2", "1,2", "1,4", "1,6", "3,6", "3,4", "3,2"};
	
	private static string[] lvl18 = {"1,0", "1,2", "1,4", "3,4", "3,2", "1,2", "1,3", "1,4", "3,4", "3,2", "2,2", "2,1", "2,3", "4,3", "2,3", "2,1", "0,1", "0,6", "4,6", "0,6"};

	private static string[] lvl19 = {"2,5", "0,5", "2,5", "4,5", "4,6", "3,6", "3,7", "3,4", "3,7", "3,4", "0,4", "0,5", "4,5", "4,2", "1,2", "1,0", "1,2", "4,2", "4,0", "2,0", "4,0", "2,0", "2,1", "3,1", "0,1", "3,1", "4,1", "0,1", "0,4", "0,7", "0,6", "0,7"};

	private static string[] lvl20 = {"3,3", "2,3", "3,3", "3,0", "1,0", "0,0", "1,0", "0,0", "0,2", "0,1", "0,2", "0,7", "0,4", "0,7", "3,7", "4,7", "4,4", "4,7", "4,4", "4,2", "4,1", "4,2", "2,2", "2,1", "2,4", "2,6", "2,4", "2,1", "2,6", "1,6", "1,5", "0,7"};
	
	
    /// <summary>
    /// Index 1 to 20 picks the matching table; 0, negatives and anything above 20 all return lvl1,
    /// so an out-of-range level silently gets the first path.
    /// </summary>
    public static string[] getPath(int index)
	{
		// The shared static array itself is returned, so a caller that writes into it changes that
		// path for every later call.
		if(index==1) return lvl1;
		if(index==2) return lvl2;
		if(index==3) return lvl3;
		if(index==4) return lvl4;
		if(index==5) return lvl5;
		if(index==6) return lvl6;
		if(index==7) return lvl7;
		if(index==8) return lvl8;
		if(index==9) return lvl9;
		if(index==10) return lvl10;
		if(index==11) return lvl11;
		if(index==12) return lvl12;
		if(index==13) return lvl13;
		if(index==14) return lvl14;
		if(index==15) return lvl15;
		if(index==16) return lvl16;
		if(index==17) return lvl17;
		if(index==18) return lvl18;
		if(index==19) return lvl19;
		if(index==20) return lvl20;
		return lvl1;
	}
}
