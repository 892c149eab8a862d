/*
 * Drives the main menu through PlayerDriver sessions and checks what the player sees and what
 * lasts past a restart: the loading panel, sound and language, credits, the exit prompt, social,
 * news and more-games links, the records table, the banner, and the layout after a screen change.
 * Tests that need settings to persist reuse one folder from PlayerDriver.Dir across several Menu
 * starts. Tests that check SDK calls read the lines printed to standard output during an action,
 * using PlayerDriver.Native.
 */
using TalriNix.SDK;
using UnityEngine;
using Xunit;

public class MenuTests
{
    static GameObject Find(string name) { return GameObject.Find(name); }

    [Fact]
    public void PlayShowsLoadingPanelThenLevelSelect()
    {
        Session s = PlayerDriver.Menu();
        s.Run("tap btPlay");
        // The tap brings the loading panel in front at z -8 before the next scene loads.
        Assert.Equal(new Vector3(0, 0, -8), LoadingPanel.instance.transform.position);
        s.Run("wait 0.5");
        Assert.Contains("scene select level", s.Output);
        s.Run("wait 1.5");
        // About 2 s after the tap, the panel has moved away to y 900.
        Assert.Equal(900, LoadingPanel.instance.transform.position.y);
    }

    [Fact]
    public void SoundOffAndOnAreSavedAndReadAtNextStart()
    {
        // One folder reused across three starts carries the saved sound setting.
        string dir = PlayerDriver.Dir();
        Session s = PlayerDriver.Menu(dir);
        s.Run("tap btSound");
        Assert.False(AudioManager.instance.musicSource.isPlaying);
        s = PlayerDriver.Menu(dir);
        // With sound off, the menu starts with btSound2 in place of btSound and the music volume
        // at 0.
        Assert.Null(PlayerDriver.Line(s, "btSound"));
        Assert.Equal(0, AudioManager.instance.musicSource.volume);
        s.Run("tap btSound2");
        Assert.True(AudioManager.instance.musicSource.isPlaying);
        s = PlayerDriver.Menu(dir);
        Assert.NotNull(PlayerDriver.Line(s, "btSound"));
        Assert.Null(PlayerDriver.Line(s, "btSound2"));
    }

    [Fact]
    public void LanguageButtonTakesTheNextLanguageSavesItAndSetsTheSdkLocalization()
    {
        string[] langs = { "ru", "de", "fr", "it", "pl", "pt", "sp", "en" };
        string dir = PlayerDriver.Dir();
        Session s = PlayerDriver.Menu(dir);
        // The expected language wraps around: from en, index 7, (7 + 1) % 8 = 0 gives ru.
        string next = langs[(System.Array.IndexOf(langs, MainMenu.lang) + 1) % 8];
        s.Run("tap btLang");
        Assert.Equal(next, MainMenu.lang);
        // The button texture is LangN, where N is the new language's index.
        Assert.EndsWith("tex=Lang" + System.Array.IndexOf(langs, next), PlayerDriver.Line(s, "btLang"));
        Assert.Equal(next, Natives.stringsGetActiveLocalizationShort());
        // A restart from the same folder reads the choice back.
        PlayerDriver.Menu(dir);
        Assert.Equal(next, MainMenu.lang);
    }

    [Fact]
    public void CreditsLabelsHoldTheTextScrollByTouchAndCloseByBackAndEscape()
    {
        Session s = PlayerDriver.Menu();
        Assert.Contains("Thank you for playing!", Find("en_Credits").GetComponent<UILabel>().text);
        Assert.Contains("Спасибо за игру!", Find("ru_Credits").GetComponent<UILabel>().text);
        string label = MainMenu.lang == "en" ? "en_Credits" : "ru_Credits";
        Assert.Null(PlayerDriver.Line(s, label));
        s.Run("tap btCredits");
        // The opened credits label is drawn at 640,800.
        Assert.StartsWith(label + " 640,800 text=", PlayerDriver.Line(s, label));
        float y = Find(label).transform.position.y;
        // A touch moving 20 in y raises the label.
        s.Run("touch 1 0 20 1");
        Assert.True(Find(label).transform.position.y > y);
        s.Run("tap back");
        Assert.False(CreditsPanel.isShow);
        Assert.Null(PlayerDriver.Line(s, label));
        s.Run("tap btCredits");
        s.Run("key escape");
        Assert.False(CreditsPanel.isShow);
        Assert.Null(PlayerDriver.Line(s, "back"));
    }

