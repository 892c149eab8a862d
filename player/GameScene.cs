// The "game" scene: Game and SyncRecord on the camera, the HUD, the pause / win / game-over panels
// with their buttons, the help pages, the records panel and the prefabs the grid is built from.
using UnityEngine;

public static class GameScene
{
    /// <summary>
    /// Builds the scene in a fixed order: cameras and SDK core first, then panels, prefabs and
    /// labels, and last the Game and SyncRecord components. Fill assigns the objects made here to
    /// their named fields and gives every other public GameObject, Transform, component, texture or
    /// clip field a placeholder. Session calls SceneKit.Begin before this, so those placeholders
    /// take spots from 0.
    /// </summary>
    public static void Build()
    {
        Camera cam = SceneKit.MainCamera();
        SceneKit.UiCamera();
        SceneKit.Core();

        // Panels start off screen; their buttons are children and move with them.
        Transform pause = SceneKit.Make("pausePanel", 0, -850, null, -6).transform;
        // Plain sets the world position after parenting, so the buttons made later under win and
        // over keep the world coordinates they are given. For example, btNext sits at (250, 1800)
        // just below the panel at y 2000, and it moves with the panel.
        Transform win = SceneKit.Make("winPanel", 0, 2000).transform;
        Transform over = SceneKit.Make("gameOverPanel", 0, 2000).transform;
        // The help container has neither renderer nor collider. Its pages, background and arrow
        // buttons are its children, so moving it moves them all together.
        Transform help = SceneKit.Plain("containerHelp", 0, -800, null, -8).transform;
        SceneKit.Make("helpBg", 0, -800, help, -8.2f);
        GameObject helpMenu = SceneKit.Art("panelHelpMenu", 0, -800, help, -8.1f);
        // Both language pages sit at the same spot. The "en" and "ru" tags are all that tells them
        // apart here.
        SceneKit.Art("en_help", 0, -700, help, -8.1f).tag = "en";
        SceneKit.Art("ru_help", 0, -700, help, -8.1f).tag = "ru";
        GameObject btSinc = SceneKit.Make("btSinc", 400, 2150, win, -1);
        // The records panel is inactive from the start. Its children, such as btClose and
        // showTableRecords, are therefore not activeInHierarchy, and a "tap" on them prints "no
        // ..." until the panel is activated.
        Transform records = Hidden("recordsPanel", 0, 0, null, -8.6f).transform;
        GameObject btClose = SceneKit.Make("btClose", 300, 250, records, -9);
        GameObject loader = Hidden("loader", 0, -300, null, -9);
        loader.AddComponent<time>();

        // Prefabs: floor cell, hero, the three enemy kinds, combo text.
        GameObject cell = Prefab(SceneKit.Art("cell", 0, 0, null, 0));
        GameObject hero = SceneKit.Plain("hero", 0, 0);
        Hero h = hero.AddComponent<Hero>();
        hero.AddComponent<score>();
        h.audioStep = hero.AddComponent<AudioSource>();
        h.sndSteps = SceneKit.Clip("sndSteps");
        // There are 21 animation children, and only child 0 starts with its renderer enabled. Each
        // child gets six frames, named like "hero3_0" to "hero3_5" for i = 3.
        h.animations = new Transform[21];
        for (int i = 0; i < 21; i++)
        {
            GameObject a = SceneKit.Art("heroAnim" + i, 0, 0, hero.transform, 0);
            a.renderer.enabled = i == 0;
            AnimSprite s = a.AddComponent<AnimSprite>();
            s.frames = new Texture2D[6];
            for (int f = 0; f < 6; f++) s.frames[f] = SceneKit.Tex("hero" + i + "_" + f);
            h.animations[i] = a.transform;
        }
        // The hero is marked as a prefab only after all its children and components exist.
        Prefab(hero);
        GameObject combo = SceneKit.Plain("combo", 0, 0);
        combo.AddComponent<Combo>();
        // The combo carries two TextMesh children, "text" and "shadow".
        SceneKit.Plain("text", 0, 0, combo.transform).AddComponent<TextMesh>();
        SceneKit.Plain("shadow", 0, 0, combo.transform).AddComponent<TextMesh>();
        Prefab(combo);

        // These labels are unparented and parked at y -5000 by Label.
        foreach (string l in new[] { "firstHelp", "secondHelp", "thirdHelp", "goScore", "Score", "goMaxScore",
            "num_GameScore", "num_GoMaxScore", "num_GoScore", "recTitle", "recTextAsk", "recTextMounth",
            "recTextOverAll", "recTextTitle", "recTextWeek" }) SceneKit.Label(l);

        GameObject shkala = SceneKit.Make("shkala", 560, -100, null, -1);
        // The kolbaa art is handed to the kolba component on the shkala object.
        shkala.AddComponent<kolba>().kolbaa = SceneKit.Art("kolbaa", 560, -100, null, -1.5f);

        // The pairs "hero", null and "musicSource", null assign nothing. Because their names still
        // appear in the pairs, Fill also makes no placeholder for them, so the component keeps its
        // own values. The Enemy calls run in argument order, giving types 1, 2 and 3 with scores
        // 5000, 10000 and 7000.
        SceneKit.Fill(cam.gameObject.AddComponent<Game>(), "hero", null, "musicSource", null,
            "cellInstance", cell, "heroInstanse", hero, "comboInstance", combo,
            "enemy1Instance", Enemy(1, 5000), "enemy2Instance", Enemy(2, 10000), "enemy3Instance", Enemy(3, 7000),
            "bg", SceneKit.Art("bg", 0, 0, null, 5).transform,
            "mainContainer", SceneKit.Plain("mainContainer", 0, 0).transform,
            "svitokContainer", SceneKit.Plain("svitokContainer", 0, 0).transform,
            "fieldContainer", SceneKit.Plain("fieldContainer", 0, 0).transform,
            "shkala", shkala.transform, "containerHelp", help.gameObject,
            "btNextFrameHelp", SceneKit.Make("btNextFrameHelp", 400, -800, help, -8.5f),
            "btBackFrameHelp", SceneKit.Make("btBackFrameHelp", -400, -800, help, -8.5f),
            "panelHelpMenu", helpMenu,
            "btPause", SceneKit.Make("btPause", -570, 340, null, -1),
            "soundGame", SceneKit.Make("soundGame", -460, 340, null, -1),
            "btHelp", SceneKit.Make("btHelp", -350, 340, null, -1),
            "pausePanel", pause.gameObject,
            "btContinueP", SceneKit.Make("btContinueP", 0, -750, pause, -7),
            "btRestartP", SceneKit.Make("btRestartP", 0, -850, pause, -7),
            "btMenuP", SceneKit.Make("btMenuP", 0, -950, pause, -7),
            "winPanel", win.gameObject, "btSinc", btSinc.transform, "btClose", btClose.transform,
            "btNext", SceneKit.Make("btNext", 250, 1800, win, -1),
            "btMenuW", SceneKit.Make("btMenuW", -250, 1800, win, -1),
            "btRestartW", SceneKit.Make("btRestartW", 0, 1800, win, -1),
            "winText", SceneKit.Art("winText", 0, 2250, win, -0.5f),
            "gameOverPanel", over.gameObject,
            "btRestart", SceneKit.Make("btRestart", -150, 1800, over, -1),
            "btMenu", SceneKit.Make("btMenu", 150, 1800, over, -1));

        // SyncRecord shares win, btSinc, btClose and the records panel with Game. Its five Text
        // labels sit near x 10000, inside the ui_camera's view: at 1280x800, orthographic size 400
        // spans x 9360 to 10640.
        SceneKit.Fill(cam.gameObject.AddComponent<SyncRecord>(), "winGamePanel", win.gameObject,
            "btnSync", btSinc, "btClose", btClose.transform, "recordsPanel", records.gameObject,
            "showTableRecords", SceneKit.Make("showTableRecords", 0, -250, records, -9).transform,
            "loader", loader, "textRecord", Text("textRecord", 9800, 100), "numRecord", Text("numRecord", 10200, 100),
            "week", Text("week", 10000, 0), "mounth", Text("mounth", 10000, 160), "all", Text("all", 10000, 80));
        // Autoplay is static and set by the Session constructor before any scene loads.
        if (Session.Autoplay) cam.gameObject.AddComponent<HeroAI>();
    }

