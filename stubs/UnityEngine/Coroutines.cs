// Stand-in for Unity's engine: coroutines and the yield instructions. Host steps each running
// coroutine once per frame, after Update.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>A yield that waits while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;

        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate) => this.predicate = predicate;

        public override bool keepWaiting => predicate();
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float until;

        /// <summary>
        /// The end time is fixed here, when the instruction is made, and is read from
        /// Time.unscaledTime; Unity's own class reads Time.realtimeSinceStartup instead.
        /// </summary>
        public WaitForSecondsRealtime(float seconds) => until = Time.unscaledTime + seconds;

        public override bool keepWaiting => Time.unscaledTime < until;
    }

    /// <summary>A running routine: the enumerator given to StartCoroutine and the ones it nests.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int lastStepFrame = -1;
        // What the routine waits on: a time, an end of frame, a custom instruction or another coroutine.
        internal float resumeAt = float.MinValue;
        internal bool waitEndOfFrame;
        internal CustomYieldInstruction waitCustom;
        internal Coroutine waitCoroutine;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }

        internal bool Waiting(bool endOfFrame)
        {
            if (waitEndOfFrame)
                return !endOfFrame;
            if (Time.time < resumeAt)
                return true;
            if (waitCoroutine != null && !waitCoroutine.done)
                return true;
            return waitCustom != null && waitCustom.keepWaiting;
        }

        /// <summary>Runs the routine up to its next yield; nested enumerators run inside it.</summary>
        internal void Step()
        {
            lastStepFrame = Time.frameCount;
            resumeAt = float.MinValue;
            waitEndOfFrame = false;
            waitCustom = null;
            waitCoroutine = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    done = true;
                    Debug.LogException(e);
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w:
                        resumeAt = Time.time + w.seconds;
                        return;
                    case WaitForEndOfFrame _:
                        waitEndOfFrame = true;
                        return;
                    case CustomYieldInstruction c:
                        if (c.keepWaiting)
                        {
                            waitCustom = c;
                            return;
                        }
                        continue;
                    case Coroutine c:
                        if (c.done)
                            continue;
                        waitCoroutine = c;
                        return;
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    default:
                        return;
                }
            }
            done = true;
        }
    }
}
