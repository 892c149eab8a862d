/*
 * Runs the level-selection scene: three pages of level buttons sit on container, which slides
 * along x between 0, -1300 and -2700, and state holds the page (0, 2, 3) or 1 while a slide
 * coroutine runs. Start loads progress, locks buttons by score and places the container from
 * Game.levelIndex or the static isAnimNext flags; Update then times the banner, reads swipes and
 * Escape, and raycasts mouse releases to buttons that slide pages, open panels or load a level.
 * flag is false while a panel is open and blocks swipes and the record text.
 */
using UnityEngine;
using System.Collections;

public class SelectLevel : MonoBehaviour
{	
    private GuiSelectLevel ui = new GuiSelectLevel();
	public GameObject recBtn;
	public GameObject tempText;
	public GameObject black;
	public GameObject zamok;
	public GameObject btMenu;
	public GameObject btNext;
	public GameObject btBack;
	public GameObject btClearSaves;
	public GameObject container;
	public GameObject btEmpty;
	public GameObject clouds;
	public AudioClip sndClick;	
	public GameObject titri222;
	public GameObject zamkiLock3Karta;
	
	/// <summary>
	/// Set by initLevelButtons to the first level with score 0, which btEmpty starts; stays 0 when
	/// every level has a score.
	/// </summary>
	private int levelIndex = 0;
	private int state = 0;	
	private bool flag = true;
	public  AudioSource musicSource;
	/// <summary>
	/// When another scene sets isAnimNext (or isAnimNext2) before this one loads, Start slides to
	/// the second (or third) page and the coroutine then opens the rating (or end) panel and clears
	/// the flag.
	/// </summary>
	public static bool isAnimNext =false;
	public static bool isAnimNext2 = false;

	public Transform map1;
	public Transform map2;
	public Transform map3;
	
	private float dt;	
	
    /// <summary>
    /// Both panels are shown by moving them to x 0, y 0 and hidden by moving them to y 2000.
    /// </summary>
    public Transform after10LevelPanel;
	public Transform after20LevelPanel;
	
	//**********************
	//*** убирает замки после 20 уровня
	//*********************
	private	void zamkiDestr()
	{
		// Runs from Start and every frame from Update; destroys every object tagged "zamki" when
		// levelIndex exceeds MainMenu.TOTAL_LEVELS.
		if(levelIndex>MainMenu.TOTAL_LEVELS)
		{
			GameObject[] go = GameObject.FindGameObjectsWithTag("zamki");
			for(int i=0; i<go.Length; i++)
			{
				Destroy(go[i]);
			}
		}	
	}
	
	private void Awake()
	{
		Resources.UnloadUnusedAssets();
		
		// Screens 480 pixels wide or less get the "-LOW" textures; if a resource is missing, as
		// leaves the texture null.
		if(Screen.width<=480)
		{
			map1.renderer.material.mainTexture=Resources.Load("map1-LOW", typeof(Texture2D)) as Texture2D;
			map2.renderer.material.mainTexture=Resources.Load("map2-LOW", typeof(Texture2D)) as Texture2D;
			map3.renderer.material.mainTexture=Resources.Load("map3-LOW", typeof(Texture2D)) as Texture2D;
		} else
		{
			map1.renderer.material.mainTexture=Resources.Load("map1", typeof(Texture2D)) as Texture2D;
			map2.renderer.material.mainTexture=Resources.Load("map2", typeof(Texture2D)) as Texture2D;
			map3.renderer.material.mainTexture=Resources.Load("map3", typeof(Texture2D)) as Texture2D;
		}
		
		
	}
	
	/************************************************************************/

