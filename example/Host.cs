// The host's commands (README.md): frames, touch, release, click, call, collide, show, get, prefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public class Host
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// A fresh world with the game's scenes and Resources, PlayerPrefs in prefsFile, the main scene loaded.
    public Host(string prefsFile)
    {
        // A new launch: the game's static events keep no subscriber from an earlier world in this process.
        foreach (FieldInfo f in typeof(AdMob).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly) f.SetValue(null, null);
        EngineHost.Reset(prefsFile);
        Scenes.Register();
        EngineHost.LoadScene(Scenes.Main);
        EngineHost.Frame();
    }

    public string Run(string line)
    {
        string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        switch (w[0])
        {
            case "frames": Frames(int.Parse(w[1])); return "";
            case "touch": EngineHost.SetTouch(w.Length > 3 ? int.Parse(w[3]) : 0, new Vector2(F(w[1]), F(w[2]))); EngineHost.Frame(); return "";
            case "release": EngineHost.ReleaseTouch(w.Length > 1 ? int.Parse(w[1]) : 0); EngineHost.Frame(); return "";
            case "click": Click(Find(w[1])); EngineHost.Frame(); return "";
            case "call": { object r = Call(w[1], w.Skip(2).ToArray()); EngineHost.Frame(); return r == null ? "" : Format(r); }
            case "collide": EngineHost.SendCollision(Find(w[1]), Find(w[2])); EngineHost.Frame(); return "";
            case "show": return Show(Find(w[1]));
            case "get": return Format(Get(w[1]));
            case "prefs": return string.Join("\n", EngineHost.Prefs.OrderBy(p => p.Key).Select(p => p.Key + " = " + Format(p.Value)));
            default: throw new ArgumentException("unknown command " + w[0]);
        }
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++) EngineHost.Frame(1f / 60f);
    }

    /// NGUI's click: the OnClick message to the object, which its UIButton answers with its onClick.
    /// NGUI clicks only what its raycast hits, so an object whose collider is off takes no click.
    public static void Click(GameObject go)
    {
        Collider c = go.GetComponent<Collider>();
        if (c == null || c.enabled) UICamera.Notify(go, "OnClick", null);
    }

    /// An object by its name, or by a path under a named object ("Parent/Child"), as GameObject.Find takes it.
    public static GameObject Find(string name)
    {
        int slash = name.IndexOf('/');
        return EngineHost.FindAny(name) ?? (slash > 0 ? EngineHost.FindAny(name.Substring(0, slash))?.transform.Find(name.Substring(slash + 1))?.gameObject : null)
            ?? throw new ArgumentException("no object named " + name);
    }

    /// Every component in the loaded scenes, active or not.
    public static IEnumerable<Component> Components()
    {
        return EngineHost.AllObjects.SelectMany(g => g.GetComponents<Component>());
    }

    /// The scene's one instance of a type, by its name (with or without namespace).
    public static Component Instance(string typeName)
    {
        return Components().FirstOrDefault(c => c.GetType().Name == typeName || c.GetType().FullName == typeName);
    }

    /// `call Type.Method args` on the scene's instance of Type, or `call Object.Method args` on the object's
    /// component that has the method.
    public static object Call(string target, params string[] args)
    {
        int dot = target.LastIndexOf('.');
        string owner = target.Substring(0, dot), name = target.Substring(dot + 1);
        IEnumerable<Component> candidates = Instance(owner) is Component c ? new[] { c } : Find(owner).GetComponents<Component>();
        foreach (Component comp in candidates)
            foreach (MethodInfo m in comp.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (m.Name != name || args.Length > ps.Length || ps.Skip(args.Length).Any(p => !p.IsOptional)) continue;
                object[] values = ps.Select((p, i) => i < args.Length ? Parse(args[i], p.ParameterType) : p.DefaultValue).ToArray();
                object result = m.Invoke(comp, values);
                if (result is IEnumerator routine && comp is MonoBehaviour mb) { mb.StartCoroutine(routine); return null; }
                return m.ReturnType == typeof(void) ? null : result;
            }
        throw new ArgumentException("no method " + target + " taking " + args.Length + " arguments");
    }

    /// `get Type.member`: a field or property of the scene's instance of Type (or a static one).
    public static object Get(string path)
    {
        int dot = path.LastIndexOf('.');
        string owner = path.Substring(0, dot), name = path.Substring(dot + 1);
        object target = Instance(owner);
        Type type = target?.GetType() ?? AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == owner || t.FullName == owner)
            ?? throw new ArgumentException("no " + owner + " in the scene");
        const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        FieldInfo f = type.GetField(name, all);
        if (f != null) return f.GetValue(target);
        PropertyInfo p = type.GetProperty(name, all) ?? throw new ArgumentException("no member " + path);
        return p.GetValue(target);
    }

    static string Show(GameObject go)
    {
        var lines = new List<string> { go.name + (go.activeInHierarchy ? " active" : go.activeSelf ? " active, under an inactive parent" : " inactive")
            + " at " + go.transform.position + (go.transform.rotation != Quaternion.identity ? " turned " + go.transform.eulerAngles : "") };
        foreach (UILabel l in go.GetComponentsInChildren<UILabel>(true)) lines.Add("  label " + l.name + ": \"" + l.text + "\"");
        foreach (UIBasicSprite s in go.GetComponentsInChildren<UIBasicSprite>(true)) lines.Add("  sprite " + s.name + " fill " + Format(s.fillAmount));
        foreach (SpriteRenderer r in go.GetComponentsInChildren<SpriteRenderer>(true)) lines.Add("  sprite renderer " + r.name + " colour " + r.color);
        foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true)) if (r.sharedMaterial) lines.Add("  renderer " + r.name + " material colour " + r.sharedMaterial.color);
        return string.Join("\n", lines);
    }

    static float F(string s) => float.Parse(s, Inv);

    static object Parse(string s, Type t)
    {
        if (t == typeof(string)) return s;
        if (t == typeof(bool)) return bool.Parse(s);
        if (t == typeof(int)) return int.Parse(s, Inv);
        if (t == typeof(float)) return F(s);
        if (t.IsEnum) return Enum.Parse(t, s);
        if (t == typeof(Color)) { float[] v = s.Split(',').Select(F).ToArray(); return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1f); }
        if (t == typeof(Vector2)) { float[] v = s.Split(',').Select(F).ToArray(); return new Vector2(v[0], v[1]); }
        if (typeof(GameObject) == t) return Find(s);
        if (typeof(Component).IsAssignableFrom(t)) return Find(s).GetComponent(t);
        return Convert.ChangeType(s, t, Inv);
    }

    public static string Format(object v)
    {
        switch (v)
        {
            case null: return "null";
            case float f: return f.ToString("0.###", Inv);
            case string s: return s;
            case Object o when !o: return "null";
            case Object o: return o.name + " (" + o.GetType().Name + ")";
            case IEnumerable e: return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
            default: return Convert.ToString(v, Inv);
        }
    }
}
