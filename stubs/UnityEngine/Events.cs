// Stand-in for Unity's engine: UnityEngine.Events. A UnityEvent keeps the listeners added at run
// time and calls them in order, and names the calls the inspector set.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected readonly List<System.Delegate> listeners = new List<System.Delegate>();

        /// <summary>The calls set in the inspector (HostTables.Listeners): the target and "Method [argument]".</summary>
        public readonly List<(Object target, string call)> PersistentCalls = new List<(Object, string)>();

        public void RemoveAllListeners() => listeners.Clear();

        /// <summary>The listeners as they are when the call starts; changes made by a listener count from the next call.</summary>
        protected System.Delegate[] Snapshot() => listeners.ToArray();
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (System.Delegate call in Snapshot())
                ((UnityAction)call)();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (System.Delegate call in Snapshot())
                ((UnityAction<T0>)call)(arg0);
        }
    }
}
