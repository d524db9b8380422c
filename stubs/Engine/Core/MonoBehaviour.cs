// Engine stand-in for Unity's MonoBehaviour, coroutines, yield instructions and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; } = true;
        public event Action<AsyncOperation> completed { add { if (isDone) value(this); else onCompleted += value; } remove { onCompleted -= value; } }
        Action<AsyncOperation> onCompleted;
        protected void InvokeCompleted() { var c = onCompleted; onCompleted = null; c?.Invoke(this); }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly MonoBehaviour owner;
        internal object waitingFor;
        internal float waitUntil;
        internal bool done;
        int steppedInFrame = -1;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        bool Ready(bool endOfFrame)
        {
            switch (waitingFor)
            {
                case null: return !endOfFrame;
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= waitUntil;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                default: return !endOfFrame;
            }
        }

        // Runs the routine until its next yield. Nested enumerators run at once, as in Unity.
        internal void Step(bool endOfFrame)
        {
            // A routine goes on at most once a frame: one started in this frame's Update waits for the next.
            if (done || (steppedInFrame == Time.frameCount && !(waitingFor is WaitForEndOfFrame)) || !Ready(endOfFrame)) return;
            steppedInFrame = Time.frameCount;
            waitingFor = null;
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, owner); done = true; return; }
                if (!more) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                if (y is WaitForSeconds w) waitUntil = Time.time + w.seconds;
                waitingFor = y;
                if (y is AsyncOperation op && op.isDone) { waitingFor = null; continue; }
                return;
            }
            done = true;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<(string method, float at, float repeat)> invokes = new List<(string, float, float)>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
            var c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.Step(false);
            if (c.done) coroutines.Remove(c);
            return c;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) { routine.done = true; coroutines.Remove(routine); } }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in coroutines.Where(c => c.stack.Contains(routine)).ToList()) StopCoroutine(c);
        }
        public void StopAllCoroutines() { foreach (var c in coroutines) c.done = true; coroutines.Clear(); }

        public void Invoke(string methodName, float time) => invokes.Add((methodName, Time.time + time, -1f));
        /// <summary>
        /// A repeat rate of zero or less is stored and later fires once, as a plain Invoke would;
        /// Unity throws a UnityException for such a rate.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) => invokes.Add((methodName, Time.time + time, repeatRate));
        public void CancelInvoke() => invokes.Clear();
        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.method == methodName);
        public bool IsInvoking(string methodName) => invokes.Any(i => i.method == methodName);

        public static void print(object message) => Debug.Log(message);

        internal void RunDueInvokes()
        {
            for (int i = 0; i < invokes.Count; i++)
            {
                var inv = invokes[i];
                if (inv.at > Time.time) continue;
                if (inv.repeat > 0) invokes[i] = (inv.method, inv.at + inv.repeat, inv.repeat);
                else invokes.RemoveAt(i--);
                // A method name with no match is passed over in silence, since PlayerLoop.Call
                // gives null then; Unity logs a warning that the method couldn't be called.
                PlayerLoop.Call(this, inv.method);
                if (destroyed) return;
            }
        }

        internal void StepCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (destroyed || !gameObject.activeInHierarchy) return;
                c.Step(endOfFrame);
                if (c.done) coroutines.Remove(c);
            }
        }
    }
}
