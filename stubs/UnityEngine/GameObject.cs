// Stand-in for UnityEngine.GameObject: components, active state, tag/layer, Find. Every object's
// transform is a RectTransform (a Transform for all purposes), since the missing prefabs cannot say which.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> mComponents = new List<Component>();
        [NonSerialized] internal bool mActiveSelf = true;
        [NonSerialized] internal bool mIsView;
        [NonSerialized] internal bool mKeep;
        [NonSerialized] Transform mTransform;

        public GameObject(string name)
        {
            this.name = name;
            Engine.OnGameObjectCreated(this);
            mTransform = (Transform)Engine.Attach(this, typeof(RectTransform));
        }

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public Transform transform => mTransform;

        public GameObject gameObject => this;

        public bool activeSelf => mActiveSelf;

        public bool activeInHierarchy => mActiveSelf && (mTransform.mParent == null || mTransform.mParent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (mActiveSelf == value || mDead)
            {
                return;
            }
            bool was = activeInHierarchy;
            if (!value && was)
            {
                Engine.OnActiveChanged(this, false);
            }
            mActiveSelf = value;
            if (value && activeInHierarchy)
            {
                Engine.OnActiveChanged(this, true);
            }
        }

        public T AddComponent<T>() where T : Component => (T)Engine.AddComponent(this, typeof(T));

        public Component AddComponent(Type componentType) => Engine.AddComponent(this, componentType);

        public T GetComponent<T>()
        {
            foreach (var c in mComponents)
            {
                if (c is T t && !c.mDead)
                {
                    return t;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in mComponents)
            {
                if (type.IsInstanceOfType(c) && !c.mDead)
                {
                    return c;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (var c in mComponents)
            {
                if (c.GetType().Name == type && !c.mDead)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in mComponents)
            {
                if (c is T t && !c.mDead)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (go.mDead || !includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (var c in go.mComponents)
            {
                if (c is T t && !c.mDead)
                {
                    list.Add(t);
                }
            }
            foreach (var child in go.mTransform.mChildren)
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }

        /// <summary>
        /// Walks this object and every ancestor whatever their active state, unlike Unity, whose
        /// GetComponentInParent without includeInactive returns only components on active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = mTransform; t != null; t = t.mParent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        /// <summary>Finds an active object by name, or by a path with '/' from a root.</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string first = name.TrimStart('/').Split('/')[0];
            foreach (var go in Engine.sObjects)
            {
                if (go.mDead || go.mIsView || !go.activeInHierarchy)
                {
                    continue;
                }
                if (name.Contains('/'))
                {
                    if (go.mTransform.mParent == null && go.name == first)
                    {
                        string rest = name.TrimStart('/').Substring(first.Length).TrimStart('/');
                        var t = rest.Length == 0 ? go.mTransform : go.mTransform.Find(rest);
                        if (t != null && t.gameObject.activeInHierarchy)
                        {
                            return t.gameObject;
                        }
                    }
                }
                else if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
