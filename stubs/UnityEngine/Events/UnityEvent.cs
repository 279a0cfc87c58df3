// Stand-in for the Unity engine (Unity is the host and cannot run here): UnityEvent and UnityAction.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        // Runtime listeners are not serialized: a copy made by Instantiate starts without them, as in Unity.
        [NonSerialized]
        private List<Delegate> calls;

        internal List<Delegate> Calls
        {
            get { return calls ?? (calls = new List<Delegate>()); }
        }

        public void RemoveAllListeners()
        {
            Calls.Clear();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            Calls.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            Calls.Remove(call);
        }

        public void Invoke()
        {
            foreach (Delegate call in Calls.ToArray())
            {
                ((UnityAction)call)();
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            Calls.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            Calls.Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in Calls.ToArray())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
