// Stand-in for UnityEngine.Object (fake null, Instantiate, Destroy) and the plain asset types:
// ScriptableObject, TextAsset, Sprite, Texture, Material, AudioClip.
using System;
using System.Text;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool mDead;
        [NonSerialized] string mName;

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        static bool IsNull(Object o) => o is null || o.mDead;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => ReferenceEquals(this, other) || other is null && mDead;

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original);

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);

        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                // Flags the root of the hierarchy even when a child is passed, unlike Unity, which
                // applies DontDestroyOnLoad only to root objects and warns when given a child.
                go.transform.root.gameObject.mKeep = true;
            }
        }
    }

    public class ScriptableObject : Object
    {
        internal static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }
    }

    public class TextAsset : Object
    {
        [NonSerialized] string mText;
        [NonSerialized] byte[] mBytes;

        public TextAsset() : this("") { }

        public TextAsset(string text)
        {
            mText = text;
        }

        internal TextAsset(byte[] bytes)
        {
            mBytes = bytes;
        }

        public string text => mText ??= Encoding.UTF8.GetString(mBytes.AsSpan(mBytes.Length >= 3 && mBytes[0] == 0xEF && mBytes[1] == 0xBB && mBytes[2] == 0xBF ? 3 : 0));

        public byte[] bytes => mBytes ??= Encoding.UTF8.GetBytes(mText);

        public override string ToString() => text;
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        /// <summary>
        /// Does nothing in this stub, whereas Unity sets the named shader property on the material.
        /// </summary>
        public void SetFloat(string name, float value)
        {
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }
}
