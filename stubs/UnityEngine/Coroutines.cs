// Stand-ins for Unity's coroutine types: Coroutine and the yield instructions, run by the stand-in's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using EngineStandIn;

namespace UnityEngine
{
    public class YieldInstruction
    {
        // Asked once a frame, in the coroutine phase, while a coroutine waits on this instruction.
        internal virtual bool Ready(Coroutine waiter) { return Host.FrameCount > waiter.yieldFrame; }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }

        internal override bool Ready(Coroutine waiter) { return Time.time >= waiter.yieldTime + seconds && Host.FrameCount > waiter.yieldFrame; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
        internal override bool Ready(Coroutine waiter) { return Host.InEndOfFrame || Host.FrameCount > waiter.yieldFrame; }
    }

    /// <summary>
    /// This stub has no fixed-update step: the inherited Ready resumes the waiter in the next
    /// frame's coroutine phase, as a yield of null would, where Unity resumes it after FixedUpdate.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;

        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }

        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }

        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }

        public override bool keepWaiting { get { return predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> doneWhen = () => true;
        bool completedFired;

        public bool isDone { get { return doneWhen(); } }
        /// <summary>
        /// Progress jumps from 0 to 1 in this stub, where Unity reports the fraction done while
        /// loading.
        /// </summary>
        public virtual float progress { get { return isDone ? 1f : 0f; } }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }

        /// <summary>
        /// A plain event here: a handler added after FireCompleted has run is never called, whereas
        /// Unity calls a handler added after completion at once.
        /// </summary>
        public event Action<AsyncOperation> completed;

        internal void FireCompleted()
        {
            if (completedFired) return;
            completedFired = true;
            completed?.Invoke(this);
        }

        internal override bool Ready(Coroutine waiter) { return isDone; }
    }

    // A running coroutine: a stack of enumerators (a nested IEnumerator runs on top of its caller).
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator first;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal int yieldFrame;
        internal float yieldTime;
        internal string methodName;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            first = routine;
            stack.Push(routine);
        }

        internal bool Runs(IEnumerator routine) { return ReferenceEquals(first, routine); }

        internal override bool Ready(Coroutine waiter) { return done; }

        internal bool WaitsForEndOfFrame { get { return waitingOn is WaitForEndOfFrame; } }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        // Runs until the next yield that has to wait.
        internal void Step()
        {
            while (!done)
            {
                if (waitingOn != null)
                {
                    var instruction = waitingOn as YieldInstruction;
                    if (instruction != null ? !instruction.Ready(this) : Host.FrameCount <= yieldFrame) return;
                    waitingOn = null;
                }
                var top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) Stop();
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingOn = current ?? NextFrame;
                yieldFrame = Host.FrameCount;
                yieldTime = Time.time;
                return;
            }
        }

        static readonly object NextFrame = new object();
    }
}
