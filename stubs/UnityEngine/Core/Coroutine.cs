// Stand-in for the Unity engine: coroutines and what they yield (YieldInstruction, Coroutine, WaitForEndOfFrame,
// WaitForSeconds in scaled time, WaitForSecondsRealtime, CustomYieldInstruction, AsyncOperation). A coroutine runs to
// its first yield at once, then the player loop resumes it: null and WaitForSeconds after Update on a later frame,
// WaitForEndOfFrame at the end of the frame, a nested Coroutine as soon as that one finishes. An exception ends the
// coroutine and is logged; the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal bool m_Stopped;

        internal Coroutines.Wait m_Wait;
        internal int m_WaitFrame;
        internal int m_WaitEndPhase;
        internal float m_WaitUntil;
        internal object m_WaitOn;
        internal List<Coroutine> m_Waiters;

        internal Coroutine() { }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
        public WaitForEndOfFrame() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset() { }
    }

    /// <summary>Waits the given seconds of unscaled time.</summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_Until;

        public WaitForSecondsRealtime(float time) { m_Until = Time.unscaledTime + time; }

        public override bool keepWaiting => Time.unscaledTime < m_Until;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Action m_Complete;
        bool m_AllowSceneActivation = true;

        internal AsyncOperation() { }

        public bool isDone { get; internal set; }

        public float progress { get; internal set; }

        public bool allowSceneActivation
        {
            get => m_AllowSceneActivation;
            set => m_AllowSceneActivation = value;
        }
    }

    internal static class Coroutines
    {
        internal enum Wait { None, NextFrame, Seconds, Custom, EndOfFrame, Nested, Async }

        static readonly List<Coroutine> s_Running = new List<Coroutine>();
        // Counts end-of-frame phases: a WaitForEndOfFrame yielded during one waits for the next.
        static int s_EndPhase;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_Running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(Coroutine c)
        {
            if (c.m_Done) return;
            c.m_Stopped = true;
            c.m_Done = true;
            s_Running.Remove(c);
        }

        internal static void StopWhere(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Running.ToArray())
                if (match(c)) Stop(c);
        }

        internal static void StopOwnedBy(MonoBehaviour owner) => StopWhere(c => ReferenceEquals(c.m_Owner, owner));

        // Runs the coroutine to its next yield and records what it waits for.
        static void Step(Coroutine c)
        {
            while (true)
            {
                if (c.m_Done) return;
                bool more;
                try
                {
                    more = c.m_Routine.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                    more = false;
                }
                if (c.m_Done) return; // stopped from inside
                if (!more)
                {
                    Finish(c);
                    return;
                }
                if (!Schedule(c, c.m_Routine.Current)) return;
                // the yielded thing is already satisfied: go on at once
            }
        }

        // Returns true when the coroutine may continue at once.
        static bool Schedule(Coroutine c, object yielded)
        {
            c.m_WaitFrame = PlayerLoop.s_FrameCount;
            c.m_WaitOn = null;
            switch (yielded)
            {
                case null:
                    c.m_Wait = Wait.NextFrame;
                    return false;
                case WaitForEndOfFrame _:
                    c.m_Wait = Wait.EndOfFrame;
                    c.m_WaitEndPhase = s_EndPhase;
                    return false;
                case WaitForSeconds w:
                    c.m_Wait = Wait.Seconds;
                    c.m_WaitUntil = Time.time + w.m_Seconds;
                    return false;
                case Coroutine inner:
                    if (inner.m_Done && !inner.m_Stopped) return true;
                    c.m_Wait = Wait.Nested;
                    c.m_WaitOn = inner;
                    if (inner.m_Waiters == null) inner.m_Waiters = new List<Coroutine>();
                    inner.m_Waiters.Add(c);
                    return false;
                case AsyncOperation op:
                    if (op.isDone) return true;
                    c.m_Wait = Wait.Async;
                    c.m_WaitOn = op;
                    return false;
                case CustomYieldInstruction custom:
                    if (!custom.keepWaiting) return true;
                    c.m_Wait = Wait.Custom;
                    c.m_WaitOn = custom;
                    return false;
                case IEnumerator nested:
                    {
                        Coroutine inner = Start(c.m_Owner, nested);
                        return Schedule(c, inner);
                    }
                default:
                    c.m_Wait = Wait.NextFrame;
                    return false;
            }
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            s_Running.Remove(c);
            if (c.m_Waiters == null) return;
            List<Coroutine> waiters = c.m_Waiters;
            c.m_Waiters = null;
            foreach (Coroutine w in waiters)
            {
                if (w.m_Done || w.m_Wait != Wait.Nested || !ReferenceEquals(w.m_WaitOn, c)) continue;
                w.m_Wait = Wait.None;
                Step(w);
            }
        }

        /// <summary>After Update: resumes coroutines waiting on null, WaitForSeconds, custom waits and operations.</summary>
        internal static void RunAfterUpdate()
        {
            int frame = PlayerLoop.s_FrameCount;
            foreach (Coroutine c in s_Running.ToArray())
            {
                if (c.m_Done || c.m_WaitFrame >= frame) continue;
                bool go;
                switch (c.m_Wait)
                {
                    case Wait.NextFrame: go = true; break;
                    case Wait.Seconds: go = Time.time >= c.m_WaitUntil; break;
                    case Wait.Async: go = ((AsyncOperation)c.m_WaitOn).isDone; break;
                    case Wait.Custom:
                        try
                        {
                            go = !((CustomYieldInstruction)c.m_WaitOn).keepWaiting;
                        }
                        catch (Exception e)
                        {
                            Engine.LogException(e);
                            Stop(c);
                            go = false;
                        }
                        break;
                    default: go = false; break;
                }
                if (go)
                {
                    c.m_Wait = Wait.None;
                    Step(c);
                }
            }
        }

        /// <summary>End of frame: resumes coroutines that yielded WaitForEndOfFrame before this point.</summary>
        internal static void RunEndOfFrame()
        {
            int phase = s_EndPhase++;
            foreach (Coroutine c in s_Running.ToArray())
            {
                if (c.m_Done || c.m_Wait != Wait.EndOfFrame || c.m_WaitEndPhase > phase) continue;
                c.m_Wait = Wait.None;
                Step(c);
            }
        }
    }
}