    //Инициализация    
    private void Start()
    {
	   dt=0;
	   ui.Init();

	   //Загрузка музыки
	   musicSource=GameObject.FindWithTag("audiomanager").GetComponent<AudioSource>();
	   if(MainMenu.soundEnabled)
	   musicSource.volume = 1;
	   else
	   musicSource.volume = 0;
	
	// BinaryLoad runs before initLevelButtons, which reads MainMenu.scores to lock buttons.
	SaveLoad.BinaryLoad();
	SaveLoad.BinarySave();

    initLevelButtons();
	
	if (isAnimNext) 
	{
		StartCoroutine(animateNext ());	
		// flag stays false through the slide and the panel it opens, until btOk or btClose
		// restores it.
		flag = false;
	}
	else if (Game.levelIndex > 10) {		
			float x = -1300.0f;
			float y = container.transform.position.y;
			float z = container.transform.position.z;
			container.transform.position = new Vector3 (x, y, z);
			state = 2;
		}

	// This runs after the block above, so a level index over 20 overrides the position with the
	// third page at -2700.
	if (isAnimNext2) 
	{
		StartCoroutine(animateNext2());	
		flag = false;
	}
	else if (Game.levelIndex > MainMenu.TOTAL_LEVELS) {			
			zamkiDestr();
			float x = -2700.0f;
			float y = container.transform.position.y;
			float z = container.transform.position.z;
			container.transform.position = new Vector3 (x, y, z);
			state = 3;
		}
	}
	
	/*********************************/
	//блокировки уровней	
	private void initLevelButtons()
	{
		// Walks levels 1 to TOTAL_LEVELS by object name. A level with score 0 has its button
		// hidden and unclickable; the first such level also hides its lock and gets btEmpty moved
		// onto it, while later ones show their lock. Example: scores 5, 3, 0, 0 leave levels 1 and
		// 2 open, put btEmpty on btLevel3 with levelIndex 3, and lock level 4. GameObject.Find
		// returns null for a missing name, so each button and lock must exist in the scene.
		bool isFirstClosed = false;
		btEmpty.collider.enabled = false;
		btEmpty.transform.GetChild(0).renderer.enabled = false;
		
		for (int i = 1; i <= MainMenu.TOTAL_LEVELS; i++)
		{
			GameObject levelButton = GameObject.Find("btLevel" + i);
			GameObject levelLock = GameObject.Find("btLevelLock" + i);
			if (MainMenu.scores[i-1] == 0)
			{
				levelButton.transform.GetChild(0).renderer.enabled = false;
				levelButton.collider.enabled = false;
				if (!isFirstClosed)
				{			
					levelIndex = i;
					isFirstClosed = true;
					levelLock.renderer.enabled=false;
					Vector3 pos = levelButton.transform.position;
					btEmpty.transform.position = pos;
					btEmpty.collider.enabled = true;
					btEmpty.transform.GetChild(0).renderer.enabled = true;
				}
				else
				{
					  levelLock.renderer.enabled=true;
				}
			}
			else
			{
				levelButton.transform.GetChild(0).renderer.enabled = true;
				levelButton.collider.enabled = true;
				Debug.Log("btLevelLock"+i);
				levelLock.renderer.enabled = false;
			}
		}				
	}	