    [Fact]
    public void EscapeAsksToExitCloseHidesOkQuits()
    {
        Session s = PlayerDriver.Menu();
        s.Run("key escape");
        Assert.NotNull(PlayerDriver.Line(s, "escape"));
        Assert.NotNull(PlayerDriver.Line(s, "escapeOk"));
        s.Run("tap escapeClose");
        Assert.Null(PlayerDriver.Line(s, "escape"));
        // Closing the prompt leaves the banner object in the scene.
        Assert.NotNull(Find("bannerSDK"));
        s.Run("key escape");
        s.Run("tap escapeOk");
        Assert.True(s.Ended);
        Assert.Contains("Quit", s.Output);
    }

    [Fact]
    public void SocialLinksMoreGamesAndNewsOpenAndEscapeHidesTheArticle()
    {
        Session s = PlayerDriver.Menu();
        // Collects the SDK lines printed during these four taps.
        string log = PlayerDriver.Native(() =>
        {
            s.Run("tap btTwitter");
            s.Run("tap btFacebook");
            s.Run("tap btMoreGames");
            s.Run("tap btNews");
        });
        // The two social buttons log networks 2 and 1.
        Assert.Contains("open external network 2", log);
        Assert.Contains("open external network 1", log);
        Assert.Contains("open more games", log);
        Assert.True(Natives.serverArticleIsShown(0));
        s.Run("key escape");
        Assert.False(Natives.serverArticleIsShown(0));
    }

    [Fact]
    public void SocialPanelSlidesOutAndBack()
    {
        Session s = PlayerDriver.Menu();
        Transform soc = Find("containerSoc").transform;
        Vector3 start = soc.position;
        s.Run("tap btSocSetiOpen");
        s.Run("wait 1");
        Assert.Equal(soc.GetComponent<AMoveMng>().end_pos_, soc.position);
        Assert.NotNull(PlayerDriver.Line(s, "btTwitter"));
        s.Run("tap btSocSetiClose");
        s.Run("wait 1");
        Assert.Equal(start, soc.position);
    }

    [Fact]
    public void GlobalRecordsSubmitTheTotalAndShowTheRowsThatCame()
    {
        // The save holds record sums 1200 and 34 for levels 1 and 2, so the submitted total is
        // 1234.
        Session s = PlayerDriver.Menu(PlayerDriver.Saved("en", 1200, 34));
        Assert.True(ProfileManager.profileNameExists("DiabloGeek"));
        string log = PlayerDriver.Native(() => { s.Run("tap showTableRecords"); s.Run("wait 0.2"); });
        Assert.Contains("scores scores submitted: 1234", log);
        Assert.Contains("1.  DiabloGeek", PlayerDriver.Line(s, "textRecord"));
        Assert.Contains("1234", PlayerDriver.Line(s, "numRecord"));
        Assert.NotNull(PlayerDriver.Line(s, "btClose"));
        s.Run("tap btClose");
        Assert.Null(PlayerDriver.Line(s, "textRecord"));
        Assert.Null(PlayerDriver.Line(s, "btClose"));
    }

    [Fact]
    public void BannerSizeFollowsScreenHeight()
    {
        // An 800x480 screen gets the standard BANNER size.
        Session s = PlayerDriver.Menu(null, "--screen", "800x480");
        Assert.Contains("admob: banner BANNER at BOTTOM_CENTER", s.Output);
    }

    [Fact]
    public void ServerAdAndArticlesStartOnceTheSdkIsUpAndTheAdStopsWhileBannerIsOff()
    {
        Session s = null;
        // s is assigned inside the lambda, so the session started under capture is kept for the
        // later steps.
        string log = PlayerDriver.Native(() => s = PlayerDriver.Menu());
        Assert.True(Core.initialized());
        Assert.Contains("server ad play", log);
        Assert.Contains("articles button 0", log);
        // The exit prompt stops the server ad, and closing it plays the ad again.
        log = PlayerDriver.Native(() => s.Run("key escape"));
        Assert.Contains("server ad stop", log);
        log = PlayerDriver.Native(() => s.Run("tap escapeClose"));
        Assert.Contains("server ad play", log);
    }

    [Fact]
    public void MenuIsLaidOutAgainWhenTheScreenWidthChanges()
    {
        Session s = PlayerDriver.Menu();
        Transform main = Find("mainContainer").transform;
        // After a width change to 1920 at height 800, the main container's scale becomes 1.5, and
        // the loading panel is scaled to match.
        Host.SetScreen(1920, 800);
        s.Run("wait 2.5");
        Assert.Equal(1.5f, main.localScale.x, 3);
        Assert.Equal(main.localScale, LoadingPanel.instance.transform.localScale);
    }
}
