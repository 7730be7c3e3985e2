// Stand-in for Unity's Component, Behaviour and MonoBehaviour: lifecycle callbacks by reflection, enabled, coroutines, messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => owner.SendMessage(methodName, value, options);

        internal void Attach(GameObject go)
        {
            owner = go;
            go.components.Add(this);
            if (this is MonoBehaviour m) EngineHost.behaviours.Add(m);
            if (this is Behaviour b) EngineHost.Created(b);
        }

        // Engine state of a MemberwiseClone'd component is reset before it joins its new object.
        internal virtual void ResetForClone(GameObject go) => Attach(go);

        // After Instantiate copied and re-pointed this component (DATA's components re-register or deep-copy here).
        protected internal virtual void OnCloned() { }
    }

    public class Behaviour : Component
    {
        bool enabledField = true;
        internal bool awoken;

        public bool enabled
        {
            get => enabledField;
            set
            {
                if (value == enabledField) return;
                enabledField = value;
                if (!awoken || !gameObject.live) return;
                if (value) EngineEnable(); else EngineDisable();
            }
        }
        public bool isActiveAndEnabled => enabledField && gameObject.activeInHierarchy;

        internal override void ResetForClone(GameObject go) { awoken = false; base.ResetForClone(go); }

        // Engine hooks: MonoBehaviour calls the script's methods; engine behaviours (AudioSource…) may override.
        internal virtual void EngineAwake() { }
        internal virtual void EngineEnable() { }
        internal virtual void EngineDisable() { }
        internal virtual void EngineDestroy() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        public static void print(object message) => Debug.Log(message);

        internal override void ResetForClone(GameObject go) { started = false; coroutines = new List<Coroutine>(); base.ResetForClone(go); }
        internal override void EngineAwake() => Call("Awake");
        internal override void EngineEnable() => Call("OnEnable");
        internal override void EngineDisable() => Call("OnDisable");
        internal override void EngineDestroy() => Call("OnDestroy");

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // A method of the script by name (private ones and those of base scripts too), with no or one parameter.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        // Calls a script method as Unity does (exceptions are logged; an IEnumerator result runs as a coroutine).
        internal bool Call(string name, object arg = null)
        {
            MethodInfo m = FindMethod(GetType(), name);
            if (m == null) return false;
            if (arg != null && m.GetParameters().Length == 0)
                m = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { arg.GetType() }, null) ?? m;
            try
            {
                object r = m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
                if (r is IEnumerator e) StartCoroutine(e);
            }
            catch (Exception ex) { Debug.LogException(ex); }
            return true;
        }

        internal bool Has(string name) => FindMethod(GetType(), name) != null;

        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = FindMethod(GetType(), methodName);
            var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Begin(e, methodName);
        }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (!gameObject.live)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine, methodName);
            coroutines.Add(c);
            EngineHost.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopCoroutine(string methodName) { foreach (Coroutine c in coroutines.ToArray()) if (c.methodName == methodName) c.Stop(); }
        public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToArray()) c.Stop(); }
    }
}
