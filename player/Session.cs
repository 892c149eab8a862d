// One run of the game: options, scene builders, typed commands and what they print.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds one run of the game. It parses options, registers the four scene builders with Host, and
/// turns each command line into Host input and frames. Every printed line is collected in Output
/// and passed to Echo.
/// </summary>
public class Session
{
    /// <summary>--autoplay: the game scene adds HeroAI.</summary>
    public static bool Autoplay;
    /// <summary>Every line printed.</summary>
    public List<string> Output = new List<string>();
    /// <summary>Called with each line as it is printed (the program writes them out).</summary>
    public static Action<string> Echo;
    /// <summary>quit, end of input or Application.Quit.</summary>
    public bool Ended;

    /// <summary>
    /// Options: --data DIR (persistent and data path; default the folder "game-data" in the temp
    /// folder), --lang English (system language), --screen 1280x800, --autoplay.
    /// </summary>
    public Session(string[] args)
    {
        string data = Path.Combine(Path.GetTempPath(), "game-data");
        string lang = "English";
        int w = 1280, h = 800;
        // Autoplay is static, so it is cleared here. Without that, a flag from an earlier session
        // in the same process would carry over.
        Autoplay = false;
        for (int i = 0; i < args.Length; i++)
        {
            // Each option flag consumes the next argument through ++i.
            if (args[i] == "--data") data = args[++i];
            else if (args[i] == "--lang") lang = args[++i];
            else if (args[i] == "--screen")
            {
                // For example, "--screen 1024x768" splits into "1024" and "768".
                string[] s = args[++i].Split('x');
                w = int.Parse(s[0]);
                h = int.Parse(s[1]);
            }
            else if (args[i] == "--autoplay") Autoplay = true;
        }
        Directory.CreateDirectory(data);
        // Host is reset before anything is configured. Log is set to Print so Host messages, such
        // as the stub logs, land in Output in order with the scene lines.
        Host.Reset();
        Host.Log = Print;
        Host.SetScreen(w, h);
        Host.PersistentDataPath = data;
        Host.DataPath = data;
        // The parse ignores case, so "english" and "English" both work.
        Host.SystemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), lang, true);
        Scene("splash", MenuScene.BuildSplash);
        Scene("MainMenu", MenuScene.Build);
        Scene("select level", SelectLevelScene.Build);
        Scene("game", GameScene.Build);
        Host.LoadScene("splash");
    }

    void Scene(string name, Action build)
    {
        // Each builder runs only when Host loads its scene. It prints "scene NAME", resets the
        // placeholder spot counter so every scene starts at spot 0, and then builds.
        Host.RegisterScene(name, () => { Print("scene " + name); SceneKit.Begin(); build(); });
    }

    void Print(string line)
    {
        // The line is stored before Echo runs, and Echo may be null.
        Output.Add(line);
        Echo?.Invoke(line);
    }

    /// <summary>Runs one command line.</summary>
    public void Run(string line)
    {
        // A null separator splits on any whitespace. Blank lines, and every line after Ended, do
        // nothing.
        string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0 || Ended) return;
        switch (a[0])
        {
            case "wait":
                // Seconds become frames at 30 per second: "wait 0.5" runs 15 frames, and "wait
                // 0.02" rounds to 1.
                Frames((int)Math.Round(Num(a[1]) * 30));
                break;
            case "tap":
                // Only the first object in Host.Objects order with that name that is active in the
                // hierarchy is taken. Objects under an inactive panel print "no NAME".
                GameObject go = Host.Objects().FirstOrDefault(o => o.name == a[1] && Active(o));
                if (go == null) { Print("no " + a[1]); break; }
                // Objects parked near ui_camera, such as labels at x 10000, are projected through
                // that camera. Camera.main is used only when no camera shows the point.
                Camera cam = Shows(go.transform.position) ?? Camera.main;
                Press(cam.WorldToScreenPoint(go.transform.position));
                break;
            case "click":
                // Click takes raw screen coordinates, with no camera involved.
                Press(new Vector3(Num(a[1]), Num(a[2]), 0));
                break;
            case "key":
                // The key is held for exactly one frame and then released for one frame.
                Host.KeysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
                Frames(1);
                Host.KeysDown.Clear();
                Frames(1); // released, so the next `key` goes down again
                break;
            case "touch":
                // The arguments are the number of touches, dx and dy per frame, and a duration in
                // seconds at 30 frames per second.
                Drag(int.Parse(a[1]), Num(a[2]), Num(a[3]), (int)Math.Round(Num(a[4]) * 30));
                break;
            case "screen":
                Screen();
                break;
            case "quit":
                Ended = true;
                break;
            default:
                Print("? " + line);
                break;
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same under any system locale.
    /// </summary>
    static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    void Frames(int n)
    {
        // Stops early once Ended is set, including when a frame requested Application.Quit.
        for (int i = 0; i < n && !Ended; i++)
        {
            Host.Frame();
            if (Host.QuitRequested) Ended = true;
        }
    }

    // Press one frame, release the next.
    void Press(Vector3 p)
    {
        // The mouse is held for one frame and released on the next, so the scripts see both the
        // press and the release.
        Host.MousePosition = p;
        Host.MouseHeld = true;
        Frames(1);
        Host.MouseHeld = false;
        Frames(1);
    }

    // n touches from the screen's centre, each moved by (dx, dy) every frame.
    void Drag(int n, float dx, float dy, int frames)
    {
        // Integer division gives the centre, for example (640, 400) at 1280x800. The first frame
        // is already moved by (dx, dy).
        Vector2 p = new Vector2(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2);
        for (int f = 0; f < frames && !Ended; f++)
        {
            p += new Vector2(dx, dy);
            Touch[] t = new Touch[n];
            for (int i = 0; i < n; i++)
            {
                t[i].fingerId = i;
                t[i].phase = TouchPhase.Moved;
                // Each finger is offset 40 pixels to the right of the previous one.
                t[i].position = p + new Vector2(i * 40, 0);
                t[i].deltaPosition = new Vector2(dx, dy);
            }
            Host.Touches = t;
            Frames(1);
        }
        // The touches are cleared after the drag so later frames see no fingers.
        Host.Touches = new Touch[0];
    }

    static bool Active(GameObject go)
    {
        return go.activeInHierarchy;
    }

    // The first active camera whose view holds the point, or some of the text hanging below it.
    static Camera Shows(Vector3 p, float hang = 0)
    {
        // Walks the objects in Host.Objects order and returns the first enabled, active camera
        // that accepts the point. The point's screen x must lie in [0, width] and its screen y
        // must be at least 0. The point lowered by hang must have screen y at most height, so text
        // above the top edge still counts if its lines hang into view. The point must also not be
        // in front of the camera's z.
        foreach (GameObject go in Host.Objects())
        {
            Camera cam = go.GetComponent<Camera>();
            if (cam == null || !cam.enabled || !Active(go)) continue;
            Vector3 s = cam.WorldToScreenPoint(p), b = cam.WorldToScreenPoint(p - new Vector3(0, hang, 0));
            if (s.x >= 0 && s.y >= 0 && s.x <= UnityEngine.Screen.width && b.y <= UnityEngine.Screen.height
                && p.z >= cam.transform.position.z) return cam;
        }
        return null;
    }

    // One line per object a camera shows, then the GUI buttons drawn (screen point of their centre).
    void Screen()
    {
        foreach (GameObject go in Host.Objects())
        {
            // Only active objects with text, a texture or an enabled renderer produce a line.
            if (!Active(go)) continue;
            Renderer r = go.GetComponent<Renderer>();
            UITexture ut = go.GetComponent<UITexture>();
            UILabel label = go.GetComponent<UILabel>();
            string text = label != null ? label.text
                : go.GetComponent<TextMesh>() != null ? go.GetComponent<TextMesh>().text
                : go.GetComponent<GUIText>() != null ? go.GetComponent<GUIText>().text : null;
            Texture tex = r != null && r.enabled && r.material != null ? r.material.mainTexture
                : ut != null ? ut.mainTexture : null;
            if (text == null && tex == null && (r == null || !r.enabled)) continue;
            Vector3 s;
            // A GUIText position is read as a screen fraction: (0.5, 0.5) at 1280x800 gives
            // 640,400.
            if (go.GetComponent<GUIText>() != null)
                s = new Vector3(go.transform.position.x * UnityEngine.Screen.width, go.transform.position.y * UnityEngine.Screen.height, 0);
            else
            {
                // The hang is the label's printed height times its world scale. For example, a
                // two-line label at scale y 20 hangs 40 units.
                float hang = label != null && label.font != null ? label.font.CalculatePrintedSize(text, true,
                    UIFont.SymbolStyle.None).y * go.transform.lossyScale.y : 0;
                Camera cam = Shows(go.transform.position, hang);
                if (cam == null) continue;
                s = cam.WorldToScreenPoint(go.transform.position);
            }
            string line = go.name + " " + Math.Round(s.x) + "," + Math.Round(s.y);
            if (tex != null) line += " tex=" + tex.name;
            // Newlines are escaped so each object stays on one output line.
            if (text != null) line += " text=\"" + text.Replace("\n", "\\n") + "\"";
            Print(line);
        }
        // GUI rects count y from the top, so the centre is flipped: y 100 with height 50 on an
        // 800-high screen prints 800 - 100 - 25 = 675.
        foreach (KeyValuePair<string, Rect> b in Host.GuiButtons)
            Print("gui \"" + b.Key + "\" " + Math.Round(b.Value.x + b.Value.width / 2) + ","
                + Math.Round(UnityEngine.Screen.height - b.Value.y - b.Value.height / 2));
    }
}
