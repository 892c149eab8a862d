/*
 * Exercises the SDK's profile, score-table, string, localization, cloud-save, buffer and
 * social-button classes against the native library in one shared process. The constructor
 * initializes the core and remembers which profile was active, and Dispose reactivates it after
 * each test. Server answers reach registered callbacks only during Core.update, so each test
 * registers its callbacks, makes requests, pumps a frame and unregisters before asserting.
 * NativeOut captures what native code writes to standard output so console messages can be
 * asserted.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using TalriNix.SDK;
using TalriNix.SDK.Components;
using TalriNix.SDK.Utils;
using UnityEngine;
using Xunit;

// The SDK's own classes on the native stand-in. The library keeps its state for the whole run, so
// each test makes its own profiles and tables and gives back the profile that was active;
// Core.initialize runs once (later calls return).
public class SdkTests : IDisposable
{
    /// <summary>
    /// Name of the profile that was active before the test, or null when the native index was
    /// negative.
    /// </summary>
    readonly string active;

    public SdkTests()
    {
        PlayerDriver.Unhook();
        Core.initialize(800, 480, "ru,de,fr,it,pl,pt,sp,en", false, 40, 1, 232);
        // A negative index means no profile is active, so no name is read.
        int i = Natives.profileGetActiveProfileIndex(0);
        active = i < 0 ? null : new IntPtrExR(Natives.profileGetNameByIndex(i)).readString();
    }

    public void Dispose() { ProfileManager.activateProfile(ProfileManager.getProfileIndexByName(active ?? "")); }

    /// <summary>
    /// Each call gives a fresh 32-hex-digit name, so profiles and tables from other tests in the
    /// same run never collide.
    /// </summary>
    static string Unique() { return Guid.NewGuid().ToString("N"); }

    [Fact]
    public void ProfilesScoresAndTable()
    {
        string table = Unique();
        string[] names = new string[5];
        int[] submit = null;
        int[] pos = null;
        string[] rowNames = null;
        long[] records = null;
        // The lambdas only record their arguments, so the asserts below can check what each
        // callback received.
        ProfileManager.SubmitScoresResultDelegate onSubmit = (e, g, m, w) => submit = new[] { e, g, m, w };
        ProfileManager.GetScoresResultDelegate onGet = (e, p, n, r) => { pos = p; rowNames = n; records = r; };
        ProfileManager.registerSubmitScoresCallback(onSubmit);
        ProfileManager.registerGetScoresCallback(onGet);
        for (int i = 0; i < 5; i++)
        {
            names[i] = Unique();
            Assert.False(ProfileManager.profileNameExists(names[i]));
            ProfileManager.createProfile(names[i]);
            // Each new profile is the active one when its score is set, giving scores 100, 200,
            // 300, 400 and 500 in a table no other test uses.
            ProfileManager.setScore(table, 100 * (i + 1));
            ProfileManager.submitServerScores(table);
        }
        Assert.True(ProfileManager.profileNameExists(names[0]));
        // Creating a profile under a name that already exists returns -1.
        Assert.Equal(-1, ProfileManager.createProfile(names[0]));
        // the game's request: top 5, 3 above the profile (200, 4th), the profile, 1 below
        Assert.True(ProfileManager.activateProfile(ProfileManager.getProfileIndexByName(names[1])));
        ProfileManager.submitServerScores(table);
        ProfileManager.getServerScores(table, 0, 5, 3, 1);
        // Results are queued and delivered only by the next Core.update.
        Assert.Null(pos);
        Core.update();
        ProfileManager.unRegisterSubmitScoresCallback(onSubmit);
        ProfileManager.unRegisterGetScoresCallback(onGet);
        Assert.Equal(new[] { 0, 4, 4, 4 }, submit);
        // The first five positions are the top 5. The second five are ranks 1-3 above, the profile
        // itself at rank 4 (500, 400, 300, 200, 100 puts 200 fourth) and rank 5 below.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 1, 2, 3, 4, 5 }, pos);
        // Index 0 is the best row (500, fifth profile), and index 8 is the fourth row of the
        // second block, the active profile.
        Assert.Equal(new[] { names[4], names[1] }, new[] { rowNames[0], rowNames[8] });
        // Index 9 is the single row below the profile, the lowest score of 100.
        Assert.Equal(new long[] { 500, 200, 100 }, new[] { records[0], records[8], records[9] });
    }

    [Fact]
    public void NoActiveProfileAnswersError1007()
    {
        ProfileManager.createProfile(Unique());
        Natives.profileDeleteActiveProfile();
        int submitError = 0, getError = 0;
        // Starts non-null so the null assert proves the callback itself passed a null position
        // array.
        int[] pos = new int[0];
        ProfileManager.SubmitScoresResultDelegate onSubmit = (e, g, m, w) => submitError = e;
        ProfileManager.GetScoresResultDelegate onGet = (e, p, n, r) => { getError = e; pos = p; };
        ProfileManager.registerSubmitScoresCallback(onSubmit);
        ProfileManager.registerGetScoresCallback(onGet);
        ProfileManager.submitServerScores("scores");
        ProfileManager.getServerScores("scores", 0, 5, 3, 1);
        Core.update();
        ProfileManager.unRegisterSubmitScoresCallback(onSubmit);
        ProfileManager.unRegisterGetScoresCallback(onGet);
        // Both requests fail with error 1007 because the active profile was deleted.
        Assert.Equal(new[] { 1007, 1007 }, new[] { submitError, getError });
        Assert.Null(pos);
    }

    [Fact]
    public void PropertyAndKeyStrings()
    {
        Assert.Equal("http://localhost/rate", Strings.getProperty("RATMEURL"));
        Assert.Equal("Global records", Strings.getKeyString(Strings.KeyString.GLOBAL_RECORDS_TITLE));
    }

    [Fact]
    public void LocalizationByShortNameNextPrev()
    {
        Strings.activateLocalization("en");
        // The initialize list has eight codes, and "en" is the last one, at index 7.
        Assert.Equal(7, Strings.getActiveLocalizationIndex());
        // Moving past the last localization wraps to index 0.
        Assert.Equal(0, Strings.activateNextLocalization());
        Assert.Equal("ru", Strings.getActiveLocalizationShort());
        // Moving back from index 0 wraps to the last index.
        Assert.Equal(7, Strings.activatePrevLocalization());
    }

    [Fact]
    public void CloudSaveRoundTrip()
    {
        string name = Unique();
        byte[] data = Guid.NewGuid().ToByteArray(), fromServer = null, loaded = null;
        ProfileManager.createProfile(name);
        ProfileManager.registerSaveCallback(() => data);
        ProfileManager.registerLoadCallback(b => loaded = b);
        ProfileManager.registerSynchCompareCallback(b => { fromServer = b; return false; });
        ProfileManager.synchToServer();
        Core.update(); // no server copy: uploads
        ProfileManager.synchToServer();
        Core.update(); // a server copy: downloads, compared a frame later
        // The downloaded copy is not compared in the frame that fetched it.
        Assert.Null(fromServer);
        Core.update();
        Assert.Equal(data, fromServer);
        ProfileManager.activateProfile(ProfileManager.getProfileIndexByName(name));
        // Activating the profile hands the stored bytes to the load callback.
        Assert.Equal(data, loaded);
        // A string is written as its length, its bytes and a zero.
        IntPtrExW w = new IntPtrExW();
        w.allocate(16);
        w.writeString("abc");
        IntPtrExR r = new IntPtrExR(w.ptr());
        // readInt8Array reads the length prefix and that many bytes, which leaves the terminating
        // zero for readInt8.
        Assert.Equal(new byte[] { 97, 98, 99 }, r.readInt8Array());
        Assert.Equal(0, r.readInt8());
        w.release();
    }

    [DllImport("libc")] static extern int dup(int fd);
    [DllImport("libc")] static extern int dup2(int fd, int to);
    [DllImport("libc")] static extern int close(int fd);

    // What the native library prints while act runs.
    static string NativeOut(Action act)
    {
        string path = Path.GetTempFileName();
        // Keeps a duplicate of descriptor 1 so standard output can be restored afterwards.
        int saved = dup(1);
        using (FileStream f = File.OpenWrite(path))
        {
            // Native writes go straight to descriptor 1, bypassing Console, so the descriptor
            // itself is pointed at the file.
            dup2((int)f.SafeFileHandle.DangerousGetHandle(), 1);
            // Restoring in finally keeps standard output intact even if act throws, and closing
            // the duplicate avoids leaking it.
            try { act(); } finally { dup2(saved, 1); close(saved); }
        }
        // The file is read only after the using block has closed the stream.
        string text = File.ReadAllText(path);
        File.Delete(path);
        return text;
    }

    [Fact]
    public void SocialLinkOpensOnTapOnlyWhileTouchUnlocked()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        Camera camera = cam.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 400;
        cam.transform.position = new Vector3(0, 0, -10);
        GameObject bt = new GameObject("btFacebook");
        bt.AddComponent<MeshRenderer>();
        bt.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
        SocialNetBtnCmp cmp = bt.AddComponent<SocialNetBtnCmp>();
        cmp.networkId = ProfileManager.EXTERNAL_NETWORK_FACEBOOK;
        cmp.normal = new Texture2D(1, 1);
        cmp.pressed = new Texture2D(1, 1);
        Action tap = () =>
        {
            // Places the pointer on the button's screen position. A press frame followed by a
            // release frame makes the tap.
            Host.MousePosition = camera.WorldToScreenPoint(bt.transform.position);
            Host.MouseHeld = true;
            Host.Frame();
            Host.MouseHeld = false;
            Host.Frame();
        };
        ServerArticles.init();
        Natives.serverArticleShow(0);
        // Showing an article locks touch and activates the GUI, so the tap must not reach the
        // button.
        Assert.True(Core.touch_locked() && Natives.isGUIActive());
        Assert.DoesNotContain("open external network", NativeOut(tap));
        Natives.serverArticleHide(0);
        Assert.False(Core.touch_locked() || Natives.isGUIActive());
        // After hiding, the same tap opens network 1 and logs its address.
        Assert.Contains("open external network 1 http://localhost/facebook", NativeOut(tap));
        UnityEngine.Object.DestroyImmediate(cam);
        UnityEngine.Object.DestroyImmediate(bt);
    }
}
