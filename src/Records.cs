/// <summary>
/// Holds per-level scores in a static array and sums them all into one total.
/// </summary>
public class Records {
	
	public Records() {
	}
	public static int[] SumScore = new int[MainMenu.TOTAL_LEVELS];
	
	public static int AllSum() {
		
		var all_num=0;
		
		for(int i = 0; i < MainMenu.TOTAL_LEVELS; i++) {
			
			all_num+= SumScore[i];
		}
		return all_num;
	}
}
