/*
 * Runs one level of a grid capture puzzle. Start reads the level's grid from Levels, builds the
 * cells, hero and enemies inside fieldContainer, and scales the layout to the camera width. It
 * also takes help and sound settings from the static MainMenu fields. Each Update sends button
 * hits, enemy taps (into CheckMove) and Escape through the integer state (0 play, 1 pause, 2 win,
 * 3 game over, 4 help), which gates input, combo timing, end checks and score drawing. Enemies are
 * removed through removeEnemy, which raises the static checkGameEnd flag so the next playing frame
 * tests CheckWin and then checkGameOver. Scene changes message the main camera with "unRegistr"
 * and then call LoadingPanel.instance.loadLevel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game : MonoBehaviour
{
    /// <summary>
    /// Width and height of one grid cell in world units; it sets the cell spacing in loadGrid, the
    /// field scale and how far above a capture the combo text appears.
    /// </summary>
    public const float CELL_SIZE = 128;
    /// <summary>
    /// A capture counts as part of a combo while timeComboCounter is at most this many seconds; the
    /// counter grows by frame time only during play.
    /// </summary>
    private const float TIME_TO_COMBO = 2.0f;

    private bool initedAds = false;

	
    GuiGame ui = new GuiGame();

    public GameObject btPause;
	public GameObject btContinueP;
	public GameObject btMenu;
    public GameObject btRestart;

    public GameObject loadingPanel;
    


    /// <summary>
    /// Grid codes as used here: 0 no cell, 1 empty cell, 2 hero start, 3/4/5 the three enemy kinds;
    /// CheckMove rewrites entries as the hero moves, and checkGameOver reads any code above 2 as an
    /// enemy.
    /// </summary>
    public int[,] lvlData;
    public int soundEnabled;


    public float wait = 0;
    public bool loop = false;
    public bool start = false;

    int helpState;
    public int frame = 0;

    /// <summary>
    /// Starts at 5 and is set to 4 by win() and gameOver(); drawUI shows end scores only once it is
    /// 4.
    /// </summary>
    int endState = 5;

    /// <summary>
    /// The value 4 is also used; showHelp sets it while the help panel is open.
    /// </summary>
    int state = 0; //0 - игра, 1 - пауза, 2 - win, 3 - game over

    int tempState = 0;

	public GameObject containerHelp;
    public GameObject btNextFrameHelp;
    public GameObject btBackFrameHelp;
    public Texture2D[] FonKart;
	public Texture2D[] SoundFon;
    public GameObject soundGame;
	
	public AudioClip sndClick;

    public AudioSource musicSource;
    public AudioClip snd_ydarmechom;
    public AudioClip snd_begHero;
    public AudioClip snd_win;
    public AudioClip snd_lose;
    public AudioClip snd_diabloDie;
    public AudioClip snd_trolDie;
    public AudioClip snd_dementrDie;
    public AudioClip snd_vozragdenie;
    public AudioClip snd_points;

    public Transform bg;

    public GameObject cellInstance;
    public GameObject enemy1Instance;
    public GameObject heroInstanse;
    public GameObject enemy2Instance;
    public GameObject enemy3Instance;
    public GameObject comboInstance;

    public GameObject pausePanel;

    public GameObject hero;

    public GameObject gameOverPanel;
    public GameObject winPanel;

    public GameObject btRestartP;
    public GameObject btMenuP;

    public GameObject btNext;

	public GameObject btMenuW;
	public GameObject btRestartW;

	public GameObject btHelp;
	public GameObject panelHelpMenu;
    
	public GameObject selectLangBtn;
	private string defLang;

    /// <summary>
    /// Overwritten in loadGrid, first from Levels and then by the centring formula.
    /// </summary>
    Vector3 cellsOffset = new Vector3(-145, 130);
    public int MAX_ROWS = 5;
    public int MAX_COLS = 9;

    public float time=5;
    public float FPS = 30;

    /// <summary>
    /// helpCount is how many help pages the next and back buttons cycle through; curHelpIndex is
    /// the page shown and also indexes FonKart.
    /// </summary>
    int helpCount = 1;
    int curHelpIndex = 1;

    private List<Enemy> enemies;
    public Transform shkala;
    private int enemiesTotal;
    public int enemiesDead;

    public static bool checkGameEnd = false;

    /// <summary>
    /// Starts equal to TIME_TO_COMBO, so a capture before any time has passed still takes the combo
    /// branch. There comboCounter goes from 0 to 1, the same result as a fresh count.
    /// </summary>
    public float timeComboCounter = TIME_TO_COMBO;
    public int comboCounter = 0;

    public Transform btSinc;
    public Transform btClose;


    public GameObject btnBlockWin;
    public GameObject btnBlockSinc;

    public GameObject winText;

    public Transform fieldContainer;
    public Transform mainContainer;
    public Transform svitokContainer;

    /// <summary>
    /// Seconds accumulated by RefreshBanner to time the show, hide and refresh cycle of the banner.
    /// </summary>
    float dt;

    bool bigBanner = false;
    public static int levelIndex = 1;


    public bool isCombo()
    {
        return timeComboCounter <= TIME_TO_COMBO;
    }

    /// <summary>
    /// Destroys every object tagged with the language that was not chosen. A language of "ru"
    /// removes the "en" objects; any other value, not only "en", removes the "ru" objects.
    /// </summary>
    void initLang()
    {
        string undefLang = "";
        if (MainMenu.lang == "ru") undefLang = "en";
        else undefLang = "ru";

        GameObject[] gos = GameObject.FindGameObjectsWithTag(undefLang);
        for (int i=0; i< gos.Length; i++)
        {
            Destroy(gos[i]);
        }


    }

	/// <summary>
	/// Screens 480 pixels wide or less get the low-resolution background texture.
	/// </summary>
	void Awake()
	{
        Texture texBackground;
        if (Screen.width <= 480) texBackground = Resources.Load("Fon_for_game-LOW", typeof(Texture2D)) as Texture2D;
        else texBackground = Resources.Load("Fon_for_game", typeof(Texture2D)) as Texture2D;
        bg.renderer.material.mainTexture = texBackground;

    }


	/// <summary>
	/// Remembers the current state in prevState so hideHelp can return to it. Page count by level:
	/// 1–6 give one page with no arrows, 7–13 give two and 14 and above give three, both with
	/// arrows.
	/// </summary>
	void showHelp()
	{
        prevState = state;
		state =4;
		containerHelp.transform.position = new Vector3 (0, 55, containerHelp.transform.position.z);
        if (levelIndex <= 6)
        {
            helpCount = 1;
            btNextFrameHelp.SetActive(false);
            btBackFrameHelp.SetActive(false);
        }
        if (levelIndex >= 7 && levelIndex<=13)
        {
            helpCount = 2;
            btNextFrameHelp.SetActive(true);
            btBackFrameHelp.SetActive(true);
        }
        if (levelIndex >= 14) {
            helpCount = 3;
            btNextFrameHelp.SetActive(true);
            btBackFrameHelp.SetActive(true);
        }
		
		
        ui.DrawHelp(curHelpIndex);
	}

	/// <summary>
	/// Restores the state saved by showHelp and moves the help container back below the screen at y
	/// -800.
	/// </summary>
	void hideHelp()
	{
        state = prevState;
		musicSource.PlayOneShot(sndClick);
		containerHelp.transform.position = new Vector3 (0, -800, containerHelp.transform.position.z);
		ui.HideHelp ();
	}
    
    int prevState;

    bool once = true;
    /// <summary>
    /// A fresh Game exists after each scene load, but checkGameEnd is static, so it and the combo
    /// and enemy counters are reset here before the grid is built.
    /// </summary>
    void Start()
    {
        bigBanner = false;
        defLang = MainMenu.lang;

		ui.Init ();

        enemies = new List<Enemy>();
        enemies.Clear();
        enemiesDead = 0;
        enemiesTotal = 0;
        checkGameEnd = false;
        timeComboCounter = TIME_TO_COMBO;
        comboCounter = 0;

        // The AudioSource on the object tagged "audiomanager" plays clicks and effects from here
        // on, replacing whatever was assigned in the inspector.
        musicSource=GameObject.FindWithTag("audiomanager").GetComponent<AudioSource>();

		// SoundFon[0] is the sound-on icon and SoundFon[1] the sound-off icon.
		if (MainMenu.soundEnabled){
			soundGame.renderer.material.mainTexture = SoundFon[0];			
		} else {
			soundGame.renderer.material.mainTexture = SoundFon[1];			
		}
		
		soundEnabled=0;

        initLang();

        helpCount = 1;
        // The first help page matches the level band: levels 1–6 start on page 0, 7–13 on page 1
        // and 14 and above on page 2.
        if (levelIndex <= 6)
        {
            curHelpIndex = 0;
            panelHelpMenu.renderer.material.mainTexture = FonKart[0];
        }

        if (levelIndex >= 7 && levelIndex<=13)
        {
            curHelpIndex = 1;
            panelHelpMenu.renderer.material.mainTexture = FonKart[1];
        }
        if (levelIndex >= 14)
        {
            curHelpIndex = 2;
            panelHelpMenu.renderer.material.mainTexture = FonKart[2];
        }

        // Levels 1, 7 and 14 open help by themselves; Update watches for this value.
        if (levelIndex==1 || levelIndex==7 || levelIndex == 14) helpState = 6;
        


        // With the default FPS of 30, wait is about 0.033 seconds.
        wait = 1/FPS;

        frame=0;

        musicSource = GameObject.FindWithTag("audiomanager").GetComponent<AudioSource>();
		if (MainMenu.soundEnabled){
			musicSource.volume = 1f;
		} else {
			musicSource.volume = 0f;
		}

        loadGrid();

		// The page arrows stay hidden until showHelp turns them on for levels with more than one
		// page.
		btNextFrameHelp.SetActive (false);
		btBackFrameHelp.SetActive (false);
	}
	
    

    /// <summary>
    /// Builds the level from Levels.getLevelData, creating a cell for every non-zero code and a
    /// hero or enemy on top of it for codes 2 to 5. Enemies go into the enemies list and are
    /// counted in enemiesTotal. It then scales the containers and places the pause and sound
    /// buttons against the left screen edge.
    /// </summary>
    private void loadGrid()
    {
        Levels lvls = new Levels();
        lvlData = lvls.getLevelData(levelIndex);
        cellsOffset = lvls.getLevelDataOffset(levelIndex);

        float z = -2;

        int rows = lvlData.GetLength(0);
        int cols = lvlData.GetLength(1);


        // Centres the grid on fieldContainer's origin. For 9 columns, x = -128·9/2 + 64 = -512,
        // giving columns from -512 to 512. For 5 rows, y = 320 - 64 = 256, giving rows from 256
        // down to -256.
        cellsOffset.x = -CELL_SIZE * cols / 2 + CELL_SIZE/2;
        cellsOffset.y = CELL_SIZE * rows / 2 - CELL_SIZE/2;

        Vector3 offset = new Vector3();
        offset.x = -85;
        offset.y = -30;

        fieldContainer.position = offset;

        for (int r = 0; r < rows; r++)
        {
            // Each row moves enemies 0.001 closer to the camera, so enemies in lower rows draw
            // over those above them. Cells sit at z -1 and the hero at -5.
            z -= 0.001f;
            for (int c = 0; c < cols; c++)
            {
                if (lvlData[r,c] == 0) continue;
                if (lvlData[r, c] != 0)
                {
                    GameObject cell = Instantiate(cellInstance) as GameObject;
                    cell.transform.parent = fieldContainer;
                    float x = cellsOffset.x + c * CELL_SIZE;
                    float y = cellsOffset.y + -r * CELL_SIZE;
                    float zz = -1;
                    cell.transform.localPosition = new Vector3(x, y, zz);
                }

                if (lvlData[r, c] == 2)
                {
                    hero = Instantiate(heroInstanse) as GameObject;
                    hero.transform.parent = fieldContainer;
                    float x = cellsOffset.x + c * CELL_SIZE;
                    float y = cellsOffset.y + -r * CELL_SIZE;
                    float zz = -5;
                    hero.transform.localPosition = new Vector3(x, y, zz);
                    Hero h = hero.GetComponent<Hero>();
                    h.col = c;
                    h.row = r;
                }

                if (lvlData[r, c] == 3)
                {
                    enemiesTotal++;
                    GameObject enemy = Instantiate(enemy1Instance) as GameObject;
                    enemy.transform.parent = fieldContainer;
                    float x = cellsOffset.x + c * CELL_SIZE;
                    float y = cellsOffset.y + -r * CELL_SIZE;
                    float zz = z;
                    enemy.transform.localPosition = new Vector3(x, y, zz);
                    Enemy en = enemy.GetComponent<Enemy>();
                    // Gives each enemy a reference back to this controller, along with its grid
                    // position, which getEnemy matches against.
                    en.game = this;
                    en.col = c;
                    en.row = r;
                    enemies.Add(en);
                }
                if (lvlData[r, c] == 4)
                {
                    enemiesTotal++;
                    GameObject enemy = Instantiate(enemy2Instance) as GameObject;
                    enemy.transform.parent = fieldContainer;
                    float x = cellsOffset.x + c * CELL_SIZE;
                    float y = cellsOffset.y + -r * CELL_SIZE;
                    float zz = z;
                    enemy.transform.localPosition = new Vector3(x, y, zz);
                    Enemy en = enemy.GetComponent<Enemy>();
                    en.game = this;
                    en.col = c;
                    en.row = r;
                    enemies.Add(en);
                }
                if (lvlData[r, c] == 5)
                {
                    enemiesTotal++;
                    GameObject enemy = Instantiate(enemy3Instance) as GameObject;
                    enemy.transform.parent = fieldContainer;
                    float x = cellsOffset.x + c * CELL_SIZE;
                    float y = cellsOffset.y + -r * CELL_SIZE;
                    float zz = z;
                    enemy.transform.localPosition = new Vector3(x, y, zz);
                    Enemy en = enemy.GetComponent<Enemy>();
                    en.game = this;
                    en.col = c;
                    en.row = r;
                    enemies.Add(en);
                }
            }
        }

        // * ********************************* ADAPTER for screen****************
        Vector3 mainScale = mainContainer.localScale;

        // World coordinates of the bottom-left and top-right screen corners; their x difference is
        // the visible width.
        Vector3 coords = camera.ScreenToWorldPoint(new Vector3(0, 0, 0));
        Vector3 coords2 = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

        float w = coords2.x - coords.x;

        // Scales mainContainer so a 1280-unit design width fills the view. A visible width of 1600
        // gives 1.25.
        mainScale.x = w / 1280;
        
        mainContainer.localScale = mainScale;

        // Leaves 250 units beside the field. At a width of 1280 with MAX_COLS 9, xs =
        // (1280-250)/1152 ≈ 0.894.
        float xs = (w-250)/(CELL_SIZE * MAX_COLS);

        fieldContainer.localScale = new Vector3(xs, xs, 1);

        // On wider screens svitokContainer is narrowed by the same excess. A mainScale of 1.25
        // gives an x scale of 0.75.
        if (mainScale.x > 1)
        {
            Vector3 svitok = svitokContainer.localScale;
            svitok.x = 1 + (1 - mainScale.x);
            svitokContainer.localScale = svitok;
        }


        // *************** button pause *******************
        Vector3 pausePos = btPause.transform.position;
		Vector3 soundPos = soundGame.transform.position;
        // The pause button sits 70 units and the sound button 180 units to the right of the left
        // screen edge.
        pausePos.x = (coords.x+70);
		soundPos.x = (coords.x+180);
        btPause.transform.position = pausePos;
		soundGame.transform.position = soundPos;

    }

    /// <summary>
    /// Linear search of the live enemies by grid position; returns null when no enemy is at that
    /// cell.
    /// </summary>
    public Enemy getEnemy(int row, int col)
    {
        for (int i = 0; i < enemies.Count;i++)
        {
            if (enemies[i].row == row && enemies[i].col == col) return enemies[i];
        }
        return null;
    }


    void pauseOn()
    {
        btPause.renderer.enabled = false;
        state = 1;
        pausePanel.transform.position = new Vector3(0, 0, pausePanel.transform.position.z);
    }

    /// <summary>
    /// Returns to tempState, which starts at 0, the play state.
    /// </summary>
    void pauseOff()
    {
        btPause.renderer.enabled = true;
        state = tempState;
        pausePanel.transform.position = new Vector3(0, -850, pausePanel.transform.position.z);
    }

    /// <summary>
    /// Pushes the combo timer past its window, so the first capture after returning to the app
    /// starts a new count.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        timeComboCounter = TIME_TO_COMBO + 1;
    }

    void OnApplicationResume(bool pause)
    {
    }

    /// <summary>
    /// Order each frame: banner timing, automatic help, Escape, click routing, then the combo timer
    /// and end checks, the progress gauge and drawUI.
    /// </summary>
    void Update()
    {
		RefreshBanner ();
        if (soundEnabled > 2) soundEnabled = 2;

        // helpState is set to 6 only on levels 1, 7 and 14, so help opens by itself once loading
        // finishes; prevState is forced to 0 so closing it returns to play.
        if (helpState == 6 && LoadingPanel.instance.flag)
        {
            showHelp();
            prevState = 0;
            // Copying state (4) into helpState stops the automatic help from reopening on the next
            // frame.
            helpState = state;
        }

        // Escape opens pause from play, closes pause, or closes help; in the win and game-over
        // states it does nothing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (state == 0)
            {
                pauseOn();
            }
            else if (state == 1)
            {
                pauseOff();
            }
            else if(state == 4)
            {
				hideHelp();
            }

        }

        if (Input.GetMouseButtonUp(0))
        {
            RaycastHit hit;
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            // Only colliders within 15 units along the ray are hit.
            if (Physics.Raycast(ray, out hit, 15))
            {

                if (hit.transform == btMenuW.transform)
                {
                    winPanel.transform.position = new Vector3(0, 800, 0);
                    pausePanel.transform.position = new Vector3(0, 800, 0);
                    gameOverPanel.transform.position = new Vector3(0, 800, 0);

					Camera.mainCamera.SendMessage("unRegistr");
					LoadingPanel.instance.loadLevel("select level");
                }

                if (hit.transform == btSinc.transform)
                {
                    sincRecord();
                }

                // levelIndex is incremented before the choice, even for the menu buttons. Next
                // leads to level select when the new index passes TOTAL_LEVELS or equals 11,
                // setting an animation flag; otherwise it reloads "game" at the new index.
                // Example: Next after level 10 gives 11, so level select opens with isAnimNext.
                if (hit.transform == btMenu.transform || hit.transform == btNext.transform || hit.transform == btMenuP.transform)
                {
                    musicSource.PlayOneShot(sndClick);

                    winPanel.transform.position = new Vector3(0, 800, 0);
                    pausePanel.transform.position = new Vector3(0, 800, 0);
                    gameOverPanel.transform.position = new Vector3(0, 800, 0);

                    levelIndex++;
                    if (levelIndex>MainMenu.TOTAL_LEVELS || levelIndex == 11 || hit.transform ==btMenu.transform || hit.transform == btMenuP.transform)
                    {
                        if (hit.transform == btNext.transform)
                        {
                            if (levelIndex == 11) SelectLevel.isAnimNext = true;
                            else if (levelIndex > 20) SelectLevel.isAnimNext2 = true;
                        }

						Camera.mainCamera.SendMessage("unRegistr");
						LoadingPanel.instance.loadLevel("select level");
                    }
                    else
                    {
						Camera.mainCamera.SendMessage("unRegistr");
						LoadingPanel.instance.loadLevel("game");
                    }
                }
				
				//sound
				if(hit.transform == soundGame.transform){
					if (MainMenu.soundEnabled) {
						soundGame.renderer.material.mainTexture = SoundFon[1];
						AudioManager.instance.musicSource.Stop();
                        musicSource.volume = 0f;
                        MainMenu.soundEnabled = false;
						SaveLoad.BinarySave();
                    }
					else
					{
						soundGame.renderer.material.mainTexture = SoundFon[0];
						AudioManager.instance.musicSource.Play();
                        musicSource.volume = 1f;
                        MainMenu.soundEnabled = true;
						SaveLoad.BinarySave();
					}
				}

                if (hit.transform == btRestartP.transform || hit.transform == btRestart.transform || btRestartW.transform == hit.transform)
                {
                    musicSource.PlayOneShot(sndClick);
					
					// Reloads the "game" scene; levelIndex is left unchanged, so the same level is
					// rebuilt.
					restartGame();
                }

                if (hit.transform == btContinueP.transform)
                {
                    musicSource.PlayOneShot(sndClick);
                    this.pauseOff();
                    state = 0;
                }

                // Pausing by button works only during play.
                if (hit.transform == this.btPause.transform && state == 0)
                {
                    state = 1;
                    musicSource.PlayOneShot(sndClick);
                    
                    this.pauseOn();
                }

                if (hit.transform == btHelp.transform)
                {
                    musicSource.PlayOneShot(sndClick);
					showHelp();
                }
				
				if (hit.transform == btNextFrameHelp.transform){
					
					musicSource.PlayOneShot(sndClick);
					
					// Pages wrap around. With helpCount 3, going next from page 2 returns to page
					// 0.
					curHelpIndex++;
					if (curHelpIndex>=helpCount){
						curHelpIndex = 0;
					}
					
					panelHelpMenu.renderer.material.mainTexture = FonKart[curHelpIndex];
					ui.DrawHelp(curHelpIndex);
				}
				if (hit.transform == btBackFrameHelp.transform){
					musicSource.PlayOneShot(sndClick);
					
					curHelpIndex--;
					if (curHelpIndex < 0){
						// Going back from page 0 wraps to the last page, helpCount - 1.
						curHelpIndex = helpCount-1;
					}
					
					panelHelpMenu.renderer.material.mainTexture = FonKart[curHelpIndex];
					ui.DrawHelp(curHelpIndex);
				}

                // Tapping the help background closes help, and helpState is cleared as in the
                // automatic path.
                if (hit.transform.name == "helpBg" || hit.transform.name == "plashkaHelp" || hit.transform.name == "panelHelp")
                {
                    musicSource.PlayOneShot(sndClick);
					hideHelp();
                    helpState = state;
                }

                // Enemy taps are acted on only during play; CheckMove decides whether a move
                // starts.
                if (state == 0 && hit.transform.gameObject.GetComponent<Enemy>() != null)
                {
                    Enemy en = hit.transform.gameObject.GetComponent<Enemy>();
                    if (CheckMove(en))
                    {
                    }
                }
            }
        }



        // A removed enemy raises checkGameEnd, which is consumed once here. Win is tested before
        // game over, so clearing the last enemy always wins.
        if (state == 0)
        {
            timeComboCounter += Time.deltaTime;
            if (checkGameEnd)
            {
                checkGameEnd = false;
                if (CheckWin())
                {
                    StartCoroutine(win());
                } else
                if (checkGameOver())
                {
                    StartCoroutine(gameOver());
                }
            }
            
        }

        // The gauge's height is the fraction of enemies dead. For example, 2 of 8 gives a y scale
        // of 0.25.
        float scaleShkala = (float)enemiesDead/enemiesTotal;
        shkala.localScale = new Vector3(1, scaleShkala, 1);
        
        drawUI();
    }

    /// <summary>
    /// In-play scores show only in state 0 after the loading panel has finished; end scores need
    /// state 2 or 3, endState 4 and a finished load.
    /// </summary>
    private void drawUI() { 
    
        if (state == 0 && LoadingPanel.instance.flag)
        {
			
			ui.DrawScore();
			ui.DrawNGameScore(hero.GetComponent<score>().Score);
            

        } else
        {
			ui.HideScore ();
			ui.HideNGameScore ();
        }

		// endState becomes 4 in win() or gameOver(), so end scores show only after an end screen has
		// been raised.
		if ((state == 2 || state ==3) && endState ==4 && LoadingPanel.instance.flag)
        {
			
			ui.DrawGoScore ();
			ui.DrawNGoScore (hero.GetComponent<score>().Score);

			ui.DrawGoMaxScore ();
			// Levels are numbered from 1, so the best score for the level is at levelIndex - 1.
			ui.DrawNGoMaxScore (Levels.maxScore[levelIndex-1]);

        } else
        {
			ui.HideGoScore ();
			ui.HideNGoScore ();
			ui.HideGoMaxScore ();
			ui.HideNGoMaxScore ();
        }
    }

    /// <summary>
    /// Moves both end panels to y 2000 and reloads the "game" scene.
    /// </summary>
    private void restartGame()
    {
        winPanel.transform.position = new Vector3(0, 2000, 0);
        gameOverPanel.transform.position = new Vector3(0, 2000, 0);

		Camera.mainCamera.SendMessage("unRegistr");
		LoadingPanel.instance.loadLevel("game");
    }

    /// <summary>
    /// The hero and enemy must both be in state 0 and share a row or column. The walk from the cell
    /// next to the hero up to the enemy requires each cell between to be code 1 or 5. Example: hero
    /// at (2,1) and enemy at (2,4) check cells (2,2) and (2,3); an adjacent enemy needs no check.
    /// Returns true when the move starts.
    /// </summary>
    public bool CheckMove(Enemy en)
    {
        Hero h = hero.GetComponent<Hero>();
        if (h.state != 0 || en.state != 0) return false;

        if (en.row == h.row || en.col == h.col)
        {
            int stepY = MyUtils.clamp(en.row - h.row, -1, 1);
            int stepX = MyUtils.clamp(en.col - h.col, -1, 1);

            int curR = h.row+ stepY;
            int curC = h.col + stepX;

            bool standByAllCell = true;
            while (curR!=en.row || curC!=en.col)
            {
                if (lvlData[curR, curC] != 1 && lvlData[curR, curC] != 5)
                {
                    standByAllCell = false;
                    break;
                }
                curR += stepY;
                curC += stepX;
            }
            if (standByAllCell)
            {
                // Captures inside the combo window add to comboCounter, and outside it restart the
                // count at 1. A type 2 enemy whose lives are not 1 leaves the count unchanged.
                if (timeComboCounter <= TIME_TO_COMBO)  // Combo
                {
                    if (en.type != 2 || en.lives == 1 )
                        comboCounter++;
                }
                else 
                {
                    if (en.type != 2 || en.lives == 1 )
                        comboCounter = 1;
                }

				h.moveToCell(en.row, en.col, en, comboCounter);

                // Uses h.row and h.col as they stand after moveToCell. If a type 2 enemy with
                // lives left is still there, the cell is marked 4 and that enemy is set to state 3
                // with animation 2; otherwise the cell becomes an empty cell (1).
                if (getEnemy(h.row, h.col) != null && getEnemy(h.row, h.col).lives > 0 && getEnemy(h.row, h.col).type == 2)
                {
                    musicSource.PlayOneShot(snd_vozragdenie);
                    lvlData[h.row, h.col] = 4;
                    getEnemy(h.row, h.col).state = 3;
                    getEnemy(h.row, h.col).setAnim(2);
                }
                else lvlData[h.row, h.col] = 1;

                return true;          
            }
            return false;
        }
        return false;
        
    }

    /// <summary>
    /// Removes the enemy from the list and its object from the scene, and flags the next playing
    /// frame to check for a win or game over.
    /// </summary>
    public void removeEnemy(Enemy en)
    {
        enemies.Remove(en);
        Destroy(en.gameObject);
        checkGameEnd = true;
    }

    public void showComboText(int count, Vector3 pos)
    {
        StartCoroutine(showCombo(count, pos));
    }

    /// <summary>
    /// Spawns the combo text one cell above pos and 0.5 in front of the hero, writing the same text
    /// into both TextMesh children. Its x scale grows by 0.05 every 0.01 s, about 20 steps, then it
    /// stays for one second and is destroyed.
    /// </summary>
    IEnumerator showCombo(int count, Vector3 pos)
    {

        GameObject go = Instantiate(comboInstance) as GameObject;
        go.transform.parent = transform.parent;

        pos.z = hero.transform.position.z - 0.5f;
        pos.y += CELL_SIZE;
        go.transform.position = pos;

        go.transform.GetChild(0).GetComponent<TextMesh>().text = "combo x "+count;
        go.transform.GetChild(1).GetComponent<TextMesh>().text = "combo x " + count;

        go.transform.localScale = new Vector3(0, 1, 1);

        while (go.transform.localScale.x < 1)
        {
            Vector3 sc = go.transform.localScale;
            sc.x += 0.05f;
            go.transform.localScale = sc;
            yield return new WaitForSeconds(0.01f);
        }
        yield return new WaitForSeconds(1);
        Destroy(go);
    }

    bool CheckWin()
    {
        if (enemies.Count == 0) return true;
        return false;
    }

    /// <summary>
    /// Enters state 2 and, if sound is on, fades the shared music by 0.05 every 0.05 s (about one
    /// second from full). It then plays the win sound and shows the panel. The level is marked done
    /// in MainMenu.scores, Records.SumScore keeps the higher score, and the data is saved. After
    /// three seconds the music fades back up.
    /// </summary>
    IEnumerator win()
    {

        state = 2;
		if (MainMenu.soundEnabled) {
		    while (AudioManager.instance.musicSource.volume>0){
			    AudioManager.instance.musicSource.volume -= 0.05f;
			    yield return new WaitForSeconds(0.05f);
		    }	
		}

        musicSource.PlayOneShot(snd_win);

        winPanel.transform.position = new Vector3(0, 0, -7);
        MainMenu.scores[levelIndex - 1] = 1;
        if (Records.SumScore[levelIndex - 1] <hero.GetComponent<score>().Score)
        {
            Records.SumScore[levelIndex - 1] = hero.GetComponent<score>().Score;
        }
       
        SaveLoad.BinarySave();
        endState = 4;
        yield return new WaitForSeconds(3);

		if (MainMenu.soundEnabled) {
		    //if the music hasn't reached the full volume, increase the volume by 0.05.
		    while (AudioManager.instance.musicSource.volume < 1){
				AudioManager.instance.musicSource.volume += 0.05f;
				yield return new WaitForSeconds(.05f);
		    }
		}
			
    }

    bool checkGameOver()
    {
        // Проверка на последнего призрака (если призрак призовет себе подмогу, то игрок не проиграл)
        if (enemies.Count == 1 && enemies[0].type == 2 && enemies[0].lives == 2) return true;

        // Проверка на то, что если призрак сейчас не перемещается с одной ячейки в другую, тогда результат - ДА 
        for (int i = 0; i < enemies.Count; i++)
        {
            if (enemies[i].state == 1) return false;
        }


        // Проверка, есть ли вокруг врагов...
        Hero h = hero.GetComponent<Hero>();

        // Each of the four scans leaves the hero in one direction and stops at the grid edge or at
        // a code 0 gap; meeting any code above 2 means a capture may still be possible.
        for (int r = h.row + 1; r < lvlData.GetLength(0); r++)
        {
            if (lvlData[r, h.col] == 0) break;
            if (lvlData[r, h.col] > 2) return false;            
        }
        for (int r = h.row - 1; r >= 0; r--)
        {
            if (lvlData[r, h.col] == 0) break;
            if (lvlData[r, h.col] > 2) return false;
        }
        for (int c = h.col + 1; c < lvlData.GetLength(1); c++)
        {
            if (lvlData[h.row, c] == 0) break;
            if (lvlData[h.row, c] > 2) return false;
        }
        for (int c = h.col - 1; c >= 0; c--)
        {
            if (lvlData[h.row, c] == 0) break;
            if (lvlData[h.row, c] > 2) return false;
        }
        return true;
    }

    /// <summary>
    /// Works like win() but enters state 3, plays the lose sound, shows the game-over panel at z -5
    /// and saves nothing.
    /// </summary>
    IEnumerator gameOver()
    {
        state = 3;
		
		if (MainMenu.soundEnabled) {
		    while (AudioManager.instance.musicSource.volume>0){
			    AudioManager.instance.musicSource.volume -= 0.05f;
			    yield return new WaitForSeconds(0.05f);
		    }	
		}

        musicSource.PlayOneShot(snd_lose);

        gameOverPanel.transform.position = new Vector3(0, 0, -5);
        endState = 4;

        yield return new WaitForSeconds(3);
		
		if (MainMenu.soundEnabled) {
		    //if the music hasn't reached the full volume, increase the volume by 0.05.
		    while (AudioManager.instance.musicSource.volume < 1){
				AudioManager.instance.musicSource.volume += 0.05f;
				yield return new WaitForSeconds(.05f);
		    }
		}
			
    }
	
    //////////// RECORD /////////////
    
    private void sincRecord()
    {

    }

    //////// ADS /////////////
    private void RefreshBanner()
    {
        // During play the banner shows while dt is between 0 and 8 seconds and is hidden after
        // that. Past 16 seconds the ad is refreshed and dt resets, so the cycle repeats. Outside
        // play the banner stays hidden while dt keeps growing, so it may refresh as soon as play
        // resumes.
        dt += Time.deltaTime;
        if (state == 0)
        {
            if (dt > 0f && dt < 8f)
            {
				AdMobAndroid.hideBanner(false);
            }

            if (dt > 8f)
            {
				AdMobAndroid.hideBanner(true);

                if (dt > 16f)
                {
					AdMobAndroid.refreshAd();
                    dt = 0;
                }
            }
        }
        else
        {
			AdMobAndroid.hideBanner(true);
        }
    }
}
