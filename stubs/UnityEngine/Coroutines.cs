// Stand-in for Unity's coroutine types: YieldInstruction, WaitForEndOfFrame, WaitForSecondsRealtime, Coroutine, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float waitTime;
        float until = -1;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < until;
                if (!wait) until = -1;
                return wait;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        // Set by a web request's worker thread: read fresh on every call, as Unity's is.
        volatile bool done;
        public bool isDone { get => done; internal set => done = value; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        int yieldFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; this.routine = routine; this.methodName = methodName;
            stack.Push(routine);
        }

        internal bool AtEndOfFrame => waitingFor is WaitForEndOfFrame;

        // Whether the awaited thing has come (checked after Update, or at the end of the frame for WaitForEndOfFrame).
        internal bool Ready => waitingFor switch
        {
            WaitForEndOfFrame _ => yieldFrame <= Time.frameCount,
            AsyncOperation op => op.isDone,
            Coroutine c => c.done,
            _ => yieldFrame < Time.frameCount,
        };

        // Runs the routine (and the enumerators it yields, nested) up to its next yield.
        internal void Step()
        {
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Stop(); return; }
                if (!more) { stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                waitingFor = top.Current;
                yieldFrame = Time.frameCount;
                return;
            }
            Stop();
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
            EngineHost.coroutines.Remove(this);
        }
    }
}
