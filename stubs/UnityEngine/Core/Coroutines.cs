// Stands in for Unity's engine: coroutines and yield instructions (Coroutine, WaitForSeconds, WaitUntil, AsyncOperation, ...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    /// <summary>A background operation; engine parts set isDone when they finish.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;          // what the coroutine waits for
        internal float m_ResumeTime;     // for WaitForSeconds
        internal int m_SteppedFrame = -1;
        internal bool m_Done;
    }

    /// <summary>The coroutine scheduler driven by EngineLoop.</summary>
    internal static class Coroutines
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { m_Owner = owner };
            co.m_Stack.Push(routine);
            all.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in all.Where(c => c.m_Owner == (object)owner && which(c)).ToList()) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Stack.Clear();
            all.Remove(co);
        }

        /// <summary>Runs the coroutine until its next yield that must wait.</summary>
        static void Advance(Coroutine co)
        {
            co.m_SteppedFrame = EngineLoop.FrameCount;
            co.m_Wait = null;
            while (!co.m_Done && co.m_Stack.Count > 0)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.m_Done) return; // stopped from inside itself
                if (!more) { co.m_Stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.m_Stack.Push(nested); continue; }
                if (y is WaitForSeconds w) co.m_ResumeTime = Time.time + w.m_Seconds;
                co.m_Wait = y;
                // A custom yield runs as a nested routine: one that need not wait goes on at once.
                if (y is CustomYieldInstruction && Ready(co)) continue;
                return;
            }
            Finish(co);
        }

        static bool Ready(Coroutine co)
        {
            switch (co.m_Wait)
            {
                case WaitForSeconds _: return Time.time >= co.m_ResumeTime - 1e-4f;
                case CustomYieldInstruction c:
                    try { return !c.keepWaiting; }
                    catch (Exception e) { Debug.LogException(e); Finish(co); return false; }
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.m_Done;
                // WaitForFixedUpdate also falls to this case, so it resumes at the next frame's
                // coroutine step because this loop has no physics phase; Unity resumes it after
                // the next FixedUpdate.
                default: return true;
            }
        }

        /// <summary>Resumes every coroutine whose wait is over (endOfFrame: only those waiting for the end of the frame).</summary>
        internal static void StepAll(bool endOfFrame)
        {
            foreach (Coroutine co in all.ToList())
            {
                if (co.m_Done || !Object.Alive(co.m_Owner)) continue;
                bool eof = co.m_Wait is WaitForEndOfFrame;
                if (endOfFrame != eof) continue;
                if (!eof && co.m_SteppedFrame == EngineLoop.FrameCount) continue;
                if (Ready(co)) Advance(co);
            }
        }
    }
}
