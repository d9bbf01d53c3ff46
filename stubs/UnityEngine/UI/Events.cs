// Stand-in for the Unity engine: UnityEngine.Events (UnityAction, UnityEventBase, UnityEvent, UnityEvent<T0>).
// Only runtime listeners exist here (no inspector-wired persistent calls). Invoke calls the listeners that were
// registered when it started, in the order they were added; a listener's exception goes to the caller.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<System.Delegate> listeners = new List<System.Delegate>();

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        internal void Add(System.Delegate call)
        {
            listeners.Add(call);
        }

        internal System.Delegate[] Snapshot()
        {
            return listeners.ToArray();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public UnityEvent() { }

        public void AddListener(UnityAction call)
        {
            Add(call);
        }

        public void Invoke()
        {
            foreach (System.Delegate d in Snapshot())
                ((UnityAction)d)();
        }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public UnityEvent() { }

        public void AddListener(UnityAction<T0> call)
        {
            Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (System.Delegate d in Snapshot())
                ((UnityAction<T0>)d)(arg0);
        }
    }
}
