// Stand-in for DOTween's static API and the extension methods the game calls (DG.Tweening):
// DOTween, TweenSettingsExtensions, TweenExtensions, ShortcutExtensions, DOTweenModuleUI,
// DOTweenModuleSprite.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> sTweens = new List<Tween>();

        static DOTween()
        {
            StandIn.Engine.FrameUpdate += Update;
            StandIn.Engine.Resetting += () => KillAll(false);
        }

        internal static void Add(Tween tween) { sTweens.Add(tween); }
        internal static void Remove(Tween tween) { sTweens.Remove(tween); }

        static void Update(float deltaTime)
        {
            foreach (Tween tween in sTweens.ToArray())
            {
                if (!tween.mActive || tween.mParent != null) continue;
                if (tween.TargetDestroyed())
                {
                    tween.Kill(false);
                    continue;
                }
                try
                {
                    tween.Advance(tween.mIndependentUpdate ? Time.unscaledDeltaTime : deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogError("DOTween: " + e);
                    tween.Kill(false);
                }
            }
            sTweens.RemoveAll(t => !t.mActive || t.mParent != null);
        }

        public static Sequence Sequence() => new Sequence();

        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween tween in sTweens.ToArray())
            {
                if (tween.mActive && tween.mParent == null && (ReferenceEquals(tween, targetOrId) || Equals(tween.target, targetOrId) || Equals(tween.id, targetOrId)))
                {
                    tween.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        public static int KillAll(bool complete = false)
        {
            Tween[] all = sTweens.ToArray();
            sTweens.Clear();
            foreach (Tween tween in all)
            {
                if (tween.mParent == null) tween.Kill(complete);
            }
            return all.Length;
        }

        internal static Tweener To<T>(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            return new ValueTweener<T>(target, getter, setter, endValue, duration, lerp);
        }

        internal static float LerpFloat(float a, float b, float t) => a + (b - a) * t;
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.mEase = ease; return t; }
        /// <summary>
        /// Unlike DOTween, which ignores SetLoops once the tween has started, this stub changes the
        /// loop count at any time.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (t != null) t.mLoops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { if (t != null) { t.mLoops = loops == 0 ? 1 : loops; t.mLoopType = loopType; } return t; }
        /// <summary>
        /// DOTween ignores SetDelay once the tween has started. This stub sets it anyway, so a
        /// later call still changes the tween's timing.
        /// </summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null) t.mDelay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null) t.mIndependentUpdate = isIndependentUpdate; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { if (t != null) t.mAutoKill = autoKillOnCompletion; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) => s?.Append(t);
        public static Sequence Join(this Sequence s, Tween t) => s?.Join(t);
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) => s?.Insert(atPosition, t);
        public static Sequence AppendInterval(this Sequence s, float interval) => s?.AppendInterval(interval);
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s?.InsertCallback(s.mDuration, callback);
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) => s?.InsertCallback(atPosition, callback);
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) { t?.Kill(complete); }
        public static void Complete(this Tween t) { t?.CompleteNow(); }
        public static T Play<T>(this T t) where T : Tween { if (t != null) t.mPlaying = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.mPlaying = false; return t; }
        public static void Restart(this Tween t) { if (t != null && t.mActive) { t.Rewind(); t.mPlaying = true; } }
        public static void Rewind(this Tween t) { if (t != null && t.mActive) { t.Rewind(); t.mPlaying = false; } }
        public static bool IsActive(this Tween t) => t != null && t.mActive;
        public static bool IsPlaying(this Tween t) => t != null && t.mActive && t.mPlaying && !t.IsComplete;
        public static bool IsComplete(this Tween t) => t != null && t.IsComplete;
    }

    public static class ShortcutExtensions
    {
        static Tweener V3(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            return DOTween.To(t, get, set, end, duration, Vector3.LerpUnclamped);
        }

        static Tweener F(Transform t, Func<float> get, Action<float> set, float end, float duration)
        {
            return DOTween.To(t, get, set, end, duration, DOTween.LerpFloat);
        }

        /// <summary>
        /// The snapping argument is ignored here and in the other move shortcuts. In DOTween, true
        /// rounds every tweened value to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
            => V3(t, () => t.position, v => t.position = v, endValue, duration);
        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
            => F(t, () => t.position.x, v => { Vector3 p = t.position; p.x = v; t.position = p; }, endValue, duration);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
            => F(t, () => t.position.y, v => { Vector3 p = t.position; p.y = v; t.position = p; }, endValue, duration);
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
            => V3(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
            => F(t, () => t.localPosition.x, v => { Vector3 p = t.localPosition; p.x = v; t.localPosition = p; }, endValue, duration);
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
            => F(t, () => t.localPosition.y, v => { Vector3 p = t.localPosition; p.y = v; t.localPosition = p; }, endValue, duration);
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
            => V3(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        public static Tweener DOScale(this Transform t, float endValue, float duration)
            => DOScale(t, new Vector3(endValue, endValue, endValue), duration);

        /// <summary>
        /// Only RotateMode.Fast is honoured, by taking the shortest angle on each Euler axis. Every
        /// other mode lerps the raw Euler difference toward endValue as an absolute rotation,
        /// whereas DOTween's WorldAxisAdd and LocalAxisAdd add endValue to the current rotation.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(t, () => t.eulerAngles, v => t.rotation = Quaternion.Euler(v), endValue, duration, mode);
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(t, () => t.localEulerAngles, v => t.localRotation = Quaternion.Euler(v), endValue, duration, mode);

        static Tweener Rotate(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration, RotateMode mode)
        {
            Func<Vector3, Vector3, float, Vector3> lerp = (a, b, k) =>
            {
                Vector3 d = b - a;
                if (mode == RotateMode.Fast)
                {
                    d = new Vector3(Mathf.DeltaAngle(a.x, b.x), Mathf.DeltaAngle(a.y, b.y), Mathf.DeltaAngle(a.z, b.z));
                }
                return a + d * k;
            };
            return DOTween.To(t, get, set, endValue, duration, lerp);
        }

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }

    public static class DOTweenModuleUI
    {
        static Tweener FadeGraphic(Graphic g, float endValue, float duration)
        {
            return DOTween.To(g, () => g.color.a, a => { Color c = g.color; c.a = a; g.color = c; }, endValue, duration, DOTween.LerpFloat);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration) => FadeGraphic(target, endValue, duration);
        public static Tweener DOFade(this Text target, float endValue, float duration) => FadeGraphic(target, endValue, duration);
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => DOTween.To(target, () => target.alpha, a => target.alpha = a, endValue, duration, DOTween.LerpFloat);
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, DOTween.LerpFloat);
        }
    }
}
