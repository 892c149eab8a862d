/*
 * Runs the records screen after a won game. The sync button submits the total score, and the
 * submit callback shows the player's global, monthly and weekly positions. Tapping the table
 * object then requests the top scores, shown as name and score columns. Each callback stores its
 * error code, and on code 1007 Update keeps the win panel shown. Close by button hides everything
 * and unregisters the callbacks; close and Escape both set menu_state to 0.
 */
using UnityEngine;
using TalriNix.SDK;

public class SyncRecord : MonoBehaviour {	
	public Transform showTableRecords;
	public GameObject recordsPanel;
	public Transform btClose;
	private Camera camera;
	public UILabel textRecord;
	public UILabel numRecord;
	private bool _init = false;
	private GuiMainMenu ui = new GuiMainMenu();
	private string namesText = string.Empty;
	private string scoresText = string.Empty;
	private string profileName = "DiabloGeek";
	public GameObject winGamePanel;
	public GameObject btnSync;
	public GameObject textPanel;
	public UILabel week;
	public UILabel mounth;
	public UILabel all;
	public int[] num = new int[3];
	/// <summary>
	/// Starts at 1 so the 1007 check sees nothing until a callback writes a code.
	/// </summary>
	public int errorCode = 1;
	public GameObject loader;
	private bool flag;
	private bool flag2;
	
	public void initPanel() {
	}
	
	void Start () {
		errorCode = 1;
		 all.text = string.Empty;
		camera = Camera.mainCamera;
		ui.initRecords();
		ProfileManager.registerSubmitScoresCallback(onSubmitScores);
		ProfileManager.registerGetScoresCallback(onGetScores);
	}
	
	void Update () {
		// While the last result's code is 1007, the win and text panels are re-enabled every
		// frame.
		if(errorCode == 1007) {
			winGamePanel.SetActive(true);
			textPanel.SetActive(true);
		}
		if (Input.GetKeyDown (KeyCode.Escape) && MainMenu.menu_state == 10) {
			ui.globRecordTitleHide ();
			recordsPanel.SetActive (false);
			MainMenu.menu_state = 0;
			textRecord.gameObject.SetActive(false);
			numRecord.gameObject.SetActive(false);
			// As with close, the win panel comes back, or nothing would be left to tap.
			winGamePanel.SetActive(true);
			textPanel.SetActive(true);
		}
		
		if (Input.GetMouseButtonUp(0)) {
			RaycastHit hit;
			Ray ray = camera.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, 15)) {
				
				// Sync hides the win panel, shows the table object and submits the score; the
				// loader stays visible until a callback hides it.
				if(hit.transform == btnSync.transform) {
					loader.SetActive(true);
					// Close may have removed the callbacks after a success or a failure, so they are
					// taken off and registered again: once, either way.
					ProfileManager.unRegisterSubmitScoresCallback(onSubmitScores);
					ProfileManager.unRegisterGetScoresCallback(onGetScores);
					ProfileManager.registerSubmitScoresCallback(onSubmitScores);
					ProfileManager.registerGetScoresCallback(onGetScores);
					showTableRecords.gameObject.SetActive(true);
					winGamePanel.SetActive(false);
					textPanel.SetActive(false);
					ProfileManager.setScore("scores", Records.AllSum());
					ProfileManager.submitServerScores("scores");					
				}
				
				// Requests the table; after a success, the get-scores callback hides this object
				// again.
				if(hit.transform == showTableRecords.transform){
					loader.SetActive(true);
					ProfileManager.getServerScores("scores", 0, 5, 3, 1);
				}
				
				
				// Close unregisters both callbacks, so results are ignored until sync registers
				// them again.
				if(hit.transform == btClose.transform) {
					week.gameObject.SetActive(false);
					mounth.gameObject.SetActive(false);
					all.gameObject.SetActive(false);
					ui.recHide();
					ui.globRecordTitleHide();
					recordsPanel.SetActive (false);
					MainMenu.menu_state=0;
					textRecord.gameObject.SetActive(false);
					numRecord.gameObject.SetActive(false);
					
					winGamePanel.SetActive(true);
					textPanel.SetActive(true);

					ProfileManager.unRegisterSubmitScoresCallback(onSubmitScores);
					ProfileManager.unRegisterGetScoresCallback(onGetScores);
				
				}   
			}
		}
	}
	void onSubmitScores(int error_code, int global_pos, int mounth_pos, int week_pos) {
		// Every result stores its error code, which drives the 1007 check.
		errorCode = error_code;
		Debug.Log("ERROR CODE - " + errorCode.ToString());
		// Only a zero code shows the positions; any other code changes nothing but the stored code
		// and the loader.
		if(error_code == 0) {
			showTableRecords.gameObject.SetActive(true);
			recordsPanel.SetActive(true);
			
			ui.initRecords();
			ui.recShow();
			
			week.gameObject.SetActive(true);
			mounth.gameObject.SetActive(true);
			all.gameObject.SetActive(true);
			
			// The all label shows the global position, mounth the monthly one and week the weekly
			// one.
			all.text = global_pos.ToString();
			mounth.text = mounth_pos.ToString();
			week.text = week_pos.ToString();
		}
		loader.SetActive(false);
	}
	
	void onGetScores(int error_code, int[] positions, string[] names, long[] records) {
		errorCode = error_code;
		if(error_code == 0) {
			
			// The position labels and the record labels are hidden so the table takes their place;
			// menu_state 10 lets Escape close it.
			week.gameObject.SetActive(false);
			mounth.gameObject.SetActive(false);
			all.gameObject.SetActive(false);
			
			ui.initRecords();
			ui.recHide();
			ui.globRecordTitleShow();
			MainMenu.menu_state=10;
			namesText = string.Empty;
			scoresText = string.Empty;
			// Example: positions {1, 2}, names {"A", "B"}, records {900, 850} give "1.  A", "2.
			// B" and "900", "850" as lines.
			for(int i = 0; i < positions.Length; i++) {
				namesText += positions[i].ToString() + ".  " + names[i] + "\n";
				scoresText+=records[i].ToString() + "\n";
			}
			textRecord.text = namesText;
			numRecord.text = scoresText;
			textRecord.gameObject.SetActive(true);
			numRecord.gameObject.SetActive(true);
			
			showTableRecords.gameObject.SetActive(false);
		}
		loader.SetActive(false);
	}
	
	/// <summary>
	/// Removes the callbacks when the scene is left, so no result reaches this panel once it is gone.
	/// </summary>
	public void unRegistr() {
		ProfileManager.unRegisterSubmitScoresCallback(onSubmitScores);
		ProfileManager.unRegisterGetScoresCallback(onGetScores);
	}
	
	/// <summary>
	/// Returns the latest callback's code, or 1 before any result arrives.
	/// </summary>
	public int getErrorCode() {
		return errorCode;
	}
}
