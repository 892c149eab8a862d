// Stand-in for UnityEngine.Input: mouse, keys and touches of the frame, as the host set them
// (Host.MouseHeld, Host.MousePosition, Host.KeysDown, Host.Touches); down/up are the changes
// since the last frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static bool held, wasHeld;
        static Vector3 mouse;
        static List<KeyCode> keys = new List<KeyCode>(), lastKeys = new List<KeyCode>();
        static Touch[] touchList = new Touch[0];

        internal static void BeginFrame()
        {
            wasHeld = held;
            held = Host.MouseHeld;
            mouse = Host.MousePosition;
            lastKeys = keys;
            keys = new List<KeyCode>(Host.KeysDown);
            touchList = (Touch[])(Host.Touches ?? new Touch[0]).Clone();
        }

        internal static void Reset()
        {
            held = wasHeld = false;
            mouse = new Vector3(0, 0, 0);
            keys = new List<KeyCode>(); lastKeys = new List<KeyCode>();
            touchList = new Touch[0];
        }

        public static Vector3 mousePosition { get { return mouse; } }
        /// <summary>
        /// Only button 0 is ever down in this stub, while Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }

        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
    }
}
