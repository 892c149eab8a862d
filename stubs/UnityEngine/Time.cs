// Stand-in for UnityEngine.Time: game time advancing 1/30 s per frame of the host.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return (float)(1.0 / 30); } }
        public static float time { get { return (float)Runtime.time; } }
        public static float timeSinceLevelLoad { get { return (float)(Runtime.time - Runtime.levelStart); } }
        public static float realtimeSinceStartup { get { return (float)Runtime.realTime; } }
    }
}
