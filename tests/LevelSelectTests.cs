// Level select jobs through the player's scenes; Play is shared with GameTests.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Resets the game's static state and drives sessions by tap, click and touch commands; GameTests
/// builds its sessions on these.
/// </summary>
static class Play
{
    /// <summary>A session at the menu with levels 1..done finished (the game's statics reset first).</summary>
    public static Session Menu(int done, params string[] args)
    {
        // Marks levels 1..done finished with 1 and clears every record sum; for example, done 3
        // finishes levels 1 to 3.
        for (int i = 0; i < 20; i++) { MainMenu.scores[i] = i < done ? 1 : 0; Records.SumScore[i] = 0; }
        // These statics outlive scenes within the test process, so each session starts from the
        // same values.
        Game.levelIndex = 1;
        SelectLevel.isAnimNext = SelectLevel.isAnimNext2 = false;
        MainMenu.soundEnabled = true;
        MainMenu.lang = "en";
        MainMenu.menu_state = 0;
        // Resets the private static counter in FindBugs by reflection, so a count from an earlier
        // test does not carry over.
        typeof(FindBugs).GetField("counter", Hidden).SetValue(null, 0);
        return PlayerDriver.Menu(null, args);
    }

    const System.Reflection.BindingFlags Hidden = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;

    /// <summary>The same, then level select.</summary>
    public static Session Select(int done, params string[] args)
    {
        Session s = Menu(done, args);
        s.Run("tap btPlay");
        s.Run("wait 2");
        return s;
    }

    public static Transform T(string name) { return GameObject.Find(name).transform; }

    /// <summary>Lines printed since line `from` that contain the text.</summary>
    public static int Count(Session s, string text, int from = 0) { return s.Output.Skip(from).Count(l => l.Contains(text)); }

    public static void Click(Session s, Vector3 world)
    {
        // World to screen through the main camera, truncated to whole pixels.
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        s.Run("click " + (int)p.x + " " + (int)p.y);
    }

    /// <summary>Clicks the centre of the GUI button drawn with that text.</summary>
    public static void Gui(Session s, string text)
    {
        Rect r = Host.GuiButtons.First(b => b.Key == text).Value;
        // GUI rects measure y from the top, while clicks measure it from the bottom. With a screen
        // height of 800 and a rect at y 10 with height 40, the click lands at 800 - 10 - 20 = 770.
        s.Run("click " + (int)(r.x + r.width / 2) + " " + (int)(Screen.height - r.y - r.height / 2));
    }
}

public class LevelSelectTests
{
    [Fact]
    public void FinishedLevelsOpenTheFirstOtherIsPlayableTheRestLockedAndBothStart()
    {
        Session s = Play.Select(3);
        for (int i = 1; i <= 20; i++)
        {
            Transform bt = Play.T("btLevel" + i);
            // With 3 levels done, buttons 1..3 are enabled and show their child. Locks show only
            // from level 5, because level 4 is the open one.
            Assert.Equal(i <= 3, bt.collider.enabled && bt.GetChild(0).renderer.enabled);
            Assert.Equal(i > 4, Play.T("btLevelLock" + i).renderer.enabled);
        }
        // btEmpty sits on button 4, the first unfinished level.
        Assert.Equal(Play.T("btLevel4").position, Play.T("btEmpty").position);
        Assert.True(Play.T("btEmpty").collider.enabled);

        s.Run("tap btEmpty");
        s.Run("wait 2");
        Assert.Equal("game", Application.loadedLevelName);
        Assert.Equal(4, Game.levelIndex);
        // Escape opens pause, from where btMenuP returns to level select.
        s.Run("key escape");
        s.Run("tap btMenuP");
        s.Run("wait 2");
        s.Run("tap btLevel2");
        s.Run("wait 2");
        Assert.Equal("game", Application.loadedLevelName);
        Assert.Equal(2, Game.levelIndex);
    }

    [Fact]
    public void PagesTurnByButtonsAndBySwipes()
    {
        Session s = Play.Select(0);
        Transform c = Play.T("container");
        // Pages sit at x 0, -1300 and -2700. A touch moving +20 in x goes back a page and -20 goes
        // forward, like btBack and btNext.
        foreach (var (cmd, x) in new[] { ("tap btNext", -1300f), ("tap btNext", -2700f), ("touch 1 20 0 0.2", -1300f),
            ("touch 1 -20 0 0.2", -2700f), ("tap btBack", -1300f), ("tap btBack", 0f) })
        {
            s.Run(cmd);
            s.Run("wait 3");
            Assert.Equal(x, c.position.x);
        }
    }

