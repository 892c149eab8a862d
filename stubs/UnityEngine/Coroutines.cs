// Stand-ins for UnityEngine.Coroutine, WaitForSeconds and WaitForEndOfFrame: what a coroutine
// yields; Runtime resumes it accordingly.
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal double wake;
        internal bool done;
        internal Coroutine() { }
    }

    /// <summary>Resumes the coroutine once this much game time has passed.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Resumes the coroutine at the end of the frame, after OnGUI.</summary>
    public sealed class WaitForEndOfFrame { }
}
