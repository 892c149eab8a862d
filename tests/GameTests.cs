// Game jobs through the player's scenes: taps on the grid, the panels, help, sound, records, autoplay.
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : System.IDisposable
{
    /// <summary>
    /// Clears the SDK score callbacks after each test, so one registered by this test's scenes is
    /// never called from the next session.
    /// </summary>
    public void Dispose() { PlayerDriver.Unhook(); }

    /// <summary>
    /// Looked up on every access rather than cached, so it always follows whatever main camera the
    /// current scene has.
    /// </summary>
    static Game G { get { return Camera.main.GetComponent<Game>(); } }
    /// <summary>
    /// The Hero component on the object Game holds as hero, with the same per-access lookup.
    /// </summary>
    static Hero H { get { return G.hero.GetComponent<Hero>(); } }

    /// <summary>A session in the game at level n, the levels before it finished.</summary>
    static Session Level(int n, params string[] args)
    {
        // Select(n - 1) marks levels 1..n-1 as finished. btEmpty sits on the first unfinished
        // level's button, so tapping it starts level n; for example, Level(15) finishes 14 levels
        // and opens 15.
        Session s = Play.Select(n - 1, args);
        s.Run("tap btEmpty");
        // Lets the game scene load before the test touches Game or Hero.
        s.Run("wait 2");
        return s;
    }

    /// <summary>Taps the enemy at (r, c), then steps until the hero stands still.</summary>
    static void Hit(Session s, int r, int c)
    {
        // Clicks the screen point under the enemy's world position, which is the path a player's
        // tap takes.
        Play.Click(s, G.getEnemy(r, c).transform.position);
        // Polls in 0.1 s steps for at most 60 steps (6 s) until Hero.state is 0. When a jump is
        // refused, the state is already 0 and the loop exits at once.
        for (int i = 0; i < 60 && H.state != 0; i++) s.Run("wait 0.1");
    }

    /// <summary>Steps until the named panel is on screen (closing help that opens by itself).</summary>
    static bool Until(Session s, string panel, int seconds = 60)
    {
        // seconds * 2 checks, 0.5 s apart, so the default gives the panel about 60 s of game time.
        for (int i = 0; i < seconds * 2; i++)
        {
            // A panel counts as shown when it sits at y 0; the hidden positions these tests use
            // are -850, -800 and 2000.
            if (Play.T(panel).position.y == 0) return true;
            // Help shows at y 55 and opens by itself on some levels, so escape closes it and the
            // level can go on.
            if (Play.T("containerHelp").position.y == 55) s.Run("key escape");
            s.Run("wait 0.5");
        }
        return false;
    }

    [Fact]
    public void JumpsGoOnlyAlongTheRowOrColumnOverFloorOrType3EnemiesAndLateHitsAreNoCombo()
    {
        // Level 15: the hero at (2,3); (2,0) lies behind the diablo at (2,2), (1,2) is off the lines.
        Session s = Level(15);
        // (2,0) is on the hero's row but behind the diablo at (2,2), so this jump must be refused.
        Hit(s, 2, 0);
        // (1,2) shares neither row 2 nor column 3 with the hero.
        Hit(s, 1, 2);
        // After both taps the hero has not moved and nothing is dead.
        Assert.Equal((2, 3, 0), (H.row, H.col, G.enemiesDead));
        // Level 18: the hero at (4,0) jumps to (4,6) over the type-3 enemy at (4,3).
        s = Level(18);
        Hit(s, 4, 6);
        Assert.Equal((4, 6, 1), (H.row, H.col, G.enemiesDead));
        // The type-3 cell that was jumped over now holds 5 in lvlData.
        Assert.Equal(5, G.lvlData[4, 3]);
        // A hit more than two seconds after the last one is no combo.
        s.Run("wait 2.5");
        Hit(s, 4, 3);
        // 5000 for the first kill plus 7000 with no multiplier; as a combo x 2 it would have been
        // 14000.
        Assert.Equal(5000 + 7000, H.GetComponent<score>().Score);
    }

    [Fact]
    public void KillsScoreTimesTheComboInTwoSecondsAndTheDiabloRevivesWhenLeft()
    {
        Session s = Level(15);
        Enemy diablo = G.getEnemy(2, 2);
        // The first hit only takes a diablo life: lives drops to 1 and the score stays 0.
        Hit(s, 2, 2);
        Assert.Equal((1, 0), (diablo.lives, H.GetComponent<score>().Score));
        s.Run("wait 0.3");
        Hit(s, 2, 0);
        // 5000 for the enemy at (2,0), the first kill, so there is no multiplier.
        Assert.Equal(5000, H.GetComponent<score>().Score);
        // The diablo left standing shows as 4 in lvlData.
        Assert.Equal(4, G.lvlData[2, 2]);
        // Waits up to 2 s for the diablo to come back to state 0 before hitting it again.
        for (int i = 0; i < 20 && diablo.state != 0; i++) s.Run("wait 0.1");
        Hit(s, 2, 2);
        // 10000 for the diablo times combo 2: 5000 + 20000 = 25000, the total the score label
        // shows below.
        Assert.Equal(5000 + 10000 * 2, H.GetComponent<score>().Score);
        Assert.Equal("combo x 2", GameObject.Find("combo(Clone)").transform.GetChild(0).GetComponent<TextMesh>().text);
        s.Run("wait 0.5");
        // Both bar scales are checked to four decimals against 2/7 after these two kills.
        Assert.Equal(2f / 7, Play.T("shkala").localScale.y, 4);
        Assert.Equal(2f / 7, Play.T("kolbaa").localScale.y, 4);
        Assert.Contains("text=\"25000\"", PlayerDriver.Line(s, "num_GameScore"));
    }

    [Fact]
    public void WinShowsThePanelSavesTheLevelAndBestAndTheEndScoresThenNext()
    {
        Session s = Level(2, "--autoplay");
        Assert.True(Until(s, "winPanel"));
        s.Run("wait 0.5");
        // With no earlier best, the end score and the best score are both 30000.
        Assert.Contains("text=\"30000\"", PlayerDriver.Line(s, "num_GoScore"));
        Assert.Contains("text=\"30000\"", PlayerDriver.Line(s, "num_GoMaxScore"));
        // Zeroing the statics before BinaryLoad proves the values come back from the save file and
        // not from memory.
        MainMenu.scores[1] = Records.SumScore[1] = 0;
        SaveLoad.BinaryLoad();
        // Index 1 is level 2: finished flag 1 and record sum 30000.
        Assert.Equal((1, 30000), (MainMenu.scores[1], Records.SumScore[1]));
        s.Run("tap btNext");
        s.Run("wait 2");
        // Two "scene game" lines: the first load and the one Next made, which moved levelIndex
        // from 2 to 3.
        Assert.Equal(2, Play.Count(s, "scene game"));
        Assert.Equal(3, Game.levelIndex);
    }

    [Fact]
    public void GameOverShowsItsPanelAndRestartPlaysTheLevelAgain()
    {
        // Level 3: after (0,3), (2,3) and (2,1) the enemy at (0,0) is out of reach.
        Session s = Level(3);
        Hit(s, 0, 3);
        Hit(s, 2, 3);
        Hit(s, 2, 1);
        Assert.True(Until(s, "gameOverPanel", 5));
        // Game over leaves level 3 unfinished, and Restart below keeps levelIndex at 3.
        Assert.Equal(0, MainMenu.scores[2]);
        s.Run("tap btRestart");
        s.Run("wait 2");
        Assert.Equal(2, Play.Count(s, "scene game"));
        Assert.Equal(3, Game.levelIndex);
    }

    [Fact]
    public void PauseByEscapeAndButtonContinuesRestartsAndGoesToTheMenu()
    {
        Session s = Level(2);
        // Level 2 opens no help by itself, so help stays hidden at -800.
        Assert.Equal(-800, Play.T("containerHelp").position.y);
        // Escape toggles the pause panel between 0 and -850; btPause opens it and btContinueP
        // closes it.
        foreach (var (cmd, y) in new[] { ("key escape", 0f), ("key escape", -850f), ("tap btPause", 0f), ("tap btContinueP", -850f) })
        {
            s.Run(cmd);
            Assert.Equal(y, Play.T("pausePanel").position.y);
        }
        // Play still works after unpausing.
        Hit(s, 0, 0);
        Assert.Equal(1, G.enemiesDead);
        s.Run("tap btPause");
        s.Run("tap btRestartP");
        s.Run("wait 2");
        // Restart reloads the scene, so enemiesDead is back to 0.
        Assert.Equal((2, 0), (Play.Count(s, "scene game"), G.enemiesDead));
        s.Run("tap btPause");
        s.Run("tap btMenuP");
        s.Run("wait 2");
        Assert.Equal("select level", Application.loadedLevelName);
    }

    [Fact]
    public void HelpOpensByItselfTurnsPagesAndClosesByItsBackgroundAndEscape()
    {
        Session s = Level(7);
        // Level 7 opens help by itself, on its second page.
        Assert.Equal(55, Play.T("containerHelp").position.y);
        Assert.NotNull(PlayerDriver.Line(s, "secondHelp"));
        // Next shows texture FonKart0 with firstHelp; Back shows FonKart1 with secondHelp.
        foreach (var (bt, page, label) in new[] { ("btNextFrameHelp", 0, "firstHelp"), ("btBackFrameHelp", 1, "secondHelp") })
        {
            s.Run("tap " + bt);
            Assert.Contains("tex=FonKart" + page, PlayerDriver.Line(s, "panelHelpMenu"));
            Assert.NotNull(PlayerDriver.Line(s, label));
        }
        s.Run("tap helpBg");
        Assert.Equal(-800, Play.T("containerHelp").position.y);
        s.Run("tap btHelp");
        Assert.Equal(55, Play.T("containerHelp").position.y);
        // Escape closes help without opening the pause panel, which stays at -850.
        s.Run("key escape");
        Assert.Equal(-800, Play.T("containerHelp").position.y);
        Assert.Equal(-850, Play.T("pausePanel").position.y);
    }

    [Fact]
    public void SoundButtonTurnsTheMusicOffAndOnAndSavesIt()
    {
        Session s = Level(2);
        s.Run("tap soundGame");
        Assert.False(AudioManager.instance.musicSource.isPlaying);
        Assert.Contains("tex=SoundFon1", PlayerDriver.Line(s, "soundGame"));
        // Setting soundEnabled to true before the reload shows that the false comes from the save
        // file.
        MainMenu.soundEnabled = true;
        SaveLoad.BinaryLoad();
        Assert.False(MainMenu.soundEnabled);
        s.Run("tap soundGame");
        Assert.True(AudioManager.instance.musicSource.isPlaying);
        SaveLoad.BinaryLoad();
        Assert.True(MainMenu.soundEnabled);
    }

    [Fact]
    public void WinScreenSyncSubmitsTheTotalShowsTheRanksThenTheTable()
    {
        Session s = Level(2, "--autoplay");
        Assert.True(Until(s, "winPanel"));
        SyncRecord sr = Camera.main.GetComponent<SyncRecord>();
        // Sync hides the win panel at once; the records panel shows, without the loader, once the
        // answer arrives.
        s.Run("tap btSinc");
        Assert.False(sr.winGamePanel.activeSelf);
        s.Run("wait 0.2");
        Assert.True(sr.recordsPanel.activeSelf && !sr.loader.activeSelf);
        Assert.True(int.Parse(sr.all.text) >= 1 && int.Parse(sr.week.text) >= 1);
        Assert.NotNull(PlayerDriver.Line(s, "recTextTitle"));
        s.Run("tap showTableRecords");
        s.Run("wait 0.2");
        // Rows in the screen line are joined by an escaped \n.
        Assert.Contains(".  DiabloGeek\\n", PlayerDriver.Line(s, "textRecord"));
        Assert.Contains("30000\\n", PlayerDriver.Line(s, "numRecord"));
        s.Run("tap btClose");
        Assert.True(!sr.recordsPanel.activeSelf && sr.winGamePanel.activeSelf);
        // Closed after a failed request (no profile), sync still gets its answer.
        s.Run("tap btSinc");
        s.Run("wait 0.2");
        // With the profile deleted after the sync, asking for the table fails with errorCode 1007.
        TalriNix.SDK.Natives.profileDeleteActiveProfile();
        s.Run("tap showTableRecords");
        s.Run("wait 0.2");
        Assert.Equal(1007, sr.errorCode);
        s.Run("tap btClose");
        // Recreating the profile lets the next sync succeed.
        TalriNix.SDK.ProfileManager.createProfile("DiabloGeek");
        s.Run("tap btSinc");
        s.Run("wait 0.2");
        Assert.True(sr.recordsPanel.activeSelf && !sr.loader.activeSelf);
        // Escape from the table brings the win panel back, as close does.
        s.Run("tap showTableRecords");
        s.Run("wait 0.2");
        s.Run("key escape");
        Assert.True(!sr.recordsPanel.activeSelf && sr.winGamePanel.activeSelf);
    }

    [Fact]
    public void AutoplayWinsEveryLevelOnItsGridWithTheMaxScore()
    {
        // Starting from no finished levels, btEmpty opens level 1, and each win's Next carries on
        // up to 20.
        Session s = Play.Select(0, "--autoplay");
        s.Run("tap btEmpty");
        for (int n = 1; n <= 20; n++)
        {
            s.Run("wait 0.2");
            // Each nonzero cell of the level's grid gets one cell object, and each value above 2
            // gets an Enemy.
            int[,] grid = new Levels().getLevelData(n);
            Assert.Equal(grid.Cast<int>().Count(v => v != 0), Host.Objects().Count(o => o.name == "cell(Clone)"));
            Assert.Equal(grid.Cast<int>().Count(v => v > 2), Host.Objects().Count(o => o.GetComponent<Enemy>() != null));
            s.Run("wait 1.5");
            // Help opens by itself only on levels 1, 7 and 14.
            Assert.Equal(n == 1 || n == 7 || n == 14 ? 55 : -800, Play.T("containerHelp").position.y);
            Assert.True(Until(s, "winPanel"), "level " + n);
            // Level 15's stored route scores 10000 below its max score.
            Assert.Equal(Levels.maxScore[n - 1] - (n == 15 ? 10000 : 0), Records.SumScore[n - 1]);
            s.Run("tap btNext");
            // After level 10, Next returns to level select on page two (x -1300) with the after-10
            // panel; closing it and tapping btEmpty resumes at level 11.
            if (n == 10)
            {
                s.Run("wait 4");
                Assert.Equal((-1300f, 0f), (Play.T("container").position.x, Play.T("after10LevelPanel").position.y));
                s.Run("tap btClose");
                s.Run("tap btEmpty");
            }
        }
        s.Run("wait 4");
        // After level 20: page three (x -2700) with the after-20 panel shown, and every level
        // marked finished.
        Assert.Equal((-2700f, 0f), (Play.T("container").position.x, Play.T("after20LevelPanel").position.y));
        Assert.All(MainMenu.scores, v => Assert.Equal(1, v));
    }

    [Fact]
    public void BannerShowsEightSecondsHidesThenRefreshesAt16AndHidesInPause()
    {
        Session s = Play.Select(1);
        s.Run("tap btEmpty");
        // Only lines printed from here on are counted.
        int from = s.Output.Count;
        s.Run("wait 7.5");
        // By 7.5 s the banner has been shown once and not yet hidden; by 8.5 s it is hidden.
        Assert.Equal((1, 0), (Play.Count(s, "admob: banner shown", from), Play.Count(s, "admob: banner hidden", from)));
        s.Run("wait 1");
        Assert.Equal(1, Play.Count(s, "admob: banner hidden", from));
        s.Run("wait 8");
        // By 16.5 s one refresh has run and the banner has been shown a second time.
        Assert.Equal((1, 2), (Play.Count(s, "admob: refresh", from), Play.Count(s, "admob: banner shown", from)));
        // Escape pauses the game, and within 0.1 s the banner is hidden again.
        s.Run("key escape");
        s.Run("wait 0.1");
        Assert.Equal(2, Play.Count(s, "admob: banner hidden", from));
    }
}
