// Stand-in for the Unity engine (Unity is the host and cannot run here): coroutines and the things they yield.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal float resumeAt;
        internal int fixedStep;
        internal bool done;
        internal int lastFrame;

        internal Coroutine()
        {
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }

    // Subclasses in this assembly either set done/progressValue or override IsDone/Progress.
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal float progressValue;
        private bool allowActivation = true;

        /// <summary>
        /// Unlike Unity's AsyncOperation, this one has no priority property and no completed event.
        /// </summary>
        public bool isDone
        {
            get { return IsDone(); }
        }

        public float progress
        {
            get { return Progress(); }
        }

        public bool allowSceneActivation
        {
            get { return allowActivation; }
            set { allowActivation = value; }
        }

        internal virtual bool IsDone()
        {
            return done;
        }

        internal virtual float Progress()
        {
            return progressValue;
        }
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal static int fixedSteps;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!Engine.IsLive(owner.gameObject))
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            c.stack.Push(routine);
            running.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in running.Where(c => c.owner == (object)owner && c.routine == routine).ToList())
            {
                End(c);
            }
        }

        internal static void Stop(Coroutine c)
        {
            if (c != null)
            {
                End(c);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running.Where(c => ReferenceEquals(c.owner, owner)).ToList())
            {
                End(c);
            }
        }

        // A coroutine that waits for the ended one goes on at once, as in Unity.
        private static void End(Coroutine c)
        {
            c.done = true;
            c.stack.Clear();
            running.Remove(c);
            foreach (Coroutine waiting in running.Where(w => w.waitingFor == c).ToList())
            {
                if (!waiting.owner.destroyed && Engine.IsLive(waiting.owner.gameObject))
                {
                    Advance(waiting);
                }
            }
        }

        // Runs every coroutine whose wait is over (fixed: only those waiting for a fixed step).
        internal static void Run(bool fixedUpdate)
        {
            foreach (Coroutine c in running.ToList())
            {
                if (c.done || c.lastFrame == Time.frameCount && !fixedUpdate)
                {
                    continue;
                }
                if (c.owner.destroyed)
                {
                    End(c);
                    continue;
                }
                if ((c.waitingFor is WaitForFixedUpdate) != fixedUpdate || !Ready(c))
                {
                    continue;
                }
                Advance(c);
            }
        }

        private static bool Ready(Coroutine c)
        {
            switch (c.waitingFor)
            {
                case null:
                    return true;
                case WaitForSeconds _:
                    return Time.time >= c.resumeAt;
                case WaitForFixedUpdate _:
                    return fixedSteps > c.fixedStep;
                case Coroutine other:
                    return other.done;
                case AsyncOperation op:
                    return op.isDone;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                default:
                    return true;
            }
        }

        private static void Advance(Coroutine c)
        {
            c.waitingFor = null;
            c.lastFrame = Time.frameCount;
            while (!c.done)
            {
                if (c.stack.Count == 0)
                {
                    End(c);
                    return;
                }
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    End(c);
                    return;
                }
                if (c.done)
                {
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is CustomYieldInstruction custom)
                {
                    if (custom.keepWaiting)
                    {
                        c.waitingFor = custom;
                        return;
                    }
                    continue;
                }
                if (current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds wait)
                {
                    c.resumeAt = Time.time + wait.seconds;
                }
                if (current is WaitForFixedUpdate)
                {
                    c.fixedStep = fixedSteps;
                }
                c.waitingFor = current;
                return;
            }
        }
    }
}
