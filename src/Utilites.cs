/*
 * Static helpers for random ranges, clamping, and recursive changes to a transform's renderers and
 * position components; the recursive helpers visit every descendant at every depth.
 */
using UnityEngine;

public class Utilites
{
	public const int FPS = 25;
	
    /**
     * Random from interval ( int )
     */
    public static int randomInt(int from, int to)
    {
        // Unity's integer Random.Range excludes its upper bound, so to + 1 makes to reachable:
        // randomInt(1, 3) returns 1, 2 or 3. Equal bounds return from directly.
        if (from == to)
        {
            return from;
        }
        else
        {
            return Random.Range(from, to + 1);
        }
    }
	
	/**
	 * Random from interval.
	 */
	public static float randomNumber(float from, float to)
	{
		// The float Random.Range already includes both bounds; equal bounds return from.
		if (from == to)
		{
			return from;
		}
		else
		{
			return Random.Range(from, to);
		}
	}

    /**
     * Put value to interval [min, max]
     */
    public static float clamp(float v, float min, float max)
    {
        // Only one bound is applied per call: with min above max, a value below min returns min.
        // Example: clamp(5, 0, 3) gives 3 and clamp(-1, 0, 3) gives 0.
        if (v < min)
        {
            v = min;
        }
        else if (v > max)
        {
            v = max;
        }
        return v;
    }

    /**
     * Check value is in interval [min, max]
     */
    public static bool inRange(float v, float min, float max)
    {
        return v >= min && v <= max;
    }
	
	//---------------------------------------------------------------
	//--- Hide object
	//---------------------------------------------------------------
	public static void hideObj(Transform t)
	{
		// Disables only renderers that have a material; a transform without a renderer is skipped
		// but its children are still visited.
		if ((t.renderer != null) && (t.renderer.material != null))
		{
			t.renderer.enabled = false;
		}
		
		for (int i = 0; i < t.childCount; i++)
		{
			hideObj(t.GetChild( i ));
		}	
	}
	
	//---------------------------------------------------------------
	//--- Show object
	//---------------------------------------------------------------
	public static void showObj(Transform t)
	{
		if ((t.renderer != null) && (t.renderer.material != null))
		{
			t.renderer.enabled = true;
		}
		
		for (int i = 0; i < t.childCount; i++)
		{
			showObj(t.GetChild( i ));
		}	
	}

    //---------------------------------------------------------------
    //--- Set position Z
    //---------------------------------------------------------------    
    public static void setZ(Transform t, float z)
    {
        // Each setter rebuilds the position from the current one, replacing a single axis;
        // setLocalY works in the parent's space instead.
        t.position = new Vector3(t.position.x, t.position.y, z);
    }
	
    //---------------------------------------------------------------
    //--- Set position Y
    //---------------------------------------------------------------    
    public static void setY(Transform t, float y)
    {
        t.position = new Vector3(t.position.x, y, t.position.z);
    }

    //---------------------------------------------------------------
    //--- Set local position Y
    //---------------------------------------------------------------    
    public static void setLocalY(Transform t, float y)
    {
        t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z);
    }

    //---------------------------------------------------------------
    //--- Set position X
    //---------------------------------------------------------------    
    public static void setX(Transform t, float x)
    {
        t.position = new Vector3(x, t.position.y, t.position.z);
    }
	
    //---------------------------------------------------------------
    //--- Set alpha
    //---------------------------------------------------------------    
    public static void setAlpha(Transform t, float a)
    {
		// Changes only the alpha of each material color, keeping RGB, on this transform and every
		// descendant with a renderer and material.
		if ((t.renderer != null) && (t.renderer.material != null))
		{
			Color c = t.renderer.material.color;
			c.a = a;
			t.renderer.material.color = c;
		}
		
		for (int i = 0; i < t.childCount; i++)
		{
			setAlpha(t.GetChild( i ), a);
		}	
    }	
}
