// Stand-ins for UnityEngine.Component, Behaviour and MonoBehaviour: what a script sees of its
// GameObject, the enabled switch, and coroutines (run by Runtime).
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        internal override bool Alive { get { return !destroyed && go != null && !go.destroyed; } }

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.transform; } }
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }

        public Renderer renderer { get { return go.renderer; } }
        public Collider collider { get { return go.collider; } }
        public Camera camera { get { return go.camera; } }

        public void SendMessage(string methodName) { go.SendMessage(methodName); }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;

        /// <summary>Switching it calls OnEnable/OnDisable of a script on an active object.</summary>
        public bool enabled
        {
            get { return m_enabled; }
            set { if (m_enabled == value) return; m_enabled = value; Runtime.EnabledChanged(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // lifecycle state kept by Runtime
        internal bool awoken, started, onEnableCalled;

        public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine); }
        /// <summary>Starts the IEnumerator method of that name (private too).</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            object r = Runtime.Call(this, methodName);
            if (r is IEnumerator e) return Runtime.StartCoroutine(this, e);
            Runtime.Error("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }
    }
}
