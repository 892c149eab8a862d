/*
 * Holds twenty fixed level layouts, plus a table of twenty score values. Each layout is a
 * rectangular grid of integer codes paired with a Vector3 offset. getLevelData and
 * getLevelDataOffset map a level number from 1 to 20 to its grid and its offset. Any other number
 * falls back to level 1 in both, so the two lookups return a matching pair for the same index.
 * Grids range from 3 by 3 up to 5 by 8 and 3 by 9, and nothing here checks their contents.
 */
using UnityEngine;

public class Levels
{
	/// <summary>
	/// Twenty entries in zero-based order, one for each of the twenty layouts below, which are
	/// numbered from 1.
	/// </summary>
	public static int[] maxScore = {50000, 30000, 50000, 75000, 50000, 75000, 125000, 125000, 175000, 150000, 175000, 210000, 380000, 311000, 235000, 375000, 871000, 736000, 1723000, 1719000};

	/// <summary>
	/// x grows more negative with column count in most levels. 3 columns use -185, 4 use -260, 5
	/// use -315, 6 use -390, 8 use -515 and 9 use -595. y is +120 for three rows, +180 for four,
	/// and +250 or +230 for five.
	/// </summary>
	private Vector3 offset1             = new Vector3(-260f, +180f, 0);
	/// <summary>
	/// Grids are written row by row, so GetLength(0) is the row count and GetLength(1) the column
	/// count. Across all twenty grids, cell values run from 0 to 5, and each grid contains exactly
	/// one cell holding 2.
	/// </summary>
	private int[,] level1               = {
	                              {3, 1, 1, 3},
	                              {1, 1, 1, 1},
	                              {1, 1, 2, 3},
	                              {3, 1, 1, 1},
										};

	private Vector3 offset2             = new Vector3(-185f, +120f, 0);
	private int[,] level2               = {
	                              {3, 1, 3,},
	                              {1, 1, 3,},
	                              {2, 1, 1,},
										};

	private Vector3 offset3             = new Vector3(-260f, +120f, 0);
	private int[,] level3               = {
	                              {3, 1, 2, 3,},
	                              {1, 1, 1, 1,},
	                              {1, 3, 1, 3,},
										};

	private Vector3 offset4             = new Vector3(-260f, +180f, 0);
	private int[,] level4               = {
	                              {1, 3, 1, 3,},
	                              {1, 2, 1, 1, },
	                              {3, 1, 1, 3,},
	                              {1, 3, 1, 1,},
										};

	
	private Vector3 offset5             = new Vector3(-260f, +180f, 0);
	private int[,] level5               = {
	                              {1, 1, 3, 3},
	                              {1, 1, 1, 1},
	                              {2, 1, 1, 3},
	                              {1, 1, 3, 1},
	};

	private Vector3 offset6             = new Vector3(-315f, +120f, 0);
	private int[,] level6               = {
	                              {3, 1, 1, 1, 3},
	                              {3, 1, 2, 3, 1},
	                              {1, 1, 1, 1, 3},
	};
	
	private Vector3 offset7             = new Vector3(-315f, +180f, 0);
	/// <summary>
	/// First grid to use the values 0 and 4. The earlier grids hold only 1, 2 and 3.
	/// </summary>
	private int[,] level7               = {
	                              {3, 1, 3, 1, 1},
	                              {0, 1, 1, 1, 0},
	                              {0, 3, 4, 1, 0},
	                              {1, 1, 3, 2, 3},
	};

	private Vector3 offset8             = new Vector3(-260f, +250f, 0);
	private int[,] level8               = {
	                              {0, 4, 3, 0},
	                              {1, 1, 1, 1},
	                              {1, 3, 1, 3},
	                              {1, 3, 1, 1},
	                              {1, 1, 3, 2},
	};

	private Vector3 offset9             = new Vector3(-390f, +180f, 0);
	private int[,] level9               = {
	                              {0, 1, 3, 1, 1, 1},
	                              {3, 1, 4, 1, 1, 1},
	                              {4, 1, 1, 3, 1, 3},
	                              {0, 1, 2, 1, 0, 3},
	};


	/// <summary>
	/// Widest grid, at 9 columns. Its offset x of -595 is the furthest left of any level.
	/// </summary>
	private Vector3 offset10             = new Vector3(-595f, +80f, 0);
	private int[,] level10               = {
	                              {0, 3, 1, 0, 4, 1, 2, 1, 0},
	                              {1, 1, 1, 1, 4, 1, 1, 3, 1},
	                              {0, 3, 1, 1, 4, 0, 1, 1, 0},
	};

	private Vector3 offset11             = new Vector3(-515f, +120f, 0);
	private int[,] level11               = {
	                              {1, 3, 1, 4, 1, 2, 3, 0},
	                              {0, 3, 1, 1, 1, 1, 0, 0},
	                              {0, 0, 1, 3, 1, 4, 1, 3},
	};

	private Vector3 offset12             = new Vector3(-440f, +180f, 0);
	private int[,] level12               = {
	                              {0, 4, 1, 3, 1, 1, 0},
	                              {1, 1, 1, 1, 3, 1, 4},
	                              {1, 4, 1, 2, 1, 1, 4},
	                              {0, 0, 1, 1, 3, 0, 0},

	};
    