	//************************************************************//
    private void Update()
    {
	   RefreshBanner();
	
	   // The record text is drawn only while LoadingPanel.instance.flag and flag are both true.
	   if(LoadingPanel.instance.flag&&flag)
		{
        ui.DrawRecord(Screen.width / 2, Screen.height - Screen.height / 16);
		}
	   else
	   {
		   ui.hideRecord();
	   }
	   zamkiDestr();

        if (Input.touches.Length > 0)
        {
		// Dragging left gives a positive dx. More than 8 pixels in a frame moves to the next page,
		// and less than -8 moves to the previous one. state 1 during a slide matches neither
		// branch, so no second slide starts.
		float dx=-Input.touches[0].deltaPosition.x;
            if (Input.touches[0].phase == TouchPhase.Moved&&flag)
            {
                if (dx > 8)
                {
                    if (state == 0)
                    {
                        StartCoroutine(animateNext());
					}
					else if (state == 2)
					{
						StartCoroutine(animateNext2());
					}
					
                } 
				
				else if (dx < -8)
                {
                    if (state == 2)
                    {
                        StartCoroutine(animateBack()); 
					}
					else if (state == 3)
					{
						StartCoroutine(animateBack2());
					}
                }
            }
        }

		//назад
        if (Input.GetKeyDown(KeyCode.Escape)) {
				ui.hideEndText();
				ui.hideRateText();
				Camera.mainCamera.SendMessage("unRegistr");
				LoadingPanel.instance.loadLevel("MainMenu");
        }

        //Проверка нажатия кнопок
        if (Input.GetMouseButtonUp(0))
        {

            RaycastHit hit;
            // camera is this component's own camera; the ray reaches 15 units, so farther buttons
            // are not hit.
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
 
            if (Physics.Raycast(ray, out hit, 15))
            {
                if (hit.transform == btMenu.transform)
                {
                    //В главное меню
					musicSource.PlayOneShot(sndClick);
					Camera.mainCamera.SendMessage("unRegistr");
					LoadingPanel.instance.loadLevel("MainMenu");
                }
				if (hit.transform == zamok.transform)
				{
					ui.DrawEndText(Screen.width / 2, Screen.height / 2);
					 Vector3 pos =after20LevelPanel.position;
					pos.x = 0.0f;
					pos.y = 0.0f;
					after20LevelPanel.position = pos;
					flag = false;
					musicSource.PlayOneShot(sndClick);					
				}	
				
				// black clears both animation flags, so a slide still running will not open its
				// panel at the end, and sets flag false.
				if(hit.transform == black.transform)
				{
					flag=false;
					isAnimNext = false;
					isAnimNext2 = false;
				}	
				
				if (hit.transform == btNext.transform)
				{
					musicSource.PlayOneShot(sndClick);
					if (state == 0)
					{
						StartCoroutine(animateNext());
					}
					else if (state == 2)
					{
						StartCoroutine(animateNext2());
					}
				}

				if (hit.transform == btBack.transform)
				{
					musicSource.PlayOneShot(sndClick);
					if (state == 2)
					{
						StartCoroutine(animateBack());
					}
					else if (state == 3)
					{
						StartCoroutine(animateBack2());
					}
				}
				
				

                // btEmpty starts levelIndex from initLevelButtons; it is ignored during a slide,
                // when state is 1.
                if (hit.transform == btEmpty.transform && state != 1)
				{
					musicSource.PlayOneShot(sndClick);
					Game.levelIndex = levelIndex;
					state = 3;
					Camera.mainCamera.SendMessage("unRegistr");
					LoadingPanel.instance.loadLevel("game");
				}
				
				if (hit.transform.name.IndexOf("btLevel") == 0)
				{
					musicSource.PlayOneShot(sndClick);
					// Names start with "btLevel", seven characters, so "btLevel12" parses as level
					// 12.
					int index = int.Parse(hit.transform.name.Substring(7));
					Game.levelIndex = index;
					state = 3;
					Camera.mainCamera.SendMessage("unRegistr");
					LoadingPanel.instance.loadLevel("game");
				}
				// btOk and btClose both hide the rating panel and restore flag; only btOk also
				// opens the URL stored under "RATMEURL".
				if (hit.transform.name == "btOk" || hit.transform.name == "btClose")
				{
					ui.hideRateText();
					musicSource.PlayOneShot(sndClick);
					Vector3 pos = after10LevelPanel.position;
					pos.y = 2000.0f;
					after10LevelPanel.position = pos;
					flag=true;
					if (hit.transform.name == "btOk")
					{
						Application.OpenURL(TalriNix.SDK.Strings.getProperty ("RATMEURL"));
					}
				}
				
				if (hit.transform.name == "btOk2" || hit.transform.name == "btClose2")
				{
					ui.hideEndText();
					musicSource.PlayOneShot(sndClick);
					Vector3 pos = after20LevelPanel.position;
					flag=true;
					pos.y = 2000.0f;
					after20LevelPanel.position = pos;
					if (hit.transform.name == "btOk2")
					{
						Application.OpenURL(TalriNix.SDK.Strings.getProperty ("RATMEURL"));
					}
				}
				
            }
        }
    }	
	
