// Stand-ins for UnityEngine.Component, Behaviour and MonoBehaviour: what a script sees of its
// GameObject, the enabled switch, and coroutines (run by Runtime).
using System;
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
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }

        public Renderer renderer { get { return go.renderer; } }
        public Collider collider { get { return go.collider; } }
        public Camera camera { get { return go.camera; } }
        public GUIText guiText { get { return go.guiText; } }
        public AudioSource audio { get { return go.audio; } }

        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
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

        public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        /// <summary>Starts the IEnumerator method of that name (private too), with its one argument if given.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            object r = Runtime.Call(this, methodName, value);
            if (r is IEnumerator e) return Runtime.StartCoroutine(this, e, methodName);
            Runtime.Error("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }
        public void StopCoroutine(string methodName) { Runtime.StopCoroutines(this, c => c.method == methodName); }
        public void StopAllCoroutines() { Runtime.StopCoroutines(this, c => true); }
    }
}
