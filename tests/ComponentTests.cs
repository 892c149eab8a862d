// The rules later jobs rest on (atlas animation, XML paths, BinarySaver) and the widget components
// that no scene of the game places, attached to objects as a scene would and stepped frame by frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TalriNix.SDK;
using TalriNix.SDK.Components;
using UnityEngine;
using Xunit;

public class ComponentTests
{
    /// <summary>
    /// Collects every line the host logs; the ad plugin test reads its calls from here.
    /// </summary>
    readonly List<string> log = new List<string>();

    // A fresh engine, a 1280x800 screen and the Main Camera: one world unit a pixel, (0,0) mid-screen.
    public ComponentTests()
    {
        // xUnit makes a new instance for each test, so this reset runs before every test and
        // clears objects and statics left behind by the previous one.
        Host.Reset();
        Host.Log = log.Add;
        Host.SetScreen(1280, 800);
        SceneKit.MainCamera();
    }

    /// <summary>
    /// Each Host.Frame steps the engine by one frame of 1/30 s, so 30 frames are one second of game
    /// time.
    /// </summary>
    static void Frames(int n) { for (int i = 0; i < n; i++) Host.Frame(); }

    /// <summary>
    /// Mouse events fire only when the button state changes between frames, so a press is a
    /// Mouse(true) that follows a Mouse(false). The default (640, 400) is mid-screen on the
    /// 1280x800 screen, which is world (0, 0).
    /// </summary>
    static void Mouse(bool held, float x = 640, float y = 400)
    {
        Host.MouseHeld = held;
        Host.MousePosition = new Vector3(x, y, 0);
        Host.Frame();
    }

    /// <summary>Builds in a scene builder, so Awake runs after the fields are set.</summary>
    static void Scene(Action build)
    {
        // Loading a scene destroys the root objects that are not marked to be kept, so the builder
        // makes its own Main Camera.
        Host.RegisterScene("test", () => { SceneKit.MainCamera(); build(); });
        Host.LoadScene("test");
    }

    [Fact]
    public void SpriteAnimationReadsTheShippedAtlas()
    {
        SpriteAnimation anim = null;
        Scene(() =>
        {
            anim = SceneKit.Make("enemy", 0, 0).AddComponent<SpriteAnimation>();
            // This is set inside the builder, so the field is already filled when the queued Awake
            // runs after the build.
            anim.dataXML = Resources.Load("enemy_atlas", typeof(TextAsset)) as TextAsset;
        });
        Assert.Equal(6, anim.totalFrames);
        anim.gotoAndStop(5); // x 128, y 128, w 96, h 100, oX 10, oY 8 in a 512x256 texture
        Assert.Equal(new Vector3(96, 100, 1), anim.transform.localScale);
        Assert.Equal(new Vector3(-6, 6, 0), anim.transform.localPosition);
        Vector2 uv = anim.renderer.material.mainTextureOffset, size = anim.renderer.material.mainTextureScale;
        // 128/512 gives 0.25. The vertical offset is counted from the bottom of the texture, so it
        // is 1 − (y 128 + h 100)/256, and the height 100/256 is its scale.
        Assert.Equal(0.25f, uv.x, 4);
        Assert.Equal(1 - 228f / 256, uv.y, 4);
        Assert.Equal(100f / 256, size.y, 4);
    }

    [Fact]
    public void AnimSpriteStepsOneFrameAnUpdateAndWraps()
    {
        AnimSprite a = SceneKit.Make("hero", 0, 0).AddComponent<AnimSprite>();
        a.frames = new[] { SceneKit.Tex("f0"), SceneKit.Tex("f1"), SceneKit.Tex("f2") };
        // At 1000 fps many frames would fit in 1/30 s, so the checks below show it advances
        // exactly one frame per Update and wraps past the last.
        a.fps = 1000;
        Frames(2);
        Assert.Equal("f2", a.renderer.material.mainTexture.name);
        Frames(1);
        Assert.Equal(0, a.currentFrame);
        Assert.Equal("f0", a.renderer.material.mainTexture.name);
        a.gotoAndStop(7);
        Frames(2);
        Assert.Equal("f2", a.renderer.material.mainTexture.name);
    }