	private Vector3 offset13             = new Vector3(-395f,  +250f, 0);
	private int[,] level13               = {
	                              {1, 0, 0, 0, 0, 4},
	                              {4, 1, 1, 1, 1, 3},
	                              {1, 4, 2, 1, 1, 4},
	                              {3, 1, 1, 1, 1, 3},
	                              {4, 0, 0, 0, 0, 4},

	};
	
	private Vector3 offset14             = new Vector3(-515f,  +180f, 0);
	/// <summary>
	/// First grid to use the value 5.
	/// </summary>
	private int[,] level14               = {
	                              {1, 0, 0, 3, 1, 0, 0, 1},
	                              {4, 1, 1, 5, 4, 1, 1, 3},
	                              {3, 1, 1, 2, 1, 1, 1, 4},
	                              {1, 0, 0, 1, 3, 1, 1, 3},

	};

	private Vector3 offset15             = new Vector3(-395f, +180f, 0);
	private int[,] level15               = {
	                              {0, 0, 1, 0, 0, 3, 0},
	                              {0, 1, 4, 1, 4, 1, 1},
	                              {3, 1, 4, 2, 1, 4, 0},
	                              {0, 1, 0, 0, 3, 0, 0},

	};

	private Vector3 offset16             = new Vector3(-390f, +250f, 0);
	private int[,] level16               = {
	                              {0, 0, 1, 3, 0, 0},
	                              {0, 3, 1, 4, 1, 0},
	                              {3, 1, 4, 2, 4, 1},
	                              {0, 4, 1, 1, 4, 0},
	                              {0, 0, 1, 4, 0, 0},

	};

	private Vector3 offset17             = new Vector3(-515f,  +180f, 0);
	private int[,] level17               = {
	                              {1, 4, 1, 4, 1, 4, 0, 0},
	                              {0, 1, 4, 5, 4, 1, 4, 1},
	                              {1, 4, 1, 5,2, 4, 1, 0},
	                              {0, 0, 4, 1, 4, 1, 4, 1},

	};

	private Vector3 offset18             = new Vector3(-440f,  +250f, 0);
	private int[,] level18               = {
	                              {1, 3, 1, 1, 1, 1, 4},
	                              {3, 1, 4, 5, 4, 0, 1},
	                              {1, 4, 5, 4, 1, 0, 1},
	                              {1, 1, 4, 1, 4, 0, 1},
	                              {2, 1, 1, 5, 1, 1, 3},

	};

	private Vector3 offset19             = new Vector3(-515f,  +250f, 0);
	private int[,] level19               = {
	                              {1, 4, 1, 1, 4, 4, 5, 4},
	                              {5, 1, 4, 0, 1, 1, 1, 1},
	                              {4, 5, 1, 1, 2, 4, 1, 0},
	                              {1, 4, 1, 0, 4, 1, 5, 4},
	                              {4, 5, 4, 1, 1, 4, 5, 1},

	};

	private Vector3 offset20             = new Vector3(-515f,  +230f, 0);
	/// <summary>
	/// Five rows like levels 8, 13, 16, 18 and 19, yet its offset y is +230 rather than +250.
	/// </summary>
	private int[,] level20               = {
	                              {4, 5, 4, 1, 5, 1, 1, 4},
	                              {4, 0, 0, 0, 1, 3, 5, 1},
	                              {1, 4, 3, 5, 4, 1, 4, 1},
	                              {3, 1, 2, 4, 0, 0, 0, 3},
	                              {1, 5, 4, 1, 4, 1, 1, 4},

	};
	// ################################################################################################

	public int[,] getLevelData(int index)
	{		
		// The stored array itself is returned, not a copy. Any change a caller makes to it stays
		// in this Levels instance for later calls.
		if (index == 1) return level1;
		if (index == 2) return level2;
		if (index == 3) return level3;
		if (index == 4) return level4;
		if (index == 5) return level5;
		if (index == 6) return level6;
		if (index == 7) return level7;
		if (index == 8) return level8;
		if (index == 9) return level9;
		if (index == 10) return level10;
		if (index == 11) return level11;
		if (index == 12) return level12;
		if (index == 13) return level13;
		if (index == 14) return level14;
		if (index == 15) return level15;
		if (index == 16) return level16;
		if (index == 17) return level17;
		if (index == 18) return level18;
		if (index == 19) return level19;
		if (index == 20) return level20;

		// Numbers outside 1 to 20, including 0 and negatives, get level 1's grid.
		return level1;
	}

	public Vector3 getLevelDataOffset(int index)
	{
		// Vector3 is a struct, so each call returns a copy of the stored offset.
		if (index == 1) return offset1;
		if (index == 2) return offset2;
		if (index == 3) return offset3;
		if (index == 4) return offset4;
		if (index == 5) return offset5;
		if (index == 6) return offset6;
		if (index == 7) return offset7;
		if (index == 8) return offset8;
		if (index == 9) return offset9;
		if (index == 10) return offset10;
		if (index == 11) return offset11;
		if (index == 12) return offset12;
		if (index == 13) return offset13;
		if (index == 14) return offset14;
		if (index == 15) return offset15;
		if (index == 16) return offset16;
		if (index == 17) return offset17;
		if (index == 18) return offset18;
		if (index == 19) return offset19;
		if (index == 20) return offset20;

		// Same fallback as getLevelData, so an unknown index still pairs level 1's grid with level
		// 1's offset.
		return offset1;
	}
}
