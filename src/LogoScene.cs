/*
 * Runs the splash scene: scales the logo to the screen width, records a two-letter language code
 * from the system language, and swaps the logo texture at 3 and 6 seconds before loading MainMenu.
 */
using UnityEngine;
using System.Xml.Serialization;

public class LogoScene : MonoBehaviour {
	public GameObject logoTalriNix;
	public Texture2D[] logotip;
    public static string lang;
	
	
	void initScreen(){
		Vector3 coords = camera.ScreenToWorldPoint(new Vector3(0, 0, 0));
        Vector3 coords2 = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        int sw = (int)(coords2.x - coords.x);
        int sh = (int)(coords2.y - coords.y);

        Vector3 sc1 = logoTalriNix.transform.localScale;
        // Scales the logo relative to a 1280-unit design width, keeping its proportions.
        sc1.x *= sw / 1280f;
        sc1.y *= sw / 1280f;
        logoTalriNix.transform.localScale = sc1;
	}
	
	
	void Start () {
		// Stops the screen from dimming or sleeping while the app runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		logoTalriNix.renderer.material.mainTexture = logotip[0];
		initScreen();
        lang = getSystemLang();
        
	}
	

	void Update () {
		if (Time.timeSinceLevelLoad > 3) {
		logoTalriNix.renderer.material.mainTexture = logotip[1];
		}
		if (Time.timeSinceLevelLoad > 6) {
		logoTalriNix.renderer.material.mainTexture = logotip[2];
		Application.LoadLevel("MainMenu");
		}
	}

    private string getSystemLang()
    {
        string language = Application.systemLanguage.ToString().ToLower();
        // Takes the first two letters of the lowercased system language name. "English" gives "en"
        // and "Russian" gives "ru".
        string locate = language[0].ToString() + language[1].ToString();
        Debug.Log("s = " + locate);
        return locate;

       
    }

   
}
