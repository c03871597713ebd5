// Stand-in for Unity's UnityEvent, UnityEvent<T0>, UnityAction and UnityAction<T0>: runtime listeners
// (AddListener/RemoveListener/RemoveAllListeners) and persistent calls (what an inspector wires up:
// a target object, a method name and an optional fixed argument) that Invoke runs, persistent first.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
        public bool hasArgument;

        // A method with no parameter is called bare; with one, the fixed argument if given, else the event's.
        internal void Invoke(object[] eventArgs)
        {
            if (target == null || string.IsNullOrEmpty(methodName)) return;
            const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            int n = hasArgument ? 1 : eventArgs.Length;
            foreach (MethodInfo m in target.GetType().GetMethods(F))
            {
                if (m.Name != methodName || m.GetParameters().Length != n) continue;
                try { m.Invoke(target, hasArgument ? new[] { argument } : eventArgs); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                return;
            }
            Debug.LogError("UnityEvent: no method " + methodName + " with " + n + " parameter(s) on " + target.GetType().Name);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        // Host-side wiring, as the inspector would do it.
        public void AddPersistentListener(Object target, string methodName) { persistentCalls.Add(new PersistentCall { target = target, methodName = methodName }); }
        public void AddPersistentListener(Object target, string methodName, object argument) { persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, hasArgument = true }); }
        public int GetPersistentEventCount() { return persistentCalls.Count; }

        protected void InvokePersistent(object[] args) { foreach (PersistentCall c in persistentCalls.ToArray()) c.Invoke(args); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (UnityAction c in calls.ToArray()) c();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> c in calls.ToArray()) c(arg0);
        }
    }
}
