// Stand-in for Unity's UnityEvent, UnityEvent<T0>, UnityAction and UnityAction<T0>: runtime listeners
// (AddListener) and persistent calls (what an inspector wires up: a target object, a method name and an
// optional fixed argument) that Invoke runs, persistent first.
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

        // The method taking the fixed argument (or the event's) if there is one, else one taking none.
        internal void Invoke(object[] eventArgs)
        {
            if (target == null || string.IsNullOrEmpty(methodName)) return;
            object[] args = hasArgument ? new[] { argument } : eventArgs;
            MethodInfo m = Find(args.Length);
            // When no method of that name takes the given number of arguments, this stub falls
            // back to a parameterless one; in Unity the persistent call's stored mode decides
            // which signature is called.
            if (m == null && (m = Find(0)) != null) args = new object[0];
            if (m == null) { Debug.LogError("UnityEvent: no method " + methodName + " on " + target.GetType().Name); return; }
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        /// <summary>
        /// Matches by name and parameter count only, so the first overload found with that count
        /// wins; Unity also compares parameter types.
        /// </summary>
        MethodInfo Find(int count)
        {
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (m.Name == methodName && m.GetParameters().Length == count) return m;
            return null;
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        // Host-side wiring, as the inspector would do it.
        public void AddPersistentListener(Object target, string methodName) { persistentCalls.Add(new PersistentCall { target = target, methodName = methodName }); }
        public void AddPersistentListener(Object target, string methodName, object argument) { persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, hasArgument = true }); }

        protected void InvokePersistent(object[] args) { foreach (PersistentCall c in persistentCalls.ToArray()) c.Invoke(args); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> calls;
        List<UnityAction> Calls { get { return calls ?? (calls = new List<UnityAction>()); } }
        public void AddListener(UnityAction call) { Calls.Add(call); }
        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (UnityAction c in Calls.ToArray()) c();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> calls;
        List<UnityAction<T0>> Calls { get { return calls ?? (calls = new List<UnityAction<T0>>()); } }
        public void AddListener(UnityAction<T0> call) { Calls.Add(call); }
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> c in Calls.ToArray()) c(arg0);
        }
    }
}