	//Анимация перехода к следующим 10 уровням
    IEnumerator animateNext()
    {
		// Steps container 20 units left per wait, clamped so it lands exactly at -1300: from 0
		// that is 65 steps. WaitForSeconds of 0.005 resumes no sooner than a later frame, so at
		// usual frame rates this is one step per frame.
		this.state = 1;
        float cx=container.transform.position.x;
		
        while (cx > -1300.0f)
        {
            cx = container.transform.position.x - 20.0f;
            if (cx < -1300.0f)
            {
                cx = -1300.0f;
            }
			float cy=container.transform.position.y;
			float cz=container.transform.position.z;
			container.transform.position=new Vector3(cx, cy, cz);
            yield return new WaitForSeconds(.005f);  
        }
        this.state = 2; 
		
		//появление текста о рейтинге
		if (isAnimNext) 
		{
			ui.DrawRateText (Screen.width / 2, Screen.height / 2);
				Vector3 pos = after10LevelPanel.position;
				pos.x = 0.0f;
				pos.y = 0.0f;
				after10LevelPanel.position = pos;
			isAnimNext = false;
		}
    }	
	
	//Анимация перехода к следующим 10 уровням
    IEnumerator animateNext2()
    {
		// Same stepping as animateNext, from -1300 to -2700 in 70 steps, ending in state 3.
		this.state = 1;
        float cx=container.transform.position.x;
		
        while (cx > -2700.0f)
        {
            cx = container.transform.position.x - 20.0f;
            if (cx < -2700.0f)
            {
                cx = -2700.0f;
            }
			float cy=container.transform.position.y;
			float cz=container.transform.position.z;
			container.transform.position=new Vector3(cx, cy, cz);
            yield return new WaitForSeconds(.005f);  
        }
		this.state = 3;
		
		if (isAnimNext2) 
		{
				ui.DrawEndText (Screen.width / 2, Screen.height / 2);
				Vector3 pos = after20LevelPanel.position;
				pos.x = 0.0f;
				pos.y = 0.0f;
				after20LevelPanel.position = pos;
			isAnimNext2 = false;
		}
    }	

    //Анимация перехода в прошлые 10 уровней    
	IEnumerator animateBack()
    {
		this.state = 1;
        // clouds moves right by the same 20 per step without a clamp, so a full slide from -1300
        // shifts it 1300 units.
        float sx = clouds.transform.position.x;
		float cx=container.transform.position.x;
		
        while(cx<0.0f)
        {
			cx = container.transform.position.x + 20.0f;		
			sx = clouds.transform.position.x + 20.0f;
            if (cx > 0.0f)
            {
                cx = 0.0f;
            }
			
			float sy = clouds.transform.position.y;
			float sz = clouds.transform.position.z;
			float cy=container.transform.position.y;
			float cz=container.transform.position.z;
			clouds.transform.position = new Vector3(sx, sy, sz);
			container.transform.position=new Vector3(cx, cy, cz);
            yield return new WaitForSeconds(.005f);  
        }
        this.state = 0;
    }
	
	IEnumerator animateBack2() //animate previos
    {
		this.state = 1;
		float cx = container.transform.position.x;
        // From -2700 back to -1300 takes 70 steps.
        while(cx<-1300.0f)
        {
			cx = container.transform.position.x + 20.0f;
            if (cx > -1300.0f)
            {
                cx = -1300.0f;
            }
			float cy=container.transform.position.y;
			float cz=container.transform.position.z;
			container.transform.position=new Vector3(cx, cy, cz);
            yield return new WaitForSeconds(.005f);  
        }
		this.state = 2;
	}

	private void RefreshBanner()
	{
		// hideBanner gets true while dt is up to 8 seconds and false after; once dt passes 17 the
		// ad is refreshed and dt returns to 0, starting the cycle again.
		dt += Time.deltaTime;

		if (dt >8)
		{	
			AdMobAndroid.hideBanner(false);
			if (dt>17)
			{
				AdMobAndroid.refreshAd();
				dt=0;
			}
		} else
		{
			AdMobAndroid.hideBanner(true);
		}
	}
}
