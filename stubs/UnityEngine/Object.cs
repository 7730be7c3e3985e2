// Stand-in for Unity's UnityEngine.Object: names, "destroyed equals null", Destroy, DontDestroyOnLoad, Instantiate, FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objName = "";
        internal bool destroyed;

        public virtual string name { get => objName; set => objName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object o) => o is Object other ? this == other : o is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => destroyed ? "null" : $"{name} ({GetType().Name})";

        // Copy of an asset for Instantiate; assets holding arrays or dictionaries deep-copy them.
        protected internal virtual Object CloneAsset() => (Object)MemberwiseClone();

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (obj) EngineHost.destroyQueue.Add((obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.SetScene(SceneManagement.SceneManager.dontDestroyScene, go.isAsset);
        }

        // Enabled components of active objects in the scenes (colliders and renderers have their own `enabled`).
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components of live objects are searched, so asking for GameObject or another
            // non-component type gives an empty array here, unlike Unity, which also returns
            // active GameObjects.
            var found = new List<T>();
            foreach (GameObject g in EngineHost.objects)
                if (g.live)
                    foreach (Component c in g.components)
                        if (c is T t && Enabled(c)) found.Add(t);
            return found.ToArray();
        }

        static readonly Dictionary<Type, PropertyInfo> enabledProperty = new Dictionary<Type, PropertyInfo>();
        static bool Enabled(Component c)
        {
            if (c is Behaviour b) return b.enabled;
            if (!enabledProperty.TryGetValue(c.GetType(), out PropertyInfo p)) enabledProperty[c.GetType()] = p = c.GetType().GetProperty("enabled");
            return p == null || (bool)p.GetValue(c);
        }

        public static Object Instantiate(Object original) => Clone(original, null, false, Vector3.zero, Quaternion.identity);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

        static Object Clone(Object original, Transform parent, bool placed, Vector3 pos, Quaternion rot)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src is null)
            {
                // Every field, serialized or not, is copied shallowly here unless CloneAsset is
                // overridden, unlike Unity, which builds the copy from serialized data only.
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            EngineHost.holdDepth++;
            GameObject root;
            try
            {
                root = CopyTree(src, map);
                root.name = src.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Value is Component c && !(c is Transform)) RepointFields(c, map);
                foreach (var pair in map)
                    if (pair.Value is Component c) c.OnCloned();
                Transform t = root.transform;
                if (parent) t.SetParent(parent, false);
                else if (!placed) { pos = src.transform.position; rot = src.transform.rotation; placed = true; }
                if (placed) { t.position = pos; t.rotation = rot; }
            }
            finally { EngineHost.holdDepth--; }
            EngineHost.FlushAwake();
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeField = src.activeField;
            map[src] = go;
            Transform s = src.transform, t = go.transform;
            map[s] = t;
            t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component copy = c.GetType().Assembly == typeof(Object).Assembly ? (Component)c.MemberwiseCopy() : ScriptCopy(c);
                copy.ResetForClone(go);
                map[c] = copy;
            }
            foreach (Transform child in s.children.ToArray()) CopyTree(child.gameObject, map).transform.SetParent(t, false);
            return go;
        }

        internal object MemberwiseCopy() => MemberwiseClone();

        // A script is built anew (its initializers run) and takes the original's serialized fields, as Unity's Instantiate does.
        static Component ScriptCopy(Component c)
        {
            var copy = (Component)Activator.CreateInstance(c.GetType(), true);
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        f.SetValue(copy, f.GetValue(c));
            if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
            return copy;
        }

        // Points references into the copied hierarchy at the copies; arrays, lists and [Serializable] objects are copied, as Unity's serializer does.
        static void RepointFields(object obj, Dictionary<Object, Object> map)
        {
            for (Type t = obj.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.FieldType.IsPrimitive && f.FieldType != typeof(string))
                        f.SetValue(obj, CopyValue(f.GetValue(obj), map, 0));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object copy) ? copy : o;
                case Array a:
                    var arr = (Array)a.Clone();
                    if (!a.GetType().GetElementType().IsValueType)
                        for (int i = 0; i < arr.Length; i++) arr.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                    return arr;
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var l = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in list) l.Add(CopyValue(e, map, depth + 1));
                    return l;
            }
            Type type = v.GetType();
            if (depth > 7 || type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(object).Assembly || v is Delegate) return v;
            object c = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
            for (Type t = type; t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.FieldType.IsPrimitive) f.SetValue(c, CopyValue(f.GetValue(c), map, depth + 1));
            return c;
        }
    }
}
