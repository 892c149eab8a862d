/*
 * Holds the level-select screen's texts and its record number. Init builds three localized labels
 * and a guiNums showing the total of Records, sizing them for the screen. The draw and hide
 * methods then move these on or off screen, and each draw of the number refreshes it from Records.
 */
using UnityEngine;

public class GuiSelectLevel {
	private guiText[] text;
	private DiabloGui.guiNums num;
	
	public GuiSelectLevel() {
		
	}
	
	public void Init() {
		text = new guiText[8];
		text[0] = new guiText("End", "endtext");
		text[0].setSize(1.1f);
		
		text[1] = new guiText("Rate", "text1");
		text[1].setSize(1.4f);
		
		text[2] = new guiText("record", "all_score", Records.AllSum());
		text[2].setSize(1.2f);
		// On screens lower than 480 pixels, the end text shrinks from 1.1 to 0.9.
		if(Screen.height < 480) {
			text[0].setSize(0.9f);
		}
		num = new DiabloGui.guiNums("records");
		num.setSize(1.2f);
	}
	
	public void DrawNums(float x, float y) {
		num.show(x, y);
		num.setValue(Records.AllSum());
	}
	
	public void DrawEndText(float x, float y) {
		text[0].show(x, y);
	}
	
	public void DrawRateText(float x, float y) {
		text[1].show(x, y);
	}
	
	public void hideRateText() {
		text[1].hide();
	}
	
	public void hideEndText() {
		text[0].hide();
	}
	
	public void DrawRecord(float x, float y) {
		num.show(x, y);
		num.setValue(Records.AllSum());
	}
	
	public void hideRecord() {
		num.hide();
	}
}
