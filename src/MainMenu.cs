/*
 * Runs the main menu scene. On start it loads saved data and makes sure one audio manager and one
 * loading panel exist. It then matches the two sound buttons to soundEnabled and scales the menu
 * container to the camera's visible world size. Each frame it handles the back key; on mouse
 * release it casts a ray from the camera and acts on the hit object. The static menu_state decides
 * which buttons respond: 0 for the plain menu, 1 while credits show, 3 while an article is open. A
 * coroutine checks screen width every second and rescales on change.
 */
using UnityEngine;
using System.Collections;
using TalriNix.SDK;

public class MainMenu : MonoBehaviour
{


    /// <summary>
    /// Sizes the static scores array, matching the twenty layouts in Levels.
    /// </summary>
    public const int TOTAL_LEVELS = 20;
    public static int current_platform; 
    
    /// <summary>
    /// 0 is the plain menu, 1 means credits are open and 3 means an article is open. Only state 0
    /// lets the main button chain react.
    /// </summary>
    public static int menu_state = 0;
    /// <summary>
    /// Start at the 1280 by 800 design size. initScreen overwrites them with the camera's visible
    /// world size and scales the container by their ratio to that design size.
    /// </summary>
    public static int SCREEN_WIDTH = 1280;
    public static int SCREEN_HEIGHT = 800;

    public static int[] scores = new int[TOTAL_LEVELS];
	public static bool soundEnabled = true;	

    /// <summary>
    /// Copied once from LogoScene.lang when the class is first initialized. Update compares it with
    /// "ru" and "en".
    /// </summary>
    public static string lang = LogoScene.lang;

    public int escapeState = 0;


    public GameObject escape_text;

    public GameObject btVK,news;
    public GameObject btPlay;
    public GameObject btSound;
    public GameObject btSound2;
	public GameObject titriFON;
    public GameObject btShadow;
    public GameObject btTwitter;
    public GameObject btCredits;
    public GameObject btFacebook;
	public GameObject panelEscape;
	public GameObject escapeClose;
	public GameObject escapeOk;
	public GameObject loadingPanel;
	public GameObject audioManager;
	public GameObject containerSoc;
	public GameObject btSocSetiOpen;
	public GameObject btSocSetiClose;
	public GameObject btMoreGames;
	public GameObject btNews;
    
	public Transform background;
	public GameObject bannerSDK;

	public AudioSource musicSource;
	public AudioClip sndClick;

    CreditsPanel about_panel;
	private GuiMainMenu ui=new GuiMainMenu();

	public Transform mainContainer;

    /// <summary>
    /// Limits the localization call in Update to one run per MainMenu instance.
    /// </summary>
    bool once = true;

    private void initScreen()

