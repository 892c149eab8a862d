// Stand-in for the engine's player loop (internal, no Unity API): the object registry, script
// lifecycle (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy), coroutines,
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
        static readonly List<Object> destroyQueue = new List<Object>();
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
            Time.timeScale = 1;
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
                foreach (MethodInfo c in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (c.Name == name && c.GetParameters().Length <= 1 && (m == null || c.GetParameters().Length == 0)) m = c;
            return methods[(t, name)] = m;
        }

        internal static bool Has(object target, string name) { return Method(target.GetType(), name) != null; }

        /// <summary>Calls target.name() or target.name(value), logging what it throws.</summary>
        internal static object Call(object target, string name, object value = null)
        {
            MethodInfo m = Method(target.GetType(), name);
            if (m == null) return null;
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                return m.Invoke(target, ps.Length == 0 ? null : new object[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
            }
            catch (Exception e) { LogException(e); return null; }
        }

        /// <summary>SendMessage: calls the method on every script of the object; false when none has it.</summary>
        internal static bool Send(GameObject go, string name, object value)
        {
            bool found = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && c.Alive && Has(c, name)) { found = true; Call(c, name, value); }
            return found;
        }

        // ---- lifecycle ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
            {
                Error("AddComponent of " + type.Name + " is not possible");
                return null;
            }
            foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (FieldInfo f in a.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.GetValue(a) is Type need && go.GetComponent(need) == null) AddComponent(go, need);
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
                        StopCoroutines(mb, c => true);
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
            double dt = 1.0 / 30;
            realTime += dt;
            time += dt * Time.timeScale;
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
                        if (Call(mb, "Start") is IEnumerator e) StartCoroutine(mb, e, null);
                    }
            }
            Phase("Update", live);
            ResumeCoroutines(false);
            Phase("LateUpdate", live);
            Phase("OnGUI", Live());
            ResumeCoroutines(true);
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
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

        /// <summary>OnMouseDown on the collider under the mouse when the button goes down, OnMouseUp and OnMouseUpAsButton when it goes up.</summary>
        static void MouseEvents()
        {
            if (!Input.GetMouseButtonDown(0) && !Input.GetMouseButtonUp(0)) return;
            Camera cam = Camera.main;
            Collider hit = null;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit info, float.PositiveInfinity)) hit = info.collider;
            if (Input.GetMouseButtonDown(0))
            {
                mouseTarget = hit;
                if (hit != null) Send(hit.gameObject, "OnMouseDown", null);
            }
            else if (mouseTarget != null)
            {
                GameObject go = mouseTarget.gameObject;
                Send(go, "OnMouseUp", null);
                if (hit == mouseTarget) Send(go, "OnMouseUpAsButton", null);
                mouseTarget = null;
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.Alive || !owner.go.activeInHierarchy)
            {
                Error("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, method = method };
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
            if (!more) { Finish(c); return; }
            object y = c.routine.Current;
            c.frame = frame;
            c.wait = y;
            if (y is WaitForSeconds w) c.wake = time + w.seconds - 1e-6;
            else if (y is IEnumerator inner) c.wait = StartCoroutine(c.owner, inner, null);
            if (c.wait is Coroutine sub && !sub.done) sub.waiters.Add(c);
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
            foreach (Coroutine w in c.waiters) if (w.wait == c) Step(w);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == (object)owner && which(c)) { c.done = true; coroutines.Remove(c); }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (!c.owner.Alive || !c.owner.go.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                object y = c.wait;
                bool ready;
                if (endOfFrame) ready = y is WaitForEndOfFrame;
                else if (y is WaitForEndOfFrame) ready = false;
                else if (y is WaitForSeconds) ready = c.frame < frame && time >= c.wake;
                else if (y is Coroutine sub) ready = sub.done && c.frame < frame;
                else if (y is AsyncOperation op) ready = op.isDone;
                else ready = c.frame < frame;
                if (ready) Step(c);
            }
        }

        // ---- instantiate and destroy ----

        internal static Object Instantiate(Object original, Vector3? position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                Object copy = (Object)CloneShallow(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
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
                    ct.localPosition = t.localPosition; ct.localScale = t.localScale; ct.localRotation = t.localRotation;
                    foreach (Component c in g.components)
                        if (!(c is Transform) && !c.destroyed) CopyFields(c, map[c], map);
                }
            }
            finally { building = wasBuilding; }
            GameObject root = (GameObject)map[src];
            root.name = src.name + "(Clone)";
            root.transform.position = position ?? src.transform.position;
            if (position.HasValue) root.transform.rotation = rotation;
            foreach (GameObject g in tree)
                foreach (MonoBehaviour mb in Scripts((GameObject)map[g]))
                {
                    if (building) awakeQueue.Add(mb);
                    else if (mb.Alive && mb.go.activeInHierarchy) Awake(mb);
                }
            return original is GameObject ? root : (Object)map[original];
        }

        static Component AddClone(GameObject clone, Component c)
        {
            Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
            copy.go = clone;
            clone.components.Add(copy);
            return copy;
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static object CloneShallow(object o) { return memberwiseClone.Invoke(o, null); }

        static object CopyAsset(object o)
        {
            object copy = CloneShallow(o);
            foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.GetValue(o) is IDictionary d) f.SetValue(copy, Activator.CreateInstance(f.FieldType, d));
            return copy;
        }

        /// <summary>Copies the fields of a script up to Component, pointing references inside the tree at the clones.</summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Object) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t == typeof(MonoBehaviour) || (t == typeof(Behaviour) && f.FieldType != typeof(bool))) continue;
                    object v = f.GetValue(from);
                    // a plain object made by a field initializer stays the clone's own
                    if (v != null && !v.GetType().IsValueType && !(v is Object || v is string || v is IList) && f.GetValue(to) != null) continue;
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
            if (v is IList list && v.GetType().IsGenericType && !(v is Array))
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return v;
        }

        internal static void Destroy(Object obj, bool immediate)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null && go.prefab)
            {
                Error("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (obj is Transform)
            {
                Error("Can't destroy Transform component of '" + obj.name + "'.");
                return;
            }
            if (immediate) DestroyNow(obj);
            else if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb) { OnDisable(mb); StopCoroutines(mb, c => true); if (mb.awoken) Call(mb, "OnDestroy"); }
                comp.destroyed = true;
                comp.go?.components.Remove(comp);
                return;
            }
            if (!(obj is GameObject go)) { obj.destroyed = true; return; }
            List<GameObject> tree = Tree(go);
            foreach (GameObject g in tree) foreach (MonoBehaviour mb in Scripts(g)) { OnDisable(mb); StopCoroutines(mb, c => true); }
            foreach (GameObject g in tree) foreach (MonoBehaviour mb in Scripts(g)) if (mb.awoken) Call(mb, "OnDestroy");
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
