// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;
using StandIn;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject mGameObject;
        [NonSerialized] internal bool mDeferred;
        [NonSerialized] internal bool mAwoken;

        public GameObject gameObject => mGameObject;

        public Transform transform => mGameObject?.transform;

        public override string name
        {
            get { return mGameObject?.name; }
            set { mGameObject.name = value; }
        }

        public string tag
        {
            get { return mGameObject.tag; }
            set { mGameObject.tag = value; }
        }

        public T GetComponent<T>() => mGameObject.GetComponent<T>();

        public T[] GetComponents<T>() => mGameObject.GetComponents<T>();

        public T GetComponentInChildren<T>() => mGameObject.GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => mGameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>() => mGameObject.GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) => mGameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => mGameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled != value)
                {
                    mEnabled = value;
                    Engine.OnEnabledChanged(this);
                }
            }
        }

        public bool isActiveAndEnabled => mEnabled && !mDead && mGameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool mAwakeSent;
        [NonSerialized] internal bool mEnabledSent;
        [NonSerialized] internal bool mStarted;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void Invoke(string methodName, float time)
        {
            Engine.sInvokes.Add(new Engine.InvokeItem { Target = this, Method = methodName, Time = Time.time + time });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.sInvokes.RemoveAll(i => i.Target == (object)this && i.Method == methodName);
        }
    }
}