    [Fact]
    public void XmlNodePathsWalkListsByIndex()
    {
        XMLNode root = new XMLParser().Parse("<a><b v=\"1\"/><b v=\"2\"><c w=\"x\"/></b></a>");
        // A path alternates node names and list indexes: "a>0>b" is the list of both b elements
        // under the first a.
        Assert.Equal(2, root.GetNodeList("a>0>b").Count);
        Assert.Equal("2", root.GetValue("a>0>b>1>@v"));
        Assert.Equal("x", root.GetNode("a>0>b>1>c>0").GetValue("@w"));
        // An attribute the node lacks gives null instead of throwing.
        Assert.Null(root.GetValue("a>0>b>0>@w"));
    }

    [Fact]
    public void BinarySaverRoundTripAndNullForMissingFile()
    {
        string file = Path.Combine(PlayerDriver.Dir(), "save.bin");
        // This relies on the directory holding no save.bin yet: a missing file loads as null.
        Assert.Null(BinarySaver.Load(file));
        BinarySaver.Save(new[] { 5, 7, 9 }, file);
        Assert.Equal(new[] { 5, 7, 9 }, (int[])BinarySaver.Load(file));
    }

    /// <summary>
    /// Counted by the onClick handler that Widget attaches, and read by Press for each snapshot.
    /// </summary>
    int clicks;

    /// <summary>Hover, press, release, hover and leave a 40x40 button at mid-screen: texture, scale, clicks.</summary>
    string[] Press(Component b)
    {
        List<string> seen = new List<string>();
        Action note = () => seen.Add(b.renderer.material.mainTexture.name + " " + b.transform.localScale.x + " " + clicks);
        // Two unheld frames over the button come before the first note, so the hover texture is
        // recorded before any press.
        Mouse(false); Mouse(false); note();
        Mouse(true); note();
        Mouse(false); note();
        Mouse(false); note();
        // Screen (0, 0) is a corner far from the 40x40 button, so this frame shows the widget
        // after the mouse has left it.
        Mouse(false, 0, 0); note();
        return seen.ToArray();
    }

    T Widget<T>(float scale) where T : Component
    {
        GameObject go = SceneKit.Make("bt", 0, 0);
        go.transform.localScale = new Vector3(scale, scale, 1);
        // The collider size is multiplied by the world scale, so 40/108 × 108 gives a 40-unit box
        // for any scale.
        go.GetComponent<BoxCollider>().size = new Vector3(40 / scale, 40 / scale, 1);
        T b = go.AddComponent<T>();
        // Set by reflection so one helper serves Button, ButtonSet and ButtonsPlay, which each
        // have these public fields and an onClick event.
        foreach (string f in new[] { "normal", "down", "focused" }) typeof(T).GetField(f).SetValue(b, SceneKit.Tex(f));
        typeof(T).GetEvent("onClick").AddEventHandler(b, (EventHandler)((s, e) => clicks++));
        return b;
    }

    [Fact]
    public void ButtonSwapsTexturesAndClicksOnRelease()
    {
        Assert.Equal(new[] { "focused 1 0", "down 1 0", "normal 1 1", "focused 1 1", "normal 1 1" }, Press(Widget<Button>(1)));
    }

    [Fact]
    public void ButtonSetShrinksWhenPressed()
    {
        // While held, the scale drops by 15 from 108 to 93 and returns to 108 on release, with the
        // click counted on release.
        Assert.Equal(new[] { "focused 108 0", "down 93 0", "normal 108 1", "focused 108 1", "normal 108 1" }, Press(Widget<ButtonSet>(108)));
    }

    [Fact]
    public void ButtonsPlayShrinksWhenPressed()
    {
        // The same 15-unit shrink as ButtonSet, here from 135 to 120.
        Assert.Equal(new[] { "focused 135 0", "down 120 0", "normal 135 1", "focused 135 1", "normal 135 1" }, Press(Widget<ButtonsPlay>(135)));
    }

    [Fact]
    public void ClickableObjClicksThroughObjectsInFront()
    {
        // A second object at the same spot; the single click below shows ClickableObj still gets a
        // press that the mouse ray meets first on this object.
        SceneKit.Make("front", 0, 0, null, -1);
        ClickableObj c = SceneKit.Make("obj", 0, 0).AddComponent<ClickableObj>();
        int clicks = 0;
        c.onClick += (s, e) => clicks++;
        Mouse(false); Mouse(true); Mouse(false);
        // A press and release at screen (0, 0), away from the object, must add no click.
        Mouse(true, 0, 0); Mouse(false, 0, 0);
        Assert.Equal(1, clicks);
    }

