// Stand-in for Unity's coroutine handle and yield types (the scheduler is in Engine.cs).
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>A running coroutine; Engine resumes it when what it yielded is ready.</summary>
    public sealed partial class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done, endOfFrame;
        internal object wait;           // the last yielded value
        internal int readyFrame;        // earliest frame it may resume in
        internal float until;           // WaitForSeconds / WaitForSecondsRealtime target
        internal Coroutine waiter;      // a coroutine waiting for this one to end

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
        internal void Stop() { done = true; Engine.Coroutines.Remove(this); }
    }

    public sealed class WaitForSeconds : YieldInstruction { public readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForSecondsRealtime : YieldInstruction { public readonly float seconds; public WaitForSecondsRealtime(float time) { seconds = time; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
