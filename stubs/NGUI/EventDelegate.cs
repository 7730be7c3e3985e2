// Stand-in for NGUI's EventDelegate: a callback kept in a list (button onClick, slider onChange, tween onFinished),
// either a plain delegate or the inspector's form, a MonoBehaviour target with a method name and parameters.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    [Serializable]
    public class Parameter
    {
        public UnityEngine.Object obj;
        public string field;
        object mValue;

        public Parameter() { }
        public Parameter(UnityEngine.Object obj, string field) { this.obj = obj; this.field = field; }
        public Parameter(object val) { mValue = val; }

        // A fixed value, else the named field or property of obj, else obj itself.
        public object value
        {
            get
            {
                if (mValue != null) return mValue;
                if (obj != null && !string.IsNullOrEmpty(this.field))
                {
                    Type t = obj.GetType();
                    PropertyInfo p = t.GetProperty(this.field);
                    return p != null ? p.GetValue(obj) : t.GetField(this.field)?.GetValue(obj);
                }
                return obj;
            }
            set => mValue = value;
        }
    }

    public delegate void Callback();

    MonoBehaviour mTarget;
    string mMethodName;
    Parameter[] mParameters;
    public bool oneShot;
    Callback mRawCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { Set(call); }
    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

    public MonoBehaviour target { get => mTarget; set { mTarget = value; mRawCallback = null; } }
    public string methodName { get => mMethodName; set { mMethodName = value; mRawCallback = null; } }

    public Parameter[] parameters
    {
        get
        {
            if (mParameters == null && mTarget != null && !string.IsNullOrEmpty(mMethodName))
            {
                MethodInfo m = FindMethod();
                mParameters = m == null ? new Parameter[0] : m.GetParameters().Select(_ => new Parameter()).ToArray();
            }
            return mParameters;
        }
    }

    public bool isValid => mRawCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName));

    // A delegate on a MonoBehaviour is kept as target + method name (so Instantiate re-points it), others as they are.
    void Set(Callback call)
    {
        if (call.Target is MonoBehaviour mb) { mTarget = mb; mMethodName = call.Method.Name; }
        else mRawCallback = call;
    }

    void Set(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    MethodInfo FindMethod()
    {
        int count = mParameters?.Length ?? -1;
        for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(x => x.Name == mMethodName && (count < 0 || x.GetParameters().Length == count));
            if (m != null) return m;
        }
        return null;
    }

    public bool Execute()
    {
        if (mRawCallback != null) { mRawCallback(); return true; }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        MethodInfo m = FindMethod();
        if (m == null) { Debug.LogError($"EventDelegate: {mTarget.GetType()} has no method {mMethodName}"); return false; }
        object[] args = mParameters == null || mParameters.Length == 0 ? null : mParameters.Select(p => p.value).ToArray();
        m.Invoke(mTarget, BindingFlags.DoNotWrapExceptions, null, args, null);
        return true;
    }

    public override string ToString() => mRawCallback != null ? mRawCallback.Method.Name : mTarget != null ? mTarget.GetType() + "." + mMethodName : "[delegate]";

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null) del.Execute();
            if (i >= list.Count) break;
            if (list[i] != del) continue;
            if (del != null && del.oneShot) { list.RemoveAt(i); continue; }
            ++i;
        }
    }

    public static bool IsValid(List<EventDelegate> list) => list != null && list.Any(d => d != null && d.isValid);

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        var del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot = false)
    {
        var del = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot = false)
    {
        ev.oneShot = oneShot;
        list.Add(ev);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        int i = list.FindIndex(d => d != null && (d.mRawCallback == callback ||
            (callback.Target is MonoBehaviour mb && d.mTarget == mb && d.mMethodName == callback.Method.Name)));
        if (i >= 0) list.RemoveAt(i);
        return i >= 0;
    }
}
