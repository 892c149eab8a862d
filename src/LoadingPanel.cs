/*
 * Provides a loading overlay that survives scene changes. Start registers the static instance and
 * loads MainMenu when the splash scene is running. loadLevel clears flag, shows the panel and
 * loads the scene asynchronously, stretching progressContainer's x scale with the load progress.
 * One second after loading completes it sets flag and moves the panel off screen.
 */
using UnityEngine;
using System.Collections;

public class LoadingPanel : MonoBehaviour
{
    public static LoadingPanel instance;

    public Transform progressContainer;

    public Transform blackBG;

    bool temp;
    bool temp2;

    /// <summary>
    /// Stays false from the start of a load until one second after it completes; Game reads it to
    /// delay help and score drawing.
    /// </summary>
    public bool flag = false;

    private bool initedAds;


    public void loadLevel(string levelName)
    {
        StartCoroutine(loadLevelCoroutine(levelName));
    }

    IEnumerator loadLevelCoroutine(string levelName)
    {
        flag = false;
        progressContainer.localScale = new Vector3(0, 1, 1);
        transform.position = new Vector3(0, 0, -8);

        blackBG.renderer.enabled = true;

		if (levelName == "game" || (levelName == "select level" && (Application.loadedLevelName == "game"))){
			if (!initedAds)
			{
			}
		}
		
       blackBG.renderer.enabled = false;
        
        AsyncOperation async = Application.LoadLevelAsync(levelName);
        // когда закончили подгружать - то останавливаемся
        while (!async.isDone)
        {
            progressContainer.localScale = new Vector3(async.progress, 1, 1);
            yield return 0;
        }

        progressContainer.localScale = new Vector3(1, 1, 1);

        yield return new WaitForSeconds(1);
        flag = true;


        // когда уровень загружен - ждем и после этого прячем loading panel;
        transform.position = new Vector3(0, 900, -8);
    }

    void Start()
    {
        instance = this;

        if (Application.loadedLevelName == "splash")
        {

            loadLevel("MainMenu");
        }
    }

    void adWasClickedEventHandler()
    {
    }

    void Awake()
    {
        // Keeps this panel and its instance reference alive across the scene loads it starts.
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
		if (Input.GetKey(KeyCode.Escape)){
		}
    }

    public void ShowAds()
    {
        
    }

    public void HideAds()
    {
        
    }


}
