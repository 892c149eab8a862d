// Stand-ins for UnityEngine.Coroutine, YieldInstruction, WaitForSeconds and WaitForEndOfFrame:
// what a coroutine yields; Runtime resumes it accordingly.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal object wait;
        internal int frame;
        internal double wake;
        internal bool done;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
        internal Coroutine() { }
    }

    /// <summary>Resumes the coroutine once this much game time has passed.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Resumes the coroutine at the end of the frame, after OnGUI.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
