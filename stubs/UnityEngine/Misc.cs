// Stand-in for Unity's Debug, Screen, SleepTimeout, LayerMask, Touch, the enums the scripts name and
// the script attributes.
using System;

namespace UnityEngine
{
    /// <summary>Every line goes to Host.Log.</summary>
    public static class Debug
    {
        public static void Log(object message) { Host.Log?.Invoke(message == null ? "Null" : message.ToString()); }
    }

    public static class Screen
    {
        /// <summary>Set by Host.SetScreen.</summary>
        public static int width { get; internal set; }
        public static int height { get; internal set; }
        /// <summary>
        /// Only stored in this stub, while on a device Unity uses it to keep the screen from
        /// dimming.
        /// </summary>
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class LayerMask
    {
        /// <summary>
        /// Only these built-in names are known here, so a layer named in the project settings,
        /// which Unity's NameToLayer finds, gives -1.
        /// </summary>
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water" };

        /// <summary>The index of a built-in layer; -1 for a name no layer has.</summary>
        public static int NameToLayer(string layerName) { return layerName == null ? -1 : Array.IndexOf(builtIn, layerName); }
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Escape = 27 }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, Android = 11
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
        SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
    }

    public enum FilterMode { Point }
    public enum TextureWrapMode { Clamp = 1 }
    public enum RenderTextureFormat { ARGB1555 = 6 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