    public class Receiver : MonoBehaviour
    {
        public List<string> got = new List<string>();
        void Down() { got.Add("down"); }
        void Up() { got.Add("up"); }
    }

    [Fact]
    public void AUIButtonCmpSendsPressAndReleaseMessages()
    {
        Receiver r = SceneKit.Plain("receiver", 0, 0).AddComponent<Receiver>();
        AUIButtonCmp b = new GameObject("aui").AddComponent<AUIButtonCmp>();
        // From the bottom-left anchor the button spans 100 to 150 on both axes, so (125, 125) lies
        // inside and (90, 125) lies outside.
        b.anchor_ = AUIButtonCmp.AButtonAnchor.BOTTOM_LEFT;
        b.pos_x_ = b.pos_y_ = 100;
        b.width_ = b.height_ = 50;
        b.tex_normal_ = SceneKit.Tex("up");
        b.tex_pressed_ = SceneKit.Tex("pressed");
        b.receiver_ = r.gameObject;
        b.pressed_func_ = "Down";
        b.released_func_ = "Up";
        Mouse(false, 125, 125); Mouse(true, 125, 125);
        Assert.Equal("pressed", b.renderer.material.mainTexture.name);
        Mouse(false, 125, 125);
        Assert.Equal("up", b.renderer.material.mainTexture.name);
        // A press and release outside the button send nothing, so got ends with exactly one down
        // and one up.
        Mouse(true, 90, 125); Mouse(false, 90, 125);
        Assert.Equal(new[] { "down", "up" }, r.got);
    }

    [Fact]
    public void SpriteSetsWorldAndLocalAxes()
    {
        GameObject parent = SceneKit.Plain("parent", 100, 0);
        parent.transform.localScale = new Vector3(2, 2, 1);
        Sprite s = SceneKit.Plain("s", 0, 0, parent.transform).AddComponent<Sprite>();
        s.localX = 10;
        s.y = 50;
        // The parent is at x 100 with scale 2, so local x 10 becomes 100 + 2 × 10 = 120 in the
        // world.
        Assert.Equal(120, s.x);
        // World y 50 under a parent at y 0 with scale 2 becomes local 50/2 = 25.
        Assert.Equal(25, s.localY);
    }

    [Fact]
    public void CloudDriftsRightAndWrapsPast3802()
    {
        Cloud c = SceneKit.Plain("cloud", 3801.5f, 0).AddComponent<Cloud>();
        Frames(1);
        // Starting 0.5 short of 3802, one frame carries it past the limit and it restarts at −850.
        Assert.Equal(-850, c.transform.position.x);
        Frames(30);
        // Thirty frames are one second; the range allows a drift of between 29.99 and 49.01 units
        // to the right.
        Assert.InRange(c.transform.position.x, -820.01f, -800.99f);
    }

    [Fact]
    public void TimeTurnsBySpeedEveryFifthOfASecond()
    {
        SceneKit.Plain("loader", 0, 0).AddComponent<time>();
        Frames(10);
        Assert.Equal(340, GameObject.Find("loader").transform.eulerAngles.z);
    }

    [Fact]
    public void KolbaCopiesItsScale()
    {
        kolba k = SceneKit.Plain("shkala", 0, 0).AddComponent<kolba>();
        k.kolbaa = SceneKit.Plain("kolbaa", 0, 0);
        k.transform.localScale = new Vector3(1, 0.4f, 1);
        Frames(1);
        Assert.Equal(new Vector3(1, 0.4f, 1), k.kolbaa.transform.localScale);
    }

    [Fact]
    public void MainContainerScalesToTheWorldWidthAndKeepsAwake()
    {
        Host.SetScreen(640, 800);
        // Cleared first, so the check below shows the component set it.
        Screen.sleepTimeout = 0;
        MainContainer m = SceneKit.Plain("container", 0, 0).AddComponent<MainContainer>();
        // Scale 2 is set first, so the 1 checked below can only come from the container's own
        // frame.
        m.transform.localScale = new Vector3(2, 2, 1);
        Frames(1);
        Assert.Equal(new Vector3(1, 1, 1), m.transform.localScale);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
    }

