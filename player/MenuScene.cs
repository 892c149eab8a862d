// The "splash" and "MainMenu" scenes: what their scripts find, fill or message.
using UnityEngine;
using TalriNix.SDK.Components;

public static class MenuScene
{
    /// <summary>The camera with LogoScene, its logo object and three logo textures.</summary>
    public static void BuildSplash()
    {
        LogoScene logo = SceneKit.MainCamera().gameObject.AddComponent<LogoScene>();
        SceneKit.Fill(logo, "logoTalriNix", SceneKit.Make("logoTalriNix", 0, 0));
    }

    public static void Build()
    {
        GameObject cam = SceneKit.MainCamera().gameObject;
        SceneKit.UiCamera();
        SceneKit.Core();
        Transform main = SceneKit.Plain("mainContainer", 0, 0).transform;

        // Prefabs: the music that outlives the scenes and the loading overlay.
        GameObject am = SceneKit.Plain("AudioManager", 0, 0);
        am.tag = "audiomanager";
        AudioSource music = am.AddComponent<AudioSource>();
        music.Play();
        am.AddComponent<AudioManager>().musicSource = music;
        Host.MarkPrefab(am);
        GameObject lp = SceneKit.Plain("LoadingPanel", 0, 900, null, -8);
        SceneKit.Fill(lp.AddComponent<LoadingPanel>(),
            "progressContainer", SceneKit.Make("progressContainer", 0, 900, lp.transform, -8).transform,
            "blackBG", SceneKit.Make("blackBG", 0, 900, lp.transform, -8).transform);
        Host.MarkPrefab(lp);

        // The social panel waits off screen at the left and slides in.
        GameObject soc = SceneKit.Plain("containerSoc", -1000, -260, main);
        AMoveMng move = soc.AddComponent<AMoveMng>();
        move.end_pos_ = new Vector3(-500, -260, 0);
        move.speed_ = 1000;
        GameObject close = SceneKit.Make("btSocSetiClose", -580, -340, main);
        close.renderer.enabled = false;
        close.collider.enabled = false;

        // The SDK's server ad (shared with RecordPanel) and news button.
        GameObject bannerSDK = SceneKit.Spot("bannerSDK", main);
        bannerSDK.AddComponent<ServerADCmp>();
        GameObject news = SceneKit.Spot("news", main);
        news.AddComponent<ServerArticlesCmp>();

        // The menu; the exit prompt holds its buttons and is hidden at first.
        GameObject escape = SceneKit.Make("panelEscape", 0, 0, main, -1);

        SceneKit.Fill(cam.AddComponent<MainMenu>(),
            "mainContainer", main, "background", SceneKit.Make("background", 0, 0, main, 5).transform,
            "btPlay", SceneKit.Make("btPlay", 0, -100, main),
            "btSound", SceneKit.Make("btSound", 560, 340, main),
            "btSound2", SceneKit.Make("btSound2", 560, 340, main),
            "btCredits", SceneKit.Make("btCredits", -560, 340, main),
            "btMoreGames", SceneKit.Make("btMoreGames", 400, -340, main),
            "btNews", SceneKit.Make("btNews", -400, -340, main),
            "btSocSetiOpen", SceneKit.Make("btSocSetiOpen", -580, -340, main), "btSocSetiClose", close,
            "containerSoc", soc, "btTwitter", SceneKit.Make("btTwitter", -1000, -260, soc.transform),
            "btFacebook", SceneKit.Make("btFacebook", -920, -260, soc.transform),
            "btVK", SceneKit.Make("btVK", -840, -260, soc.transform),
            "panelEscape", escape, "escapeOk", SceneKit.Make("escapeOk", -100, -60, escape.transform, -1),
            "escapeClose", SceneKit.Make("escapeClose", 100, -60, escape.transform, -1),
            "loadingPanel", lp, "audioManager", am, "bannerSDK", bannerSDK, "news", news, "musicSource", null);
        escape.SetActive(false);

        // The records table, opened by its button, closed by btClose inside it.
        GameObject records = SceneKit.Make("recordsPanel", 0, 0, main, -2);
        RecordPanel rp = SceneKit.Fill(cam.AddComponent<RecordPanel>(), "recordsPanel", records, "bannerSDK", bannerSDK,
            "showTableRecords", SceneKit.Make("showTableRecords", -480, 340, main).transform,
            "btClose", SceneKit.Make("btClose", 500, 300, records.transform, -2).transform,
            "textRecord", SceneKit.Label("textRecord"), "numRecord", SceneKit.Label("numRecord"));
        rp.textRecord.transform.position = new Vector3(9800, 100, 0);
        rp.numRecord.transform.position = new Vector3(10200, 100, 0);
        records.SetActive(false);
        rp.loader.SetActive(false);
        rp.textRecord.gameObject.SetActive(false);
        rp.numRecord.gameObject.SetActive(false);

        // The language button and the ads banner.
        SceneKit.Fill(SceneKit.Make("btLang", 480, 340, main).AddComponent<LangButton>());
        SceneKit.Plain("adBanner", 0, 0).AddComponent<adBanner>();

        // Credits: the panel, its scrolling labels and the label texts found by name.
        GameObject credits = SceneKit.Plain("credits", 0, 0, main);
        SceneKit.Fill(credits.AddComponent<CreditsPanel>(),
            "background", SceneKit.Make("background", 0, 0, credits.transform, -3).transform,
            "shadow", SceneKit.Make("shadow", 0, 0, credits.transform, -3).transform,
            "shadow2", SceneKit.Plain("shadow2", 0, 0, credits.transform, -3).AddComponent<UITexture>(),
            "back", SceneKit.Make("back", 560, -340, credits.transform, -4).transform);
        credits.AddComponent<Credits_Panel>();
        credits.AddComponent<CreditsText>();
        foreach (string n in new[] { "about", "escape", "recTitle", "en_Credits", "ru_Credits" }) SceneKit.Label(n);
        SceneKit.Plain("zatmenie", 0, -5000).AddComponent<UITexture>().mainTexture = SceneKit.Tex("zatmenie");
    }
}
