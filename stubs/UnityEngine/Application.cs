// Stand-ins for UnityEngine.Application and AsyncOperation: the game's target platform (Android),
// paths and language set by the host, scene loading by name at the end of the frame, OpenURL and
// Quit (logged).
namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static SystemLanguage systemLanguage { get { return Host.SystemLanguage; } }
        public static string persistentDataPath { get { return Host.PersistentDataPath; } }
        public static string dataPath { get { return Host.DataPath; } }
        public static string loadedLevelName { get { return Runtime.loadedLevel; } }
        public static int targetFrameRate = -1;

        /// <summary>Loads the scene at the end of this frame.</summary>
        public static void LoadLevel(string name) { Runtime.pendingLevel = name; }

        /// <summary>Progress rises over the next frames; the scene loads at the end of a later frame, then isDone.</summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            Runtime.LoadAsync(name, op);
            return op;
        }

        public static void OpenURL(string url) { Runtime.Log("OpenURL " + url); }

        public static void Quit()
        {
            Runtime.Log("Quit");
            Host.QuitRequested = true;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}
