// Stand-in for UnityEngine.Events: UnityEvent, UnityEvent<T0>, UnityEventBase and the UnityAction
// delegates. Persistent listeners are the ones a scene or prefab would hold; the start adds them
// with AddPersistentListener.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> mPersistent = new List<Delegate>();
        [NonSerialized] protected readonly List<Delegate> mRuntime = new List<Delegate>();

        public int GetPersistentEventCount() => mPersistent.Count;
        public void RemoveAllListeners() { mRuntime.Clear(); }

        protected Delegate[] Calls()
        {
            Delegate[] calls = new Delegate[mPersistent.Count + mRuntime.Count];
            mPersistent.CopyTo(calls, 0);
            mRuntime.CopyTo(calls, mPersistent.Count);
            return calls;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { mRuntime.Add(call); }
        public void RemoveListener(UnityAction call) { mRuntime.Remove(call); }
        /// <summary>
        /// Unity's UnityEvent has no such member; its persistent listeners come from serialized
        /// scene or prefab data, or from the editor-only UnityEventTools.
        /// </summary>
        public void AddPersistentListener(UnityAction call) { mPersistent.Add(call); }

        public void Invoke()
        {
            foreach (Delegate call in Calls())
            {
                ((UnityAction)call)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { mRuntime.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { mRuntime.Remove(call); }
        public void AddPersistentListener(UnityAction<T0> call) { mPersistent.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in Calls())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