    {
		// The visible area is the world-space distance between the bottom-left and top-right
		// screen corners. A view 1280 wide and 720 high leaves x at ratio 1 and scales y by 720 /
		// 800 = 0.9.
		Vector3 bottomplane = camera.ScreenToWorldPoint (new Vector3 (0, 0, 0));
		Vector3 topplane = camera.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 0));
		
		SCREEN_WIDTH = (int)(topplane.x - bottomplane.x);
		SCREEN_HEIGHT = (int)(topplane.y - bottomplane.y);

		// The ratio multiplies the existing scale rather than replacing it. Each call, including
		// those from InitSreen after a width change, applies on top of the previous result.
		Vector3 sc = mainContainer.localScale;
		sc.x *= SCREEN_WIDTH/1280f;
		sc.y *= SCREEN_HEIGHT/800f;
		mainContainer.localScale = sc;

		// The loading panel gets the same scale as the container.
		LoadingPanel.instance.transform.localScale = sc;

        about_panel = GameObject.Find("credits").GetComponent<CreditsPanel>();
        // The credits shadow and background take shadow2's scale with only x multiplied by the
        // container's x factor; y and z stay as shadow2's.
        Vector3 sca = about_panel.shadow2.transform.localScale;
        sca.x *= sc.x;
        about_panel.shadow.transform.localScale = sca;
        about_panel.background.localScale = sca;
    }

    // ################################################################################################

    void Awake() 
    {
		

        Application.targetFrameRate = 60;

        Texture texPoster;
        // Screens 480 pixels wide or less load the LOW poster resource; wider screens load the
        // other one.
        if (Screen.width <= 480)
        {
            texPoster = Resources.Load("Poster-Main-Menu-LOW", typeof(Texture2D)) as Texture2D;
        }
        else
        {
            texPoster = Resources.Load("Poster-Main-Menu", typeof(Texture2D)) as Texture2D;
        }

     
        background.renderer.material.mainTexture = texPoster;

   

		
    }

    // ################################################################################################
    void Start() 
    {

		// Any ad banner is hidden on entering the menu.
		AdMobAndroid.hideBanner (true);

        current_platform = GetPlatform();
        

        // InitPath runs before BinaryLoad, and both run before soundEnabled is read below.
        SaveLoad.InitPath();
        SaveLoad.BinaryLoad();

        // A new audio manager is cloned from the prefab only when the static instance is null.
        // Otherwise the existing one is found by its tag.
        if (AudioManager.instance == null)
        {
            GameObject audioManagerClone = GameObject.Instantiate(audioManager) as GameObject;
            audioManagerClone.transform.parent = this.transform.parent;
            musicSource = audioManagerClone.GetComponent<AudioSource>();
        }
        else
        {
            musicSource = GameObject.FindWithTag("audiomanager").GetComponent<AudioSource>();
        }

		// Both sound buttons share a position, and only one is shown and clickable at a time. A
		// click on it swaps to the other.
		btSound2.transform.position = btSound.transform.position;
        if (!soundEnabled)
        {
            					        
            btSound.renderer.enabled = false;
			btSound.collider.enabled = false;
            btSound2.renderer.enabled = true;
			btSound2.collider.enabled = true;
            musicSource.volume = 0;
        }
        else
        {
			
			btSound.renderer.enabled = true;
			btSound.renderer.enabled = true;
            btSound2.renderer.enabled = false;
            btSound2.collider.enabled = false;
        }

		// The loading panel is cloned once, parked at y 900 and stored as the static instance.
		// This must happen before initScreen, which scales LoadingPanel.instance.
		if (LoadingPanel.instance == null)
		{
			GameObject loadingPanelClone= GameObject.Instantiate(loadingPanel) as GameObject;
			loadingPanelClone.transform.parent = this.transform.parent;
			loadingPanelClone.transform.position = new Vector3(0,900 ,0);
			LoadingPanel.instance = loadingPanelClone.GetComponent<LoadingPanel>();
		}

		LoadingPanel.instance.HideAds ();
        initScreen();
        StartCoroutine(InitSreen());

    }

    // ################################################################################################
    void Update()
    {
		// btVK is shown only when lang is "ru".
		if(MainMenu.lang == "ru")		
		{
		btVK.SetActive(true);
		}

		else
		{
			btVK.SetActive(false);
		}


        // If an article is open, the back key closes it and resets menu_state to 0. The same press
        // then reaches the state-0 branch and opens the exit panel.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
			if (TalriNix.SDK.Natives.serverArticleIsShown(0))
			{
				menu_state = 0;
				TalriNix.SDK.Natives.serverArticleHide(0);
			}

            if (menu_state == 0)
            {

				ui.initExit();                
				panelEscape.SetActive(true);
				// On an 800-pixel-high screen the y passed is 800 - 800/3 = 800 - 266 = 534.
				ui.drawExit(Screen.width/2,Screen.height-Screen.height/3);

				bannerSDK.SetActive(false);
            }
            else if (menu_state == 1)
            {
                bannerSDK.SetActive(true);
                menu_state = 0;
                GameObject.Find("credits").GetComponent<CreditsPanel>().hide();
            }

        }

		if (Input.GetMouseButtonUp(0))
		{
			RaycastHit hit;
			Ray ray = camera.ScreenPointToRay(Input.mousePosition);
				// Only colliders within 15 world units of the camera along the ray count as hits.
				if (Physics.Raycast(ray, out hit, 15))
				{
					
				// The credits back button is checked before menu_state, so it closes credits in
				// any state and resets the state to 0.
				if (hit.transform == about_panel.back.transform)
				{
					bannerSDK.SetActive(true);
					musicSource.PlayOneShot(sndClick);
					menu_state = 0;
					GameObject.Find("credits").GetComponent<CreditsPanel>().hide();
				}

				// The else-if chain lets one click act on at most one of these buttons.
				if (menu_state == 0)
			    {
					if (hit.transform == btSocSetiOpen.transform)
					{
						musicSource.PlayOneShot(sndClick);
						
						containerSoc.SendMessage("goForward");
						btSocSetiOpen.renderer.enabled = false;
						btSocSetiOpen.collider.enabled = false;
						
						btSocSetiClose.renderer.enabled = true;
						btSocSetiClose.collider.enabled = true;
					}
					else if (hit.transform == btSocSetiClose.transform)
					{
						musicSource.PlayOneShot(sndClick);

						containerSoc.SendMessage("goBack");
						btSocSetiOpen.renderer.enabled = true;
						btSocSetiOpen.collider.enabled = true;
												
						btSocSetiClose.renderer.enabled = false;
						btSocSetiClose.collider.enabled = false;
					}
					else if (hit.transform == btTwitter.transform)
					{
						musicSource.PlayOneShot(sndClick);
						TalriNix.SDK.Natives.openExternalNetworkURL(ProfileManager.EXTERNAL_NETWORK_TWITTER);
					}
					else if (hit.transform == btVK.transform)
					{
						
						musicSource.PlayOneShot(sndClick);

						TalriNix.SDK.Natives.openExternalNetworkURL(ProfileManager.EXTERNAL_NETWORK_VKONTAKTE);
					}
					else if (hit.transform == btFacebook.transform)
					{
						musicSource.PlayOneShot(sndClick);
						
						TalriNix.SDK.Natives.openExternalNetworkURL(ProfileManager.EXTERNAL_NETWORK_FACEBOOK);
					}
					else if (hit.transform == btPlay.transform)
					{
						musicSource.PlayOneShot(sndClick);
						LoadingPanel.instance.loadLevel("select level");
						// The main camera is sent unRegister as the scene switches to level
						// selection.
						Camera.mainCamera.SendMessage("unRegister");
					}
					else if (hit.transform == btSound.transform)
					{
						soundOff();
						SaveLoad.BinarySave();
					}
					else if (hit.transform == btSound2.transform)
					{
						soundOn();
						musicSource.PlayOneShot(sndClick);
					}
					else if (hit.transform == btMoreGames.transform)
					{
						musicSource.PlayOneShot(sndClick);
						TalriNix.SDK.Natives.openMoreGamesURL();
					}
					else if (hit.transform == btNews.transform)
					{
						musicSource.PlayOneShot(sndClick);
						TalriNix.SDK.Natives.serverArticleShow(0);
						// State 3 blocks the button chain above until a later click finds the
						// article closed.
						menu_state = 3;
					}
					else if (hit.transform == escapeClose.transform)
					{
						bannerSDK.SetActive(true);
						musicSource.PlayOneShot(sndClick);
						panelEscape.SetActive(false);
						ui.hide_exit_text();
					}
					else if (hit.transform == escapeOk.transform)
					{
						Application.Quit();
					}
			    }

				// This check runs only on clicks that hit a collider. It returns state 3 to 0 once
				// the article is no longer shown.
				if (!TalriNix.SDK.Natives.serverArticleIsShown(0) && menu_state == 3)
				{
					menu_state = 0;
				}

				// The credits button sits outside the state-0 block, so it can open credits from
				// any state.
				if (hit.transform == btCredits.transform)
				{
					bannerSDK.SetActive(false);
					musicSource.PlayOneShot(sndClick);
					menu_state = 1;
					GameObject.Find("credits").GetComponent<CreditsPanel>().show();
				}


				// The language short name is sent to the native SDK once, after the SDK reports it
				// is initialized and on a click that hits a collider. The string buffer is
				// released right after the call.
				if (TalriNix.SDK.Core.initialized())
    			{

						if (once)
						{
							TalriNix.SDK.Utils.IntPtrExW intexw = new TalriNix.SDK.Utils.IntPtrExW();
							intexw.allocateString(lang);
							Natives.stringsActivateLocalizationShortName(intexw.ptr());
							intexw.release();
							once = false;
						}

				}



			}
		}

    }

    // ################################################################################################
	public void soundOff()
	{
        // Swaps the visible button to the off one at the same spot, mutes the menu music source
        // and stops the audio manager's music. The setting is saved immediately.
        soundEnabled = false;
        SaveLoad.BinarySave();
        btSound.renderer.enabled = false;
		btSound.collider.enabled = false;
        btSound2.renderer.enabled = true;
		btSound2.collider.enabled = true;
		btSound2.transform.position = btSound.transform.position;
        musicSource.volume = 0;
		AudioManager.instance.musicSource.Stop();
	}

    // ################################################################################################
	public void soundOn()
	{
        // Mirror of soundOff: it shows the on button, restores volume to 1, restarts the audio
        // manager's music and saves.
        soundEnabled = true;
        SaveLoad.BinarySave();
        btSound2.renderer.enabled = false;
		btSound2.collider.enabled = false;
        btSound.renderer.enabled = true;
		btSound.collider.enabled = true;
        musicSource.volume = 1;
		AudioManager.instance.musicSource.Play();
	}

 // ################################################################################################
    public static int GetPlatform()
    {
        // Platform codes are 1 for web player and any unlisted platform, 2 for desktop player or
        // editor, 3 for iPhone and 4 for Android.
        if (Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer)
            return 1;
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
            return 2;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            return 3;
        if (Application.platform == RuntimePlatform.Android)
            return 4;
        else
            return 1;
    }

    // ################################################################################################
    IEnumerator InitSreen()
    {
        // Polls once a second for the lifetime of the object. Only a width change triggers a
        // rescale; a height-only change does not.
        int scrWidth = Screen.width;

        while (true)
        {
            yield return new WaitForSeconds(1);
            if (scrWidth != Screen.width)
            {
                scrWidth = Screen.width;
                initScreen();
            }
        }
    }
    // ################################################################################################
    // ################################################################################################
}
