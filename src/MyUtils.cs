/*
 * Clamps an int; if min exceeds max, max wins: clamp(5,10,3)=3.
 */
using UnityEngine;

public class MyUtils
{
	public static int clamp(int val, int min, int max)
	{
		if (val < min)
		{
			val = min;
		}

		if (val > max)
		{
			val = max;
		}
		return val;
	}

}
