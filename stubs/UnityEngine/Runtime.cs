// Stand-in for the engine's player loop (internal, no Unity API): the object registry, script
// lifecycle (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable), coroutines,
// Instantiate, Destroy, SendMessage, mouse events on colliders and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Runtime
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<MonoBehaviour> awakeQueue = new List<MonoBehaviour>();
        static readonly List<GameObject> destroyQueue = new List<GameObject>();
        static readonly List<KeyValuePair<string, AsyncOperation>> asyncLoads = new List<KeyValuePair<string, AsyncOperation>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;
        internal static double time, realTime, levelStart;
        internal static int frame;
        internal static string loadedLevel = "", pendingLevel;
        static Collider mouseTarget;

        internal static void Log(string line) { Host.Log?.Invoke(line); }
        internal static void Error(string line) { Log("Error: " + line); }
        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Type t = e.TargetSite?.DeclaringType;
            string at = t == null ? null : t.Name + "." + e.TargetSite.Name;
            if (t?.DeclaringType != null && t.Name.StartsWith("<")) at = t.DeclaringType.Name + "." + t.Name.Substring(1, t.Name.IndexOf('>') - 1);
            Log(e.GetType().Name + ": " + e.Message + (at != null ? " (at " + at + ")" : ""));
        }

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); coroutines.Clear(); awakeQueue.Clear(); destroyQueue.Clear(); asyncLoads.Clear();
            time = realTime = levelStart = 0; frame = 0; loadedLevel = ""; pendingLevel = null; mouseTarget = null;
            building = false;
            Input.Reset();
        }

        /// <summary>Live scene objects, active ones only unless all, prefabs left out.</summary>
        internal static List<GameObject> Scene(bool all = false)
        {
            return objects.FindAll(g => !g.prefab && !g.destroyed && (all || g.activeInHierarchy));
        }

        // ---- reflection ----

        static MethodInfo Method(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type k = t; m == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                m = k.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(t, name)] = m;
        }

        internal static bool Has(object target, string name) { return Method(target.GetType(), name) != null; }

        /// <summary>Calls target.name(), logging what it throws.</summary>
        internal static object Call(object target, string name)
        {
            MethodInfo m = Method(target.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(target, null); }
            catch (Exception e) { LogException(e); return null; }
        }

        /// <summary>SendMessage: calls the method on every script of the object; false when none has it.</summary>
        internal static bool Send(GameObject go, string name)
        {
            bool found = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && c.Alive && Has(c, name)) { found = true; Call(c, name); }
            return found;
        }

        // ---- lifecycle ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent a in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(a.type) == null) AddComponent(go, a.type);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb)
            {
                if (building) awakeQueue.Add(mb);
                else if (!go.prefab && go.activeInHierarchy) Awake(mb);
            }
            return c;
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken || !mb.Alive) return;
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.Alive && mb.enabled && mb.go.activeInHierarchy) OnEnable(mb);
        }

        static void OnEnable(MonoBehaviour mb)
        {
            if (mb.onEnableCalled) return;
            mb.onEnableCalled = true;
            Call(mb, "OnEnable");
        }

        static void OnDisable(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Call(mb, "OnDisable");
        }

        static IEnumerable<MonoBehaviour> Scripts(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) yield return mb;
        }

        static List<GameObject> Tree(GameObject go)
        {
            List<GameObject> list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++) foreach (Transform t in list[i].transform.children) list.Add(t.gameObject);
            return list;
        }

        static bool ActiveBelow(GameObject g, GameObject top)
        {
            for (Transform t = g.transform; t.gameObject != top; t = t.parent) if (!t.gameObject.activeSelfValue) return false;
            return true;
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelfValue == value) return;
            bool was = go.activeInHierarchy;
            go.activeSelfValue = value;
            if (go.prefab || was == go.activeInHierarchy) return;
            foreach (GameObject g in Tree(go))
            {
                if (!ActiveBelow(g, go)) continue;
                foreach (MonoBehaviour mb in Scripts(g))
                {
                    if (!value)
                    {
                        OnDisable(mb);
                        StopCoroutines(mb);
                    }
                    else if (!building || !awakeQueue.Contains(mb))
                    {
                        if (!mb.awoken) Awake(mb);
                        else if (mb.enabled) OnEnable(mb);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.awoken || mb.go == null || mb.go.prefab || !mb.go.activeInHierarchy) return;
            if (mb.enabled) OnEnable(mb); else OnDisable(mb);
        }

        /// <summary>Runs a scene builder, then Awake of what it created.</summary>
        internal static void Build(Action build)
        {
            building = true;
            try { build(); }
            catch (Exception e) { LogException(e); }
            finally { building = false; }
            MonoBehaviour[] queued = awakeQueue.ToArray();
            awakeQueue.Clear();
            foreach (MonoBehaviour mb in queued)
                if (mb.Alive && !mb.go.prefab && mb.go.activeInHierarchy) Awake(mb);
        }

        internal static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Error("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && !go.prefab && !go.kept && go.transform.parent == null) DestroyNow(go);
            loadedLevel = name;
            levelStart = time;
            Build(build);
        }

        // ---- frame ----

        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in Scene()) foreach (MonoBehaviour mb in Scripts(go)) if (mb.awoken) list.Add(mb);
            return list;
        }

        static bool Runs(MonoBehaviour mb) { return mb.Alive && mb.enabled && mb.go.activeInHierarchy; }

        static void Phase(string name, List<MonoBehaviour> list)
        {
            foreach (MonoBehaviour mb in list) if (mb.started && Runs(mb) && Has(mb, name)) Call(mb, name);
        }

        internal static void Frame()
        {
            frame++;
            // Each frame adds a fixed 1/30 s to both clocks, unlike Unity, where deltaTime is the
            // measured length of the last frame and real time follows the wall clock.
            double dt = 1.0 / 30;
            realTime += dt;
            time += dt;
            Input.BeginFrame();
            Host.GuiButtons.Clear();
            MouseEvents();
            List<MonoBehaviour> live = null;
            // Scripts that a Start adds (Instantiate there) start too, before any Update.
            for (bool more = true; more; )
            {
                more = false;
                live = Live();
                foreach (MonoBehaviour mb in live)
                    if (!mb.started && Runs(mb))
                    {
                        more = mb.started = true;
                        if (Call(mb, "Start") is IEnumerator e) StartCoroutine(mb, e);
                    }
            }
            // No FixedUpdate phase runs here, unlike Unity, which calls FixedUpdate on scripts at
            // its fixed timestep.
            Phase("Update", live);
            ResumeCoroutines(false);
            Phase("LateUpdate", live);
            // OnGUI runs once a frame here, unlike Unity, which calls it at least twice a frame
            // (layout and repaint) and again for each input event.
            Phase("OnGUI", Live());
            ResumeCoroutines(true);
            while (destroyQueue.Count > 0)
            {
                GameObject o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            foreach (var load in asyncLoads.ToArray())
            {
                AsyncOperation op = load.Value;
                if (op.progress < 0.5f) { op.progress = 0.5f; continue; }
                asyncLoads.Remove(load);
                LoadScene(load.Key);
                op.progress = 1;
                op.isDone = true;
            }
            if (pendingLevel != null)
            {
                string name = pendingLevel;
                pendingLevel = null;
                LoadScene(name);
            }
        }

        internal static void LoadAsync(string name, AsyncOperation op) { asyncLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op)); }

        /// <summary>OnMouseDown on the collider under the mouse when the button goes down, OnMouseUpAsButton when it goes up on it.</summary>
        static void MouseEvents()
        {
            // Only OnMouseDown and OnMouseUpAsButton are sent here; Unity also sends OnMouseUp,
            // OnMouseDrag, OnMouseEnter, OnMouseOver and OnMouseExit.
            if (!Input.GetMouseButtonDown(0) && !Input.GetMouseButtonUp(0)) return;
            Camera cam = Camera.main;
            Collider hit = null;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit info, float.PositiveInfinity)) hit = info.collider;
            if (Input.GetMouseButtonDown(0))
            {
                mouseTarget = hit;
                if (hit != null) Send(hit.gameObject, "OnMouseDown");
            }
            else if (mouseTarget != null)
            {
                if (hit == mouseTarget) Send(mouseTarget.gameObject, "OnMouseUpAsButton");
                mouseTarget = null;
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.Alive || !owner.go.activeInHierarchy)
            {
                Error("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (c.done) return;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (c.done) return;
            if (!more) { c.done = true; coroutines.Remove(c); return; }
            c.frame = frame;
            c.wait = c.routine.Current;
            if (c.wait is WaitForSeconds w) c.wake = time + w.seconds - 1e-6;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == (object)owner) { c.done = true; coroutines.Remove(c); }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (!c.owner.Alive || !c.owner.go.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                // A yielded Coroutine falls to the last case below and resumes on the next frame,
                // unlike Unity, which waits until that coroutine has finished.
                object y = c.wait;
                bool ready;
                if (endOfFrame) ready = y is WaitForEndOfFrame;
                else if (y is WaitForEndOfFrame) ready = false;
                else if (y is WaitForSeconds) ready = c.frame < frame && time >= c.wake;
                else ready = c.frame < frame;
                if (ready) Step(c);
            }
        }

        // ---- instantiate and destroy ----

        internal static GameObject Instantiate(GameObject src)
        {
            if (src == null) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<object, object> map = new Dictionary<object, object>();
            List<GameObject> tree = Tree(src);
            bool wasBuilding = building;
            building = true; // no Awake until every field is copied
            try
            {
                foreach (GameObject g in tree)
                {
                    GameObject clone = new GameObject(g.name) { tag = g.tag, layer = g.layer, hideFlags = g.hideFlags };
                    clone.activeSelfValue = g.activeSelfValue;
                    map[g] = clone;
                    map[g.transform] = clone.transform;
                    foreach (Component c in g.components)
                        if (!(c is Transform) && !c.destroyed) map[c] = AddClone(clone, c);
                }
                foreach (GameObject g in tree)
                {
                    GameObject clone = (GameObject)map[g];
                    Transform t = g.transform, ct = clone.transform;
                    if (g != src) ct.SetParent((Transform)map[t.parent], false);
                    ct.localPosition = t.localPosition; ct.localScale = t.localScale; ct.eulerAngles = t.eulerAngles;
                    foreach (Component c in g.components)
                        if (!(c is Transform) && !c.destroyed) CopyFields(c, map[c], map);
                }
            }
            finally { building = wasBuilding; }
            GameObject root = (GameObject)map[src];
            root.name = src.name + "(Clone)";
            root.transform.position = src.transform.position;
            foreach (GameObject g in tree)
                foreach (MonoBehaviour mb in Scripts((GameObject)map[g]))
                {
                    if (building) awakeQueue.Add(mb);
                    else if (mb.Alive && mb.go.activeInHierarchy) Awake(mb);
                }
            return root;
        }

        static Component AddClone(GameObject clone, Component c)
        {
            Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
            copy.go = clone;
            clone.components.Add(copy);
            return copy;
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static object CopyAsset(object o)
        {
            object copy = memberwiseClone.Invoke(o, null);
            foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.GetValue(o) is IDictionary d) f.SetValue(copy, Activator.CreateInstance(f.FieldType, d));
            return copy;
        }

        /// <summary>Copies the fields of a script up to Component, pointing references inside the tree at the clones.</summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            // Private fields that Unity would not serialize are copied here too, unlike Unity's
            // Instantiate, which copies only serialized fields.
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Object) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t == typeof(MonoBehaviour) || (t == typeof(Behaviour) && f.FieldType != typeof(bool))) continue;
                    object v = f.GetValue(from);
                    // a plain object made by a field initializer stays the clone's own
                    if (v != null && !v.GetType().IsValueType && !(v is Object || v is string || v is Array) && f.GetValue(to) != null) continue;
                    // a renderer's material is its own in each clone (as renderer.material is in the engine)
                    f.SetValue(to, from is Renderer && v is Material ? CopyAsset(v) : Remap(v, map));
                }
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out object m)) return m;
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsPrimitive)
                    for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            return v;
        }

        internal static void Destroy(GameObject go, bool immediate)
        {
            if (go == null) return;
            if (go.prefab)
            {
                Error("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (immediate) DestroyNow(go);
            else if (!destroyQueue.Contains(go)) destroyQueue.Add(go);
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            List<GameObject> tree = Tree(go);
            // No OnDestroy is called on the destroyed scripts, unlike Unity, which calls OnDestroy
            // on scripts that have been awake.
            foreach (GameObject g in tree) foreach (MonoBehaviour mb in Scripts(g)) { OnDisable(mb); StopCoroutines(mb); }
            go.transform.SetParent(null, false);
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
                objects.Remove(g);
                if (mouseTarget != null && mouseTarget.go == g) mouseTarget = null;
            }
        }
    }
}
