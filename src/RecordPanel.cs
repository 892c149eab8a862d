/*
 * Drives the main menu's online records panel through the ProfileManager SDK. Once the core
 * reports it is initialized, Update creates or activates a fixed profile a single time. Tapping
 * the records object stores and submits the total score, then requests the table. The get-scores
 * callback fills the columns, shows the panel and sets menu_state to 10. The close button or
 * Escape hides the panel, restores the banner and unregisters the callbacks.
 */
using UnityEngine;
using TalriNix.SDK;

public class RecordPanel : MonoBehaviour {	
	public Transform showTableRecords;
	public GameObject recordsPanel;
	public Transform btClose;
	private Camera camera;
	public UILabel textRecord;
	public UILabel numRecord;
	/// <summary>
	/// Becomes true after the profile setup in Update, so that setup runs once per component.
	/// </summary>
	private bool _init = false;

	public GameObject bannerSDK;
	private GuiMainMenu ui = new GuiMainMenu();
	private string namesText = string.Empty;
	private string scoresText = string.Empty;
	private string profileName = "DiabloGeek";
	public GameObject loader;
	
	
	public void initPanel() {
	}
	
	void Start () {
		namesText = string.Empty;
		camera = Camera.mainCamera;
		ui.initRec();
		// Callbacks stay registered until the close button, Escape or unRegister removes them.
		ProfileManager.registerSubmitScoresCallback(onSubmitScoresResult);
		ProfileManager.registerGetScoresCallback(onGetScoresResult);
	}

	void Update () {

		// Nothing touches profiles until the SDK core is initialized; an existing profile is
		// activated by its index, otherwise it is created.
		if(Core.initialized() && !_init){
			if (!ProfileManager.profileNameExists(profileName)) {
				ProfileManager.createProfile(profileName);
			} else {
				ProfileManager.activateProfile(ProfileManager.getProfileIndexByName(profileName));
			}
			Natives.serverArticlesInit(0);
			_init = true;
		}
		// Escape closes the panel only while menu_state is 10, the value the get-scores callback
		// sets when it opens it.
		if (Input.GetKeyDown (KeyCode.Escape) && MainMenu.menu_state == 10) {
			ui.globRecordTitleHide ();
			recordsPanel.SetActive (false);
			MainMenu.menu_state = 0;
			textRecord.gameObject.SetActive(false);
			numRecord.gameObject.SetActive(false);
			
			ProfileManager.unRegisterSubmitScoresCallback(onSubmitScoresResult);
			ProfileManager.unRegisterGetScoresCallback(onGetScoresResult);
			bannerSDK.SetActive(true);
		}
		
		if (Input.GetMouseButtonUp(0)) {
			RaycastHit hit;
			Ray ray = camera.ScreenPointToRay(Input.mousePosition);
			// The ray reaches at most 15 units, so colliders farther from the camera get no tap.
			if (Physics.Raycast(ray, out hit, 15)) {
				
				if(hit.transform == showTableRecords.transform){
					
					// An earlier result filled namesText, so the callbacks are registered again in case
					// close removed them; taken off first, they stay registered once.
					if(namesText != string.Empty){
						ProfileManager.unRegisterSubmitScoresCallback(onSubmitScoresResult);
						ProfileManager.unRegisterGetScoresCallback(onGetScoresResult);
						ProfileManager.registerSubmitScoresCallback(onSubmitScoresResult);
						ProfileManager.registerGetScoresCallback(onGetScoresResult);
					}
					// The loader stays visible until the get-scores callback hides it, and it does
					// so on success and on error alike.
					loader.SetActive(true);
					ProfileManager.setScore("scores", Records.AllSum());
					ProfileManager.submitServerScores("scores");
					ProfileManager.getServerScores("scores", 0, 5, 3, 1);
				}
				
				
				if(hit.transform == btClose.transform) {
					ui.globRecordTitleHide();
					recordsPanel.SetActive (false);
					MainMenu.menu_state=0;
					textRecord.gameObject.SetActive(false);
					numRecord.gameObject.SetActive(false);
					
					ProfileManager.unRegisterSubmitScoresCallback(onSubmitScoresResult);
					ProfileManager.unRegisterGetScoresCallback(onGetScoresResult);
					bannerSDK.SetActive(true);
				}   
			}
		}
	}
	/// <summary>
	/// Submit results arrive here but change nothing on screen.
	/// </summary>
	private void onSubmitScoresResult(int error_code, int global_pos, int mounth_pos, int week_pos) {
		if(error_code == 0){}
		
	}
	private void onGetScoresResult(int error_code, int[] positions, string[] names, long[] records) {
		if(error_code == 0){
			namesText = string.Empty;
			scoresText = string.Empty;
			// The three arrays are read at the same index, so names and records need at least as
			// many items as positions. Example: position 1, name "A", record 900 add "1.  A" and
			// "900" as one line each.
			for(int i = 0; i < positions.Length; i++){
				namesText += positions[i].ToString() + ".  " + names[i] + "\n";
				scoresText+=records[i].ToString() + "\n";
			}
			
			textRecord.text = namesText;
			numRecord.text = scoresText;
			// If the result has no rows, the panel stays closed and the callbacks stay as they
			// are.
			if(namesText != string.Empty){
				ui.initRec();
				ui.globRecordTitleShow();
				recordsPanel.SetActive (true);
				MainMenu.menu_state=10;
				textRecord.gameObject.SetActive(true);
				numRecord.gameObject.SetActive(true);
				bannerSDK.SetActive(false);
			}
		}
		loader.SetActive(false);
	}
	
	/// <summary>
	/// Removes the callbacks when the menu is left, so no result reaches this panel once it is gone.
	/// </summary>
	public void unRegister() {
		ProfileManager.unRegisterSubmitScoresCallback(onSubmitScoresResult);
		ProfileManager.unRegisterGetScoresCallback(onGetScoresResult);
	}
}
