// Stand-in for Unity's coroutine machinery: Coroutine, YieldInstruction, WaitForSeconds(Realtime), WaitForEndOfFrame,
// WaitForFixedUpdate, WaitUntil, WaitWhile, CustomYieldInstruction, AsyncOperation; resumed by EngineLoop's frame phases.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal WaitKind m_Wait;
        internal int m_ResumeFrame;
        internal double m_ResumeTime;
        internal object m_WaitOn;

        internal enum WaitKind { None, NextFrame, Seconds, EndOfFrame, FixedUpdate, Coroutine, Async }

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_MethodName = methodName;
            m_Stack.Push(routine);
        }

        internal void Finish()
        {
            if (m_Done) return;
            m_Done = true;
            m_Stack.Clear();
            if (m_Owner.m_Coroutines != null) m_Owner.m_Coroutines.Remove(this);
        }
    }

    internal static class CoroutineRunner
    {
        // Runs the coroutine until its next yield, then records what it waits for.
        internal static void Step(Coroutine co)
        {
            int guard = 0;
            while (!co.m_Done)
            {
                if (co.m_Owner.m_Destroyed || co.m_Owner.m_GameObject == null || !co.m_Owner.m_GameObject.IsLive) { co.Finish(); return; }
                if (++guard > 100000) { EngineLoop.ReportException(new InvalidOperationException("Coroutine nested too deep")); co.Finish(); return; }
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { EngineLoop.ReportException(e); co.Finish(); return; }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { co.Finish(); return; }
                    continue;
                }
                object y = top.Current;
                co.m_WaitOn = null;
                if (y == null) { co.m_Wait = Coroutine.WaitKind.NextFrame; co.m_ResumeFrame = Time.frameCount + 1; return; }
                IEnumerator nested = y as IEnumerator;
                if (nested != null) { co.m_Stack.Push(nested); continue; }
                WaitForSeconds ws = y as WaitForSeconds;
                if (ws != null)
                {
                    co.m_Wait = Coroutine.WaitKind.Seconds;
                    co.m_ResumeTime = Time.s_Time + ws.m_Seconds;
                    co.m_ResumeFrame = Time.frameCount + 1;
                    return;
                }
                if (y is WaitForEndOfFrame) { co.m_Wait = Coroutine.WaitKind.EndOfFrame; co.m_ResumeFrame = EngineLoop.s_InEndOfFrame ? Time.frameCount + 1 : Time.frameCount; return; }
                if (y is WaitForFixedUpdate) { co.m_Wait = Coroutine.WaitKind.FixedUpdate; co.m_ResumeFrame = Time.frameCount + (EngineLoop.s_PhaseAfterFixed ? 1 : 0); return; }
                Coroutine other = y as Coroutine;
                if (other != null) { co.m_Wait = Coroutine.WaitKind.Coroutine; co.m_WaitOn = other; return; }
                AsyncOperation op = y as AsyncOperation;
                if (op != null) { co.m_Wait = Coroutine.WaitKind.Async; co.m_WaitOn = op; return; }
                co.m_Wait = Coroutine.WaitKind.NextFrame;
                co.m_ResumeFrame = Time.frameCount + 1;
                return;
            }
        }

        internal static bool Ready(Coroutine co, Coroutine.WaitKind phase)
        {
            switch (co.m_Wait)
            {
                case Coroutine.WaitKind.NextFrame: return phase == Coroutine.WaitKind.NextFrame && Time.frameCount >= co.m_ResumeFrame;
                case Coroutine.WaitKind.Seconds: return phase == Coroutine.WaitKind.NextFrame && Time.frameCount >= co.m_ResumeFrame && Time.s_Time + 1E-7 >= co.m_ResumeTime;
                case Coroutine.WaitKind.EndOfFrame: return phase == Coroutine.WaitKind.EndOfFrame && Time.frameCount >= co.m_ResumeFrame;
                case Coroutine.WaitKind.FixedUpdate: return phase == Coroutine.WaitKind.FixedUpdate && Time.frameCount >= co.m_ResumeFrame;
                case Coroutine.WaitKind.Coroutine: return phase == Coroutine.WaitKind.NextFrame && ((Coroutine)co.m_WaitOn).m_Done;
                case Coroutine.WaitKind.Async: return phase == Coroutine.WaitKind.NextFrame && ((AsyncOperation)co.m_WaitOn).isDone;
                default: return false;
            }
        }

        // Resumes every coroutine whose wait ends in this phase.
        internal static void Resume(Coroutine.WaitKind phase)
        {
            List<Coroutine> all = EngineLoop.s_Coroutines;
            Coroutine[] snapshot = all.ToArray();
            foreach (Coroutine co in snapshot)
            {
                if (co.m_Done) continue;
                if (Ready(co, phase)) Step(co);
            }
            all.RemoveAll(c => c.m_Done);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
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

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double m_WaitUntil = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0) m_WaitUntil = Time.s_Realtime + waitTime;
                bool wait = Time.s_Realtime + 1E-7 < m_WaitUntil;
                if (!wait) m_WaitUntil = -1;
                return wait;
            }
        }
        public override void Reset() { m_WaitUntil = -1; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    // An operation that completes on a later frame (scene loads, Resources.LoadAsync...). `completed` fires when it is done;
    // a handler added after that is called at once, as in Unity.
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        internal Action m_Work;
        internal int m_DueFrame;
        Action<AsyncOperation> m_Completed;

        public bool isDone { get { return m_IsDone; } }
        /// <summary>
        /// Progress is only ever 0 or 1 in this stub, unlike Unity, which reports values in between
        /// while the operation runs.
        /// </summary>
        public float progress { get { return m_IsDone ? 1f : 0f; } }
        /// <summary>
        /// Priority is stored but never read in this stub; in Unity it orders pending async
        /// operations.
        /// </summary>
        public int priority { get; set; }
        /// <summary>
        /// Complete never checks this flag, so an operation finishes even when it is false; in
        /// Unity, false holds a scene load short of done, with progress stopping at 0.9, until the
        /// flag is set back to true.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (m_IsDone) { try { value(this); } catch (Exception e) { EngineLoop.ReportException(e); } }
                else m_Completed += value;
            }
            remove { m_Completed -= value; }
        }

        internal AsyncOperation() { }

        internal static T Schedule<T>(T op, Action work) where T : AsyncOperation
        {
            op.m_Work = work;
            // Every operation falls due on the next frame in this stub, whatever its work is,
            // unlike Unity, where the time taken depends on the load.
            op.m_DueFrame = Time.frameCount + 1;
            EngineLoop.s_AsyncOps.Add(op);
            return op;
        }

        internal void Complete()
        {
            if (m_IsDone) return;
            try { if (m_Work != null) m_Work(); } catch (Exception e) { EngineLoop.ReportException(e); }
            m_IsDone = true;
            Action<AsyncOperation> c = m_Completed;
            m_Completed = null;
            if (c != null)
                foreach (Action<AsyncOperation> h in c.GetInvocationList())
                {
                    try { h(this); } catch (Exception e) { EngineLoop.ReportException(e); }
                }
        }
    }
}
