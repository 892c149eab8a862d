// Stand-in for the Unity engine's host side (not part of Unity's API): what player/, the program
// that does the engine's part, calls to register and load scenes, step frames and feed input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Each log line: Debug.Log*, logged exceptions, SendMessage errors, Android/ad logs, OpenURL, Quit.</summary>
        public static Action<string> Log;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;

        /// <summary>What Application.persistentDataPath, dataPath and systemLanguage return.</summary>
        public static string PersistentDataPath = "", DataPath = "";
        public static SystemLanguage SystemLanguage = SystemLanguage.English;

        /// <summary>A scene builder creates the scene's objects; Awake of what it added runs after it returns.</summary>
        public static void RegisterScene(string name, Action build) { Runtime.scenes[name] = build; }

        /// <summary>Loads a scene at once (the first scene): destroys every object not kept, runs the builder.</summary>
        public static void LoadScene(string name) { Runtime.LoadScene(name); }

        /// <summary>Marks a GameObject tree as an asset (prefab): never updated, found or destroyed.</summary>
        public static void MarkPrefab(GameObject go)
        {
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.prefab = true;
        }

        /// <summary>Steps one frame of 1/30 s with the input set below.</summary>
        public static void Frame() { Runtime.Frame(); }

        /// <summary>Screen size and the values of Application the player sets.</summary>
        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

        // Input for the next Frame(): the mouse button held or not and where; the engine derives
        // GetMouseButtonDown/Up from the change since the last frame.
        public static bool MouseHeld;
        public static Vector3 MousePosition;
        /// <summary>Keys that go down in the next frame (GetKeyDown that frame, GetKey while listed).</summary>
        public static List<KeyCode> KeysDown = new List<KeyCode>();
        /// <summary>Touches of the next frame.</summary>
        public static Touch[] Touches = new Touch[0];

        /// <summary>Every GUI.Button drawn in the last frame: its text and rect.</summary>
        public static List<KeyValuePair<string, Rect>> GuiButtons = new List<KeyValuePair<string, Rect>>();

        /// <summary>The live scene objects (kept ones too), prefabs left out, in creation order.</summary>
        public static IEnumerable<GameObject> Objects() { return Runtime.Scene(true); }

        /// <summary>A fresh session: destroys every object (kept ones and prefabs too), stops all
        /// coroutines, clears input, time and the loaded scene; registered scenes stay.</summary>
        public static void Reset()
        {
            Runtime.Reset();
            QuitRequested = false;
            MouseHeld = false;
            MousePosition = new Vector3(0, 0, 0);
            KeysDown.Clear();
            Touches = new Touch[0];
            GuiButtons.Clear();
            AdMobAndroid.hidden = false;
        }
    }
}
