// Blank placeholders for what a scene only needs to hold (windows, labels, art, sounds), and Unity's serialization defaults.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Blank
{
    /// Fills what the builders left empty in every component of the scene being built.
    public static void FillScene()
    {
        foreach (Component c in Host.Components().ToList())
            if (c is MonoBehaviour) Fill(c, c.gameObject);
    }

    /// Fills obj's serialized fields that are still empty; placeholder objects go under owner.
    public static void Fill(object obj, GameObject owner)
    {
        for (Type t = obj.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                object v = f.GetValue(obj);
                if (v is Object o ? (bool)o : v != null) { if (IsSerializableClass(f.FieldType)) Fill(v, owner); continue; }
                f.SetValue(obj, Make(f.FieldType, f.Name, owner));
            }
    }

    static bool IsSerializableClass(Type t) =>
        t.IsClass && t.IsDefined(typeof(SerializableAttribute)) && t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(t);

    public static object Make(Type t, string name, GameObject owner)
    {
        if (t == typeof(string)) return "";
        if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
        if (t.IsGenericType && typeof(IList).IsAssignableFrom(t)) return Activator.CreateInstance(t);
        if (IsSerializableClass(t)) { object v = Activator.CreateInstance(t); Fill(v, owner); return v; }
        if (t == typeof(GameObject)) return Child(owner, name);
        if (t == typeof(Transform)) return Child(owner, name).transform;
        if (t == typeof(Material)) return Scenes.Mat(name);
        if (t == typeof(Texture) || t == typeof(Texture2D)) return new Texture2D(4, 4) { name = name };
        if (t == typeof(Sprite)) return Scenes.BlankSprite(name);
        if (t == typeof(AudioClip)) return Scenes.Clip(name);
        if (t == typeof(Mesh)) return new Mesh { name = name };
        // Engine and NGUI components: a child object holding one. The game's own classes are wired by the builders.
        if (typeof(Component).IsAssignableFrom(t) && (t.Assembly == typeof(Object).Assembly || t.Name.StartsWith("UI") || t.Name.StartsWith("Tween")))
            return Child(owner, name).AddComponent(t);
        return null;
    }

    static GameObject Child(GameObject owner, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(owner.transform, false);
        return go;
    }
}