    [Fact]
    public void RatingPanelsOpenTheRatingLinkAndClose()
    {
        // Game sets isAnimNext when Next is tapped after level 10.
        Session s = Play.Menu(10);
        // Sets the flag Game leaves after level 10, so level select opens on page two with the
        // after-10 panel.
        SelectLevel.isAnimNext = true;
        Game.levelIndex = 11;
        s.Run("tap btPlay");
        s.Run("wait 4");
        Assert.Equal(-1300, Play.T("container").position.x);
        Assert.Equal(0, Play.T("after10LevelPanel").position.y);
        Assert.Contains("text=\"Like the game? Rate it!\"", PlayerDriver.Line(s, "Rate"));
        s.Run("tap btOk");
        Assert.Contains("OpenURL http://localhost/rate", s.Output);
        // OK opens the rating link and moves the panel off to y 2000.
        Assert.Equal(2000, Play.T("after10LevelPanel").position.y);

        // The lock on page 3 opens the after-20 panel; its close opens no link.
        s.Run("tap btNext");
        s.Run("wait 3");
        s.Run("tap zamok");
        Assert.Equal(0, Play.T("after20LevelPanel").position.y);
        Assert.NotNull(PlayerDriver.Line(s, "End"));
        s.Run("tap btClose2");
        Assert.Equal(2000, Play.T("after20LevelPanel").position.y);
        Assert.Null(PlayerDriver.Line(s, "End"));
        // Only the OK tap opened a URL.
        Assert.Equal(1, Play.Count(s, "OpenURL"));
    }

    [Fact]
    public void BtMenuAndEscapeGoBackToTheMenu()
    {
        Session s = Play.Select(0);
        s.Run("tap btMenu");
        s.Run("wait 2");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        s.Run("tap btPlay");
        s.Run("wait 2");
        s.Run("key escape");
        s.Run("wait 2");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void FourTouchesBringTheDebugButtonWhoseOpenAndCloseSetEveryLevel()
    {
        Session s = Play.Select(0);
        // The single GUI button starts entirely above the top of the screen.
        Assert.True(Host.GuiButtons.Single().Value.y + Host.GuiButtons.Single().Value.height <= 0);
        // Four touches held for 6 s bring the button in; tapping OFF then shows Open!.
        s.Run("touch 4 0 0 6");
        Play.Gui(s, "OFF");
        s.Run("wait 0.1");
        Play.Gui(s, "Open!");
        s.Run("wait 0.5");
        // Open! reloads level select with every level finished, on page two.
        Assert.Equal(2, Play.Count(s, "scene select level"));
        Assert.All(MainMenu.scores, v => Assert.Equal(1, v));
        Assert.True(Play.T("btLevel20").collider.enabled);
        Assert.Equal(-1300, Play.T("container").position.x);
        Play.Gui(s, "Close!");
        s.Run("wait 0.5");
        Assert.All(MainMenu.scores, v => Assert.Equal(0, v));
        // Close! clears every level, so btEmpty is back on level 1 and the container on page one.
        Assert.Equal(Play.T("btLevel1").position, Play.T("btEmpty").position);
        Assert.Equal(0, Play.T("container").position.x);
    }

    [Fact]
    public void BannerHidesForEightSecondsThenShowsAndRefreshesAt17()
    {
        Session s = Play.Menu(0);
        s.Run("tap btPlay");
        int from = s.Output.Count;
        s.Run("wait 7.5");
        // In level select the banner stays hidden for the first 7.5 s and is shown by 8.5 s.
        Assert.Equal(0, Play.Count(s, "admob: banner shown", from));
        s.Run("wait 1");
        Assert.Equal(1, Play.Count(s, "admob: banner shown", from));
        s.Run("wait 9");
        // By 17.5 s one refresh has run and the banner has been hidden twice.
        Assert.Equal(1, Play.Count(s, "admob: refresh", from));
        Assert.Equal(2, Play.Count(s, "admob: banner hidden", from));
    }
}