    [Fact]
    public void UIViewportFitsItsCameraBetweenTheCorners()
    {
        UIViewport v = SceneKit.Plain("viewport", 0, 0).AddComponent<UIViewport>();
        v.topLeft = SceneKit.Plain("tl", -320, 200).transform;
        v.bottomRight = SceneKit.Plain("br", 320, -200).transform;
        Frames(1);
        // With one world unit a pixel, the corners fall at screen x 320 to 960 and y 200 to 600,
        // that is 0.25 to 0.75 of the 1280x800 screen, hence a rect from 0.25 with size 0.5.
        Assert.Equal(new Rect(0.25f, 0.25f, 0.5f, 0.5f), v.camera.rect);
        Assert.Equal(0.5f, v.camera.orthographicSize);
    }

    [Fact]
    public void FPSCmpShowsRateAfterASecondAndDropsLabelWhenDisabled()
    {
        FPSCmp f = SceneKit.Plain("fps", 0, 0).AddComponent<FPSCmp>();
        Frames(31);
        // After 31 frames no label exists yet; the 32nd frame creates it.
        Assert.DoesNotContain(Host.Objects(), g => g.name == "indicatorFPS");
        Frames(1);
        GameObject label = Host.Objects().Single(g => g.name == "indicatorFPS");
        // The text shows 31 fps and 1000/31 ≈ 32.3 ms a frame.
        Assert.Equal(32.3f.ToString("f1") + " ms\n" + 31f.ToString("f1") + " fps", label.guiText.text);
        f.enabled = false;
        // The engine's == counts a destroyed object as null, so this checks that disabling removed
        // the label at once, with no frame run.
        Assert.True(label == null);
    }

    [Fact]
    public void SplashLoadsTheMenuAndKeepsAwake()
    {
        bool menu = false;
        // The builder only raises a flag, so the test sees that the splash loaded MainMenu without
        // building that scene.
        Host.RegisterScene("MainMenu", () => menu = true);
        Screen.sleepTimeout = 0;
        SceneKit.Plain("splash", 0, 0).AddComponent<Splash>();
        Frames(1);
        Assert.True(menu);
        Assert.Equal(-1, Screen.sleepTimeout);
    }

    [Fact]
    public void InneractiveAdPluginRequestsAndShowsTheAdOnce()
    {
        SceneKit.Plain("ad", 0, 0).AddComponent<inneractiveAdPlugin>();
        Frames(2);
        const string ad = "android: com.inneractive.InneractiveAdPlugin.";
        Assert.Contains(ad + "requestInneractiveAd(com.unity3d.player.UnityPlayer.currentActivity, INNERACTIVE_APP_ID)", log);
        Assert.Contains(ad + "getInneractiveAdInstance.setPosition(240, 100)", log);
        // Two frames run, but the display call must appear only once in the log.
        Assert.Single(log, ad + "getInneractiveAdInstance.displayAd()");
    }

    [Fact]
    public void ExtentionsFindAndSwitchChildrenByName()
    {
        GameObject root = SceneKit.Plain("root", 0, 0);
        GameObject child = SceneKit.Plain("panel", 0, 0, root.transform);
        child.SetActive(false);
        root.activateChild("panel");
        Assert.True(child.activeSelf);
        root.deactivateChild("panel");
        Assert.False(child.activeSelf);
        Assert.Same(child, root.getChild("panel"));
        // A name with no matching child gives null.
        Assert.Null(root.getChild("none"));
    }

    [Fact]
    public void UtilitesReachUpperBoundAndWalkTheHierarchy()
    {
        // 300 draws from randomInt(2, 4) must produce exactly 2, 3 and 4, which shows the upper
        // bound can be drawn.
        Assert.Equal(new[] { 2, 3, 4 }, Enumerable.Range(0, 300).Select(i => Utilites.randomInt(2, 4)).Distinct().OrderBy(v => v));
        Assert.All(Enumerable.Range(0, 300).Select(i => Utilites.randomNumber(1f, 2f)), v => Assert.InRange(v, 1f, 2f));
        GameObject root = SceneKit.Make("root", 0, 0);
        GameObject child = SceneKit.Make("child", 0, 0, root.transform);
        Utilites.hideObj(root.transform);
        // Hiding the root also disables the renderer of its child.
        Assert.False(child.renderer.enabled);
        Utilites.setAlpha(root.transform, 0.5f);
        // The alpha set on the root also reaches the child's material colour.
        Assert.Equal(0.5f, child.renderer.material.color.a);
    }
}
