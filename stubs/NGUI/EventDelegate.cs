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
        public object value;
    }

    public delegate void Callback();

    MonoBehaviour mTarget;
    string mMethodName;
    Parameter[] mParameters;
    Callback mRawCallback;

    // A delegate on a MonoBehaviour is kept as target + method name (so Instantiate re-points it), others as they are.
    public EventDelegate(Callback call)
    {
        if (call.Target is MonoBehaviour mb) { mTarget = mb; mMethodName = call.Method.Name; }
        else mRawCallback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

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

    void Execute()
    {
        if (mRawCallback != null) { mRawCallback(); return; }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return;
        MethodInfo m = FindMethod();
        if (m == null) { Debug.LogError($"EventDelegate: {mTarget.GetType()} has no method {mMethodName}"); return; }
        object[] args = mParameters == null || mParameters.Length == 0 ? null : mParameters.Select(p => p.value).ToArray();
        m.Invoke(mTarget, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate del in list.ToArray()) del?.Execute();
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev) => list.Add(ev);
}
