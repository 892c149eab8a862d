// Stand-in for UnityEngine.Object: the base of every engine object. A destroyed object (and a
// component on no GameObject) compares equal to null and is false as a bool, as in the engine.
using System;

namespace UnityEngine
{
    public enum HideFlags { HideAndDontSave = 13 }

    public class Object
    {
        string m_name = "";
        internal bool destroyed;
        public HideFlags hideFlags;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        internal virtual bool Alive { get { return !destroyed; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || !o.Alive; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object o) { return o is Object u ? this == u : o == null && IsNull(this); }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        /// <summary>Clones a GameObject (the game instantiates GameObjects only).</summary>
        public static Object Instantiate(Object original) { return Runtime.Instantiate((GameObject)original); }

        /// <summary>Destroys a GameObject (the only kind the game destroys) at the end of the frame.</summary>
        public static void Destroy(Object obj) { Runtime.Destroy((GameObject)obj, false); }

        public static void DestroyImmediate(Object obj) { Runtime.Destroy((GameObject)obj, true); }

        /// <summary>Keeps a GameObject across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }
    }
}
