// Builder helpers the scene builders share: named objects, cameras, the SDK core and field filling.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using TalriNix.SDK.Components;

public static class SceneKit
{
    // Placeholders get their own spots in rows of 26 from the top band of the screen upward,
    // off the level field.
    static int spot;

    /// <summary>Called before each scene builder.</summary>
    public static void Begin() { spot = 0; }

    /// <summary>A named object with a renderer (a blank texture of its name) and a 40x40 BoxCollider.</summary>
    public static GameObject Make(string name, float x, float y, Transform parent = null, float z = 0)
    {
        GameObject go = Art(name, x, y, parent, z);
        go.AddComponent<BoxCollider>().size = new Vector3(40, 40, 1);
        return go;
    }

    /// <summary>A named object with a renderer (a blank texture of its name) and no collider.</summary>
    public static GameObject Art(string name, float x, float y, Transform parent, float z)
    {
        GameObject go = Plain(name, x, y, parent, z);
        go.AddComponent<MeshRenderer>().material.mainTexture = Tex(name);
        return go;
    }

    /// <summary>A named object with neither renderer nor collider.</summary>
    public static GameObject Plain(string name, float x, float y, Transform parent = null, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>Make at the next free spot off the level field.</summary>
    public static GameObject Spot(string name, Transform parent = null)
    {
        int k = spot++;
        return Make(name, -625 + (k % 26) * 50, 375 + (k / 26) * 50, parent);
    }

    /// <summary>A UILabel with a font, parked off screen (the scripts place it).</summary>
    public static UILabel Label(string name, Transform parent = null)
    {
        UILabel l = Plain(name, 0, -5000, parent).AddComponent<UILabel>();
        l.font = new UIFont();
        return l;
    }

    public static Texture2D Tex(string name)
    {
        Texture2D t = new Texture2D(4, 4);
        t.name = name;
        return t;
    }

    public static AudioClip Clip(string name)
    {
        AudioClip c = new AudioClip();
        c.name = name;
        return c;
    }

    /// <summary>The Main Camera (orthographic, size 400, z -10); add the scene's main script to it.</summary>
    public static Camera MainCamera()
    {
        GameObject go = Plain("Main Camera", 0, 0, null, -10);
        go.tag = "MainCamera";
        Camera cam = go.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 400;
        return cam;
    }

    /// <summary>The camera the labels are placed through, looking at its own spot far off the scene.</summary>
    public static Camera UiCamera()
    {
        Camera cam = Plain("ui_camera", 10000, 0, null, -10).AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 400;
        return cam;
    }

    /// <summary>The SDK core with the game's eight locales.</summary>
    public static CoreCmp Core()
    {
        CoreCmp core = Plain("CoreCmp", 0, 0).AddComponent<CoreCmp>();
        core.locales = "ru,de,fr,it,pl,pt,sp,en";
        return core;
    }

    /// <summary>
    /// Fills the public fields of c by field name: pairs ("field", value) set a value first (null
    /// leaves the field as it is); other GameObject / Transform / component fields get a placeholder
    /// at a spot, Texture fields a blank texture, Texture arrays blank textures (their length or
    /// 3), AudioClip fields a named clip. Values and structs are left alone.
    /// </summary>
    public static T Fill<T>(T c, params object[] pairs) where T : Component
    {
        Type type = c.GetType();
        for (int i = 0; i < pairs.Length; i += 2)
            if (pairs[i + 1] != null) type.GetField((string)pairs[i]).SetValue(c, pairs[i + 1]);
        foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.DeclaringType.Assembly != type.Assembly || Array.IndexOf(pairs, f.Name) >= 0) continue;
            object v = Make(f.Name, f.FieldType, f.GetValue(c));
            if (v != null) f.SetValue(c, v);
        }
        return c;
    }

    static object Make(string name, Type t, object old)
    {
        if (t == typeof(GameObject)) return Spot(name);
        if (t == typeof(Transform)) return Spot(name).transform;
        if (typeof(Texture).IsAssignableFrom(t)) return Tex(name);
        if (t == typeof(AudioClip)) return Clip(name);
        if (t.IsArray && typeof(Texture).IsAssignableFrom(t.GetElementType()))
        {
            Array a = Array.CreateInstance(t.GetElementType(), old != null ? ((Array)old).Length : 3);
            for (int i = 0; i < a.Length; i++) a.SetValue(Tex(name + i), i);
            return a;
        }
        if (typeof(Component).IsAssignableFrom(t))
        {
            GameObject go = Spot(name);
            return go.GetComponent(t) ?? go.AddComponent(t);
        }
        return null;
    }
}
