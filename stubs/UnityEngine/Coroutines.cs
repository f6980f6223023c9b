// Stand-in for Unity's coroutine scheduler and yield instructions (Coroutine, WaitForSeconds, AsyncOperation...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
    // Yielded objects implementing this keep their coroutine waiting while KeepWaiting is true (WWW, AsyncOperation).
    internal interface IYieldWait { bool KeepWaiting { get; } }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal string m_name;
        internal bool m_done, m_finished;
        internal int m_kind, m_frame, m_eof;
        internal float m_until;
        internal object m_wait;
        internal Coroutine() { }
    }

    public class AsyncOperation : YieldInstruction, IYieldWait
    {
        internal bool m_done;
        bool IYieldWait.KeepWaiting { get { return !m_done; } }
    }
}

namespace UnityEngine.StandIn
{
    internal static class Coroutines
    {
        const int NextFrame = 0, Seconds = 1, Nested = 2, EndOfFrame = 3, Wait = 4;
        static readonly List<Coroutine> s_all = new List<Coroutine>();
        static int s_eofSerial;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: the routine is null"); return null; }
            if (!owner.IsAlive || !owner.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_owner = owner, m_routine = routine, m_name = name };
            s_all.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (!c.m_done)
            {
                bool more;
                try { more = c.m_routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (c.m_done) return; // stopped from inside its own step
                if (!more) { Finish(c); return; }
                object y = c.m_routine.Current;
                if (y is IEnumerator e2) y = Start(c.m_owner, e2, null);
                if (y is Coroutine inner && inner.m_finished) continue; // a finished coroutine does not hold the caller
                c.m_frame = Time.frameCount;
                c.m_wait = y;
                c.m_kind = NextFrame;
                if (y is WaitForSeconds w) { c.m_kind = Seconds; c.m_until = Time.time + w.m_seconds; }
                else if (y is WaitForEndOfFrame) { c.m_kind = EndOfFrame; c.m_eof = s_eofSerial; }
                else if (y is Coroutine) c.m_kind = Nested;
                else if (y is IYieldWait || (y != null && IsDoneProperty(y.GetType()) != null)) c.m_kind = Wait;
                return;
            }
        }

        /// <summary>
        /// Any yielded object with a public bool isDone property is polled here until it turns
        /// true. Unity does not inspect arbitrary types this way, and resumes such a yield on the
        /// next frame.
        /// </summary>
        static PropertyInfo IsDoneProperty(Type t)
        {
            PropertyInfo p = t.GetProperty("isDone", BindingFlags.Public | BindingFlags.Instance);
            return p != null && p.PropertyType == typeof(bool) ? p : null;
        }

        static bool KeepWaiting(object y)
        {
            if (y is IYieldWait w) return w.KeepWaiting;
            return !(bool)IsDoneProperty(y.GetType()).GetValue(y);
        }

        static void Finish(Coroutine c)
        {
            c.m_done = c.m_finished = true;
            foreach (Coroutine w in s_all.ToArray())
                if (!w.m_done && w.m_kind == Nested && w.m_wait == c) Advance(w);
        }

        static bool Ready(Coroutine c)
        {
            if (Time.frameCount <= c.m_frame) return false;
            switch (c.m_kind)
            {
                case Seconds: return Time.time + 1e-4f >= c.m_until;
                case Nested: return ((Coroutine)c.m_wait).m_finished;
                case EndOfFrame: return false;
                case Wait: return !KeepWaiting(c.m_wait);
                default: return true;
            }
        }

        // Frame phase after Update: resume coroutines whose wait is over.
        internal static void RunPass()
        {
            foreach (Coroutine c in s_all.ToArray())
                if (!c.m_done && Ready(c)) Advance(c);
            s_all.RemoveAll(c => c.m_done);
        }

        // Frame phase after LateUpdate: resume WaitForEndOfFrame yielded before this phase.
        internal static void RunEndOfFrame()
        {
            int serial = ++s_eofSerial;
            foreach (Coroutine c in s_all.ToArray())
                if (!c.m_done && c.m_kind == EndOfFrame && c.m_eof < serial) Advance(c);
            s_all.RemoveAll(c => c.m_done);
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_all)
                if (!c.m_done && ReferenceEquals(c.m_owner, owner) && match(c)) c.m_done = true;
        }

        internal static void Clear()
        {
            foreach (Coroutine c in s_all) c.m_done = true;
            s_all.Clear();
        }
    }
}
