// Stand-in for Unity's Java bridge (AndroidJavaClass, AndroidJavaObject, AndroidJNI): there is no Java
// here, so each call is logged and answers a stand-in object or the default value.
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string name;

        internal AndroidJavaObject(string name) { this.name = name; }

        public void Call(string methodName, params object[] args) { Log(name + "." + methodName, args); }
        public void CallStatic(string methodName, params object[] args) { Log(name + "." + methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(name + "." + methodName, args); }
        public T GetStatic<T>(string fieldName) { return Answer<T>(name + "." + fieldName, null); }
        public void Dispose() { Log(name + " disposed", null); }

        public override string ToString() { return name; }

        /// <summary>Logs the call; an object answer is a stand-in named after the call.</summary>
        static T Answer<T>(string what, object[] args)
        {
            Log(what, args);
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject(what);
            return default(T);
        }

        internal static void Log(string what, object[] args)
        {
            string list = args == null ? "" : "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")";
            Host.Log?.Invoke("android: " + what + list);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { Log("new " + className, new object[0]); }
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread() { Host.Log?.Invoke("android: AttachCurrentThread"); return 0; }
    }
}
