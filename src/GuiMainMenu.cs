/*
 * Groups the main menu's localized guiText labels: credits, a global-records title, an exit text
 * and five record labels. Each group's init method must run before its show or hide methods,
 * because those fields stay null until then. Show calls turn screen coordinates into label
 * positions. Hide calls move the labels off screen.
 */
using UnityEngine;

public class GuiMainMenu {
	private guiText credits;
	private guiText globRecordsTitle;
	private guiText exit_text;
	private guiText[] text;

	public GuiMainMenu() {
	}

	public void Init() {
		credits = new guiText ("about", "credits");
		credits.show (0, 0);
	}

	public void initRec() {
		globRecordsTitle = new guiText ("recTitle", "GLOBAL_RECORDS_TITLE");
	}

	public void initRecords() {
		globRecordsTitle = new guiText ("recTitle", "GLOBAL_RECORDS_TITLE");
		text = new guiText[5];
		text [0] = new guiText ("recTextAsk", "GLOBAL_RECORDS_REQ");
		text [1] = new guiText ("recTextMounth", "USER_RECORDS_MOUNTH");
		text [2] = new guiText ("recTextOverAll", "USER_RECORDS_TOTAL");
		text [3] = new guiText ("recTextTitle", "USER_RECORDS_TITLE");
		text [4] = new guiText ("recTextWeek", "USER_RECORDS_WEEK");

	}

	public void initExit() {
		exit_text = new guiText ("escape", "exit_text");
	}

	public void drawExit(float x, float y) {
		exit_text.show (x, y);
	}

	public void hide_exit_text() {
		exit_text.hide ();
	}

	public void DrawCredits(float x, float y) {
		credits.show (x, y);
	}

	/// <summary>
	/// Resets credits to scale 1 before reading its printed height, so the returned height is
	/// always measured at that scale.
	/// </summary>
	public float textHeight() {
		credits.setSize (1);
		return credits.getTextHeight (1);
	}

	public void Hide() {
		credits.hide ();
	}

	public void globRecordTitleShow() {
		// Centered horizontally, one twentieth of the height below the top: on an 800-pixel-high
		// screen, 800 / 20 = 40, so y = 760.
		globRecordsTitle.show (Screen.width / 2, Screen.height - Screen.height / 20);
	}

	public void globRecordTitleHide() {
		globRecordsTitle.hide ();
	}

	public void recShow() {
		// Positions are screen fractions: the three labels built for month, total and week share x
		// at 20% of the width and sit at 70%, 60% and 50% of the height.
		text [0].show (Screen.width / 2, Screen.height * 0.3f);
		text [1].show (Screen.width * 0.2f, Screen.height * 0.7f);
		text [2].show (Screen.width * 0.2f, Screen.height * 0.6f);
		text [3].show (Screen.width / 2, Screen.height * 0.9f);
		text [4].show (Screen.width * 0.2f, Screen.height * 0.5f);

	}

	public void recHide() {
		text [0].hide ();
		text [1].hide ();
		text [2].hide ();
		text [3].hide ();
		text [4].hide ();

	}
}
