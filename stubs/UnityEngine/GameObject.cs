// Stand-in for UnityEngine.GameObject: name, tag, layer, active state, the components (a
// Transform always first), SendMessage and the static Find functions over the live scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true, prefab, kept;
        /// <summary>
        /// Any string is taken here, whereas Unity's tag setter throws for a tag not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Runtime.objects.Add(this);
            Transform t = new Transform();
            t.go = this;
            this.components.Add(t);
            foreach (Type c in components) AddComponent(c);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) { Runtime.SetActive(this, value); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) { return Runtime.AddComponent(this, type); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.Find(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T[] GetComponents<T>() { return components.FindAll(c => c is T && !c.destroyed).ConvertAll(c => (T)(object)c).ToArray(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components) if (c is T t && !c.destroyed) found.Add(t);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, includeInactive, found);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }

        /// <summary>Calls the method of that name (private too) on each script; no receiver logs an error.</summary>
        public void SendMessage(string methodName)
        {
            if (!Runtime.Send(this, methodName)) Runtime.Error("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>The first active scene object of that name (not prefabs).</summary>
        public static GameObject Find(string name) { return Runtime.Scene().Find(g => g.name == name); }
        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return Runtime.Scene().Find(g => g.tag == tag); }
        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Runtime.Scene().FindAll(g => g.tag == tag).ToArray(); }
    }
}