    // An enemy of a kind: a collider to tap and five animations on the atlas, the first showing.
    static GameObject Enemy(int type, int score)
    {
        // Make gives the enemy its 40x40 BoxCollider, which is what a tap hits.
        GameObject go = SceneKit.Make("enemy" + type, 0, 0);
        Enemy en = go.AddComponent<Enemy>();
        en.type = type;
        en.score = score;
        en.animations = new Transform[5];
        // The atlas is loaded once per enemy kind and shared by all five SpriteAnimation children.
        TextAsset atlas = (TextAsset)Resources.Load("enemy_atlas", typeof(TextAsset));
        for (int i = 0; i < 5; i++)
        {
            // Child names follow the pattern "enemy2Anim4", and only index 0 starts visible.
            GameObject a = SceneKit.Art("enemy" + type + "Anim" + i, 0, 0, go.transform, -0.1f);
            a.renderer.enabled = i == 0;
            a.AddComponent<SpriteAnimation>().dataXML = atlas;
            en.animations[i] = a.transform;
        }
        return Prefab(go);
    }

    /// <summary>
    /// Returns its argument so the call can wrap a builder expression, as in Enemy's return.
    /// </summary>
    static GameObject Prefab(GameObject go)
    {
        Host.MarkPrefab(go);
        return go;
    }

    // An object of the records panel, hidden until SyncRecord shows it.
    static GameObject Hidden(string name, float x, float y, Transform parent, float z)
    {
        GameObject go = SceneKit.Make(name, x, y, parent, z);
        // The object is deactivated right after creation, so children added later are inactive in
        // the hierarchy as well.
        go.SetActive(false);
        return go;
    }

    // A label of the records panel where the ui_camera shows it, hidden at first.
    static UILabel Text(string name, float x, float y)
    {
        UILabel l = SceneKit.Label(name);
        // Label parks the label at y -5000. Moving it here places it where ui_camera sees it, and
        // it stays hidden until SetActive(true).
        l.transform.position = new Vector3(x, y, 0);
        l.gameObject.SetActive(false);
        return l;
    }
}
