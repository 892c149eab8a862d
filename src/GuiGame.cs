/*
 * Holds the in-game text labels and number displays and places them at fixed fractions of the
 * screen size. Init must run first, since every Draw and Hide method uses the fields it creates;
 * each Draw call shows its element at its position and, for numbers, sets the shown value.
 */
using UnityEngine;

public class GuiGame
{
	private guiText[] help;
	private guiText goMaxScore;
	private guiText goScore;
	private guiText Score;
	private DiabloGui.guiNums nGameScore;
	private DiabloGui.guiNums nGoMaxScore;
	private DiabloGui.guiNums nGoScore;
	
	public void Init()
	{
		
		help = new guiText[3];
		help[0] = new guiText("firstHelp", "first_help");
		help[0].setSize(1f);
		
		help[1] = new guiText("secondHelp", "second_help");
		help[1].setSize(1.0f);
		
		help[2] = new guiText("thirdHelp", "third_help");
		help[2].setSize(1.0f);		
		
		// goScore and Score are both built with "score" as second argument but are separate
		// objects with different sizes and positions.
		goScore = new guiText("goScore", "score");
		goScore.setSize(1.3f);
		
		Score = new guiText("Score", "score");
		Score.setSize(1.0f);
		
		goMaxScore = new guiText("goMaxScore", "max_score");
		goMaxScore.setSize(1.0f);
		
		// nGameScore and nGoScore start at 0; nGoMaxScore gets no value until DrawNGoMaxScore.
		nGameScore = new DiabloGui.guiNums("GameScore");
		nGameScore.setValue(0);
		nGameScore.setSize(1.0f);
		
		nGoMaxScore = new DiabloGui.guiNums("GoMaxScore");
		nGoMaxScore.setSize(1.3f);
		
		nGoScore = new DiabloGui.guiNums("GoScore");
		nGoScore.setValue(0);
		nGoScore.setSize(1.3f);
		
	}

	public void DrawHelp(int j)
	{
		// Hides the other two help texts before showing help[j]; j outside 0 to 2 makes the final
		// line throw IndexOutOfRangeException.
		for (int i = 0; i < 3; i++)
		{
			if (i != j)
			{
				help[i].hide();
			}
		}		
		help[j].show(Screen.width * 0.49f, Screen.height * 0.19f);
	}
	
	public void HideHelp()
	{
		help[0].hide();
		help[1].hide();
		help[2].hide();
	}

	public void DrawGoScore()
	{
		goScore.show( Screen.width / 2, Screen.height * 0.7f );
	}
	
	public void HideGoScore()
	{
		goScore.hide();
	}

	public void DrawScore()
	{
		Score.show(Screen.width * 0.9f, Screen.height * 0.93f);
	}
	
	public void HideScore()
	{
		Score.hide();
	}

	public void DrawGoMaxScore()
	{
		goMaxScore.show(Screen.width / 2, Screen.height * 0.5f);
	}
	
	public void HideGoMaxScore()
	{
		goMaxScore.hide();
	}

	public void DrawNGameScore(float val)
	{
		nGameScore.show( Screen.width * 0.9f, Screen.height * 0.85f );
		// The cast truncates toward zero, so 12.9 shows as 12.
		nGameScore.setValue((int)val);
	}
	
	public void HideNGameScore()
	{
		nGameScore.hide();
	}

	public void DrawNGoMaxScore(float val)
	{
		nGoMaxScore.show( Screen.width / 2, Screen.height * 0.42f );
		nGoMaxScore.setValue((int)val);
	}
	
	public void HideNGoMaxScore()
	{
		nGoMaxScore.hide();
	}

	public void DrawNGoScore(int val)
	{
		nGoScore.show( Screen.width / 2, Screen.height * 0.63f );
		nGoScore.setValue(val);
	}
	
	public void HideNGoScore()
	{
		nGoScore.hide();
	}	
}
