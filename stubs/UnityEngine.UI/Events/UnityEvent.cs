// Stand-in for the Unity engine's UnityAction delegates and UnityEvent classes (UnityEngine.Events):
// written from the game's calls. Persistent calls (a target, a method name and its static argument, as a
// view's data wires a button or an event trigger to its script; copied with the view) run first, then the runtime listeners (AddListener /
// RemoveAllListeners) in the order they were added, on a snapshot of the list, so a listener that adds
// or removes listeners changes the next Invoke only. An exception thrown by a listener leaves Invoke
// and stops the listeners after it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        // Runtime listeners are not part of what a copy of the object carries.
        [NonSerialized]
        private List<Delegate> m_Calls = new List<Delegate>();

        [Serializable]
        internal class PersistentCall
        {
            public Object target;
            public string methodName;
            public object argument;   // an int or an object of the view (pointed at the copy's), or none
        }

        // What the view's data wires (kept by a copy, its target pointed at the copy's script).
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        internal void AddPersistentCall(Object target, string methodName, object argument = null)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        protected void InvokePersistent()
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (!call.target) continue;
                Type[] signature = call.argument == null ? Type.EmptyTypes : new[] { call.argument.GetType() };
                MethodInfo method = call.target.GetType().GetMethod(call.methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, signature, null);
                if (method != null) method.Invoke(call.target, call.argument == null ? null : new[] { call.argument });
                else Debug.LogWarning("no method " + call.methodName + " on " + call.target.GetType().Name);
            }
        }

        private List<Delegate> Calls
        {
            get { return m_Calls ?? (m_Calls = new List<Delegate>()); }
        }

        protected void AddCall(Delegate call)
        {
            if (call != null)
                Calls.Add(call);
        }

        protected Delegate[] Snapshot()
        {
            return Calls.ToArray();
        }

        public void RemoveAllListeners()
        {
            Calls.Clear();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }

        public void Invoke()
        {
            InvokePersistent();
            foreach (Delegate d in Snapshot())
                ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent();
            foreach (Delegate d in Snapshot())
                ((UnityAction<T0>)d)(arg0);
        }
    }
}
