// The "select level" scene: the map of three pages in container, the level buttons and locks, the
// rating panels, the record labels and FindBugs.
using UnityEngine;

public static class SelectLevelScene
{
    public static void Build()
    {
        Camera cam = SceneKit.MainCamera();
        SceneKit.UiCamera();
        SceneKit.Core();
        cam.gameObject.AddComponent<FindBugs>();

        // Three pages 1300 apart: a map each, ten level buttons (a child each) with their locks,
        // and on the third page the locks tagged "zamki".
        Transform container = SceneKit.Plain("container", 0, 0).transform;
        Transform[] maps = new Transform[3];
        for (int p = 0; p < 3; p++)
            maps[p] = SceneKit.Art("map" + (p + 1), p * 1300, 0, container, 1).transform;
        for (int i = 1; i <= 20; i++)
        {
            int k = (i - 1) % 10;
            float x = (i - 1) / 10 * 1300 - 500 + k % 5 * 250, y = k < 5 ? 120 : -130;
            GameObject bt = SceneKit.Make("btLevel" + i, x, y, container, -1);
            SceneKit.Art("num" + i, x, y, bt.transform, -1.5f);
            SceneKit.Art("btLevelLock" + i, x, y, container, -2);
        }
        GameObject btEmpty = SceneKit.Make("btEmpty", 0, 0, container, -3);
        SceneKit.Art("btEmptyIcon", 0, 0, btEmpty.transform, -3.5f);
        GameObject zamok = SceneKit.Make("zamok", 2600, 0, container, -1);
        zamok.tag = "zamki";
        GameObject karta = SceneKit.Art("zamkiLock3Karta", 2600, -200, container, -1);
        karta.tag = "zamki";

        // The rating panels start off screen; their buttons are children.
        Transform after10 = SceneKit.Make("after10LevelPanel", 0, 2000, null, -5).transform;
        SceneKit.Make("btOk", -150, 1850, after10, -6);
        SceneKit.Make("btClose", 150, 1850, after10, -6);
        Transform after20 = SceneKit.Make("after20LevelPanel", 0, 2000, null, -5).transform;
        SceneKit.Make("btOk2", -150, 1850, after20, -6);
        SceneKit.Make("btClose2", 150, 1850, after20, -6);

        GameObject clouds = SceneKit.Art("clouds", 0, 250, null, 0.5f);
        clouds.AddComponent<Cloud>();
        foreach (string l in new[] { "End", "Rate", "record", "num_records" }) SceneKit.Label(l);

        SceneKit.Fill(cam.gameObject.AddComponent<SelectLevel>(), "container", container.gameObject,
            "btEmpty", btEmpty, "zamok", zamok, "zamkiLock3Karta", karta, "clouds", clouds,
            "map1", maps[0], "map2", maps[1], "map3", maps[2],
            "after10LevelPanel", after10, "after20LevelPanel", after20,
            "btMenu", SceneKit.Make("btMenu", -600, 330, null, -3),
            "btBack", SceneKit.Make("btBack", -600, -300, null, -3),
            "btNext", SceneKit.Make("btNext", 600, -300, null, -3), "musicSource", null);
    }
}
