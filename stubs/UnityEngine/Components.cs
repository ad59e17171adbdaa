// Stand-in for UnityEngine's built-in components: Camera (orthographic screen maths), Canvas,
// CanvasGroup, Renderer, SpriteRenderer, Animator (+AnimatorStateInfo), AudioSource, ICanvasRaycastFilter.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        float mAspect = -1f;

        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;

        public float aspect
        {
            get { return mAspect > 0 ? mAspect : (float)Screen.width / Screen.height; }
            set { mAspect = value; }
        }

        /// <summary>The first enabled camera tagged MainCamera, else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var cam in Engine.sCameras)
                {
                    if (!cam.mDead && cam.isActiveAndEnabled)
                    {
                        if (cam.gameObject.tag == "MainCamera")
                        {
                            return cam;
                        }
                        // With no enabled MainCamera-tagged camera this falls back to the first
                        // enabled one; Unity's Camera.main gives null then.
                        first ??= cam;
                    }
                }
                return first;
            }
        }

        float HalfHeight(float depth) => orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            // The camera's rotation and scale are ignored, as if it faced +z unrotated; Unity's
            // uses its full transform.
            var p = transform.position;
            float h = HalfHeight(v.z);
            return new Vector3(p.x + (v.x * 2f - 1f) * h * aspect, p.y + (v.y * 2f - 1f) * h, p.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 v) => ViewportToWorldPoint(new Vector3(v.x / Screen.width, v.y / Screen.height, v.z));

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var p = transform.position;
            float d = w.z - p.z;
            float h = HalfHeight(d);
            if (h == 0)
            {
                return new Vector3(Screen.width / 2f, Screen.height / 2f, d);
            }
            float vx = ((w.x - p.x) / (h * aspect) + 1f) / 2f, vy = ((w.y - p.y) / h + 1f) / 2f;
            return new Vector3(vx * Screen.width, vy * Screen.height, d);
        }
    }

    public sealed class Canvas : Behaviour
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public class Renderer : Component
    {
        [NonSerialized] Material mMaterial;

        public Material material
        {
            get { return mMaterial ??= new Material { name = "Material" }; }
            set { mMaterial = value; }
        }

        protected virtual Vector2 LocalSize => Vector2.one;

        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var size = LocalSize;
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
            }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 size { get; set; } = Vector2.one;

        /// <summary>
        /// Bounds come from size, 1 by 1 unless set, whatever the sprite; Unity's uses the sprite's
        /// own bounds outside sliced or tiled mode.
        /// </summary>
        protected override Vector2 LocalSize => size;
    }

    public struct AnimatorStateInfo
    {
        readonly string mName;

        internal AnimatorStateInfo(string name, float time)
        {
            mName = name;
            normalizedTime = time;
        }

        public float normalizedTime { get; }

        public bool IsName(string name) => name == mName || name != null && name.EndsWith("." + mName);
    }

    /// <summary>States are names set by Play; normalizedTime advances with scaled time (every state lasts 1 s).</summary>
    public sealed class Animator : Behaviour
    {
        [NonSerialized] string mState = "";
        [NonSerialized] float mTime;
        [NonSerialized] readonly Dictionary<string, bool> mBools = new Dictionary<string, bool>();

        public float speed { get; set; } = 1f;

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);

        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (float.IsNegativeInfinity(normalizedTime))
            {
                normalizedTime = stateName == mState ? mTime : 0f;
            }
            mState = stateName ?? "";
            mTime = normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(mState, mTime);

        public bool GetBool(string name) => mBools.TryGetValue(name, out var v) && v;

        public void SetBool(string name, bool value) => mBools[name] = value;

        /// <summary>
        /// Stays set until ResetTrigger, since nothing consumes it; in Unity a transition that
        /// fires on a trigger clears it.
        /// </summary>
        public void SetTrigger(string name) => mBools[name] = true;

        public void ResetTrigger(string name) => mBools[name] = false;

        internal void Advance(float dt) => mTime += dt * speed;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float pitch { get; set; } = 1f;
        public float volume { get; set; } = 1f;
        /// <summary>
        /// These do nothing; Unity's start, stop and pause playback of the clip.
        /// </summary>
        public void Play() { }
        public void Stop() { }
        public void Pause() { }
        public void UnPause() { }
    }
}
