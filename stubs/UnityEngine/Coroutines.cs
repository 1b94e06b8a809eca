// Stand-in for the Unity engine (UnityEngine): coroutines (YieldInstruction, Coroutine, WaitForSeconds).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running routine: a stack of nested IEnumerators, resumed by EngineHost.Frame.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        int frame;              // resume on or after this frame
        float until;            // and at or after this (scaled) time
        Coroutine waitFor;      // or when this one is done

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready { get { return waitFor != null ? waitFor.done : Time.frameCount >= frame && Time.time >= until; } }

        internal void Step()
        {
            waitFor = null;
            while (!done)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested) { stack.Push(nested); continue; }
                frame = Time.frameCount + 1;
                until = 0f;
                if (current is Coroutine other) waitFor = other;
                else if (current is WaitForSeconds wait) until = Time.time + wait.seconds;
                return;
            }
        }

        /// <summary>Resumes the routines that are ready (called once a frame).</summary>
        internal static void RunAll()
        {
            foreach (var c in running.ToArray()) if (!c.done && c.Ready) c.Step();
            running.RemoveAll(c => c.done);
        }

        internal static void StopAll(Behaviour owner)
        {
            foreach (var c in running) if (ReferenceEquals(c.owner, owner)) c.done = true;
        }
    }
}
