// Stand-in for DOTween's core (DG.Tweening): Tween, Tweener, Sequence, the eases and the manager
// that advances every playing tween each frame of the engine stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only a subset of DOTween's Ease values exists here: Quart, Quint, Circ, Elastic, Bounce,
    /// Flash and custom curves are absent. Unset falls through to the OutQuad curve.
    /// </summary>
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InExpo, OutExpo, InOutExpo, InBack, OutBack, InOutBack,
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        public TweenCallback onUpdate;
        public TweenCallback onKill;
        public object target;
        public object id;

        internal float mDelay;
        internal float mDuration;
        internal int mLoops = 1;
        internal LoopType mLoopType;
        internal Ease mEase = Ease.OutQuad;
        internal bool mIndependentUpdate;
        internal bool mAutoKill = true;
        internal bool mActive = true;
        internal bool mPlaying = true;
        internal Sequence mParent;

        float mTime;
        int mLoop;
        bool mStarted;
        bool mCompleted;

        internal float FullLength => mDelay + mDuration * Math.Max(1, mLoops);
        internal bool IsComplete => mCompleted;

        protected virtual void Startup() { }
        internal abstract void ApplyLocal(float localTime, int loop);
        internal virtual void OnLoopRestart() { }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogError("DOTween callback: " + e);
            }
        }

        internal void Goto(float time)
        {
            if (!mActive || mCompleted) return;
            mTime = time;
            if (time < mDelay) return;
            if (!mStarted)
            {
                mStarted = true;
                Startup();
            }

            float elapsed = time - mDelay;
            int loops = mLoops < 0 && mParent == null ? int.MaxValue : Math.Max(1, mLoops);
            if (mDuration <= 0f)
            {
                ApplyLocal(0f, 0);
                if (mActive) Finish();
                return;
            }

            while (true)
            {
                if (elapsed >= (mLoop + 1) * mDuration)
                {
                    ApplyLocal(mDuration, mLoop);
                    if (!mActive) return;
                    mLoop++;
                    if (mLoop >= loops)
                    {
                        Finish();
                        return;
                    }
                    OnLoopRestart();
                }
                else
                {
                    ApplyLocal(elapsed - mLoop * mDuration, mLoop);
                    if (!mActive) return;
                    break;
                }
            }
            Call(onUpdate);
        }

        void Finish()
        {
            mCompleted = true;
            Call(onUpdate);
            Call(onComplete);
            if (mAutoKill && mParent == null)
            {
                Kill(false);
            }
        }

        internal void Advance(float deltaTime)
        {
            if (mPlaying && mActive && !mCompleted)
            {
                Goto(mTime + deltaTime);
            }
        }

        internal void Rewind()
        {
            if (mStarted)
            {
                ApplyLocal(0f, 0);
            }
            OnLoopRestart();
            mTime = 0f;
            mLoop = 0;
            mCompleted = false;
        }

        internal void CompleteNow()
        {
            if (!mActive || mCompleted) return;
            if (mLoops >= 0 || mParent != null)
            {
                Goto(FullLength);
                return;
            }
            if (!mStarted)
            {
                mStarted = true;
                Startup();
            }
            ApplyLocal(mDuration, mLoop);
            Finish();
        }

        internal virtual void Kill(bool complete)
        {
            if (!mActive) return;
            if (complete)
            {
                CompleteNow();
                if (!mActive) return;
            }
            mActive = false;
            Call(onKill);
        }

        internal virtual bool TargetDestroyed()
        {
            return target is UnityEngine.Object o && o == null;
        }
    }

    public abstract class Tweener : Tween
    {
    }

    internal sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> mGetter;
        readonly Action<T> mSetter;
        readonly Func<T, T, float, T> mLerp;
        readonly T mEndValue;
        T mStart;
        T mEnd;

        public ValueTweener(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.target = target;
            mGetter = getter;
            mSetter = setter;
            mEndValue = endValue;
            mDuration = duration;
            mLerp = lerp;
            DOTween.Add(this);
        }

        protected override void Startup()
        {
            if (TargetDestroyed()) return;
            mStart = mGetter();
            mEnd = mEndValue;
        }

        internal override void ApplyLocal(float localTime, int loop)
        {
            if (TargetDestroyed()) return;
            float p = mDuration > 0f ? localTime / mDuration : 1f;
            if (mLoopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
            float eased = EaseCurves.Evaluate(mEase, p);
            if (mLoopType == LoopType.Incremental && loop > 0)
            {
                eased += loop;
            }
            mSetter(mLerp(mStart, mEnd, eased));
        }
    }

    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float Start;
            public Tween Tween;
            public TweenCallback Callback;
            public int Order;
        }

        readonly List<Item> mItems = new List<Item>();
        float mLastInsert;
        float mLastLocal = -1f;

        internal Sequence()
        {
            mEase = Ease.Linear;
            DOTween.Add(this);
        }

        void Add(Item item)
        {
            item.Order = mItems.Count;
            mItems.Add(item);
            mItems.Sort((a, b) => a.Start != b.Start ? a.Start.CompareTo(b.Start) : a.Order.CompareTo(b.Order));
        }

        internal Sequence Insert(float atPosition, Tween tween)
        {
            if (tween == null || tween.mParent != null || tween == this) return this;
            tween.mParent = this;
            DOTween.Remove(tween);
            Add(new Item { Start = atPosition, Tween = tween });
            mLastInsert = atPosition;
            mDuration = Math.Max(mDuration, atPosition + tween.FullLength);
            return this;
        }

        internal Sequence Append(Tween tween) => Insert(mDuration, tween);
        internal Sequence Join(Tween tween) => Insert(mLastInsert, tween);

        internal Sequence AppendInterval(float interval)
        {
            mDuration += interval;
            return this;
        }

        internal Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            Add(new Item { Start = atPosition, Callback = callback });
            mDuration = Math.Max(mDuration, atPosition);
            return this;
        }

        /// <summary>
        /// The loop argument and the sequence's own ease are not used. Unlike in DOTween, a
        /// Sequence here is never eased, and Yoyo or Incremental loops replay the children forward
        /// from the start, as Restart does, via OnLoopRestart.
        /// </summary>
        internal override void ApplyLocal(float localTime, int loop)
        {
            float last = mLastLocal;
            mLastLocal = localTime;
            foreach (Item item in mItems.ToArray())
            {
                if (!mActive) return;
                if (item.Callback != null)
                {
                    if (item.Start > last && item.Start <= localTime)
                    {
                        Call(item.Callback);
                    }
                }
                else if (localTime >= item.Start && !item.Tween.IsComplete)
                {
                    item.Tween.Goto(Math.Min(localTime - item.Start, item.Tween.FullLength));
                }
            }
        }

        internal override void OnLoopRestart()
        {
            for (int i = mItems.Count - 1; i >= 0; i--)
            {
                mItems[i].Tween?.Rewind();
            }
            mLastLocal = -1f;
        }

        internal override void Kill(bool complete)
        {
            if (!mActive) return;
            base.Kill(complete);
            foreach (Item item in mItems)
            {
                item.Tween?.Kill(false);
            }
        }

        internal override bool TargetDestroyed() => false;
    }

    internal static class EaseCurves
    {
        const float Overshoot = 1.70158f;

        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 2) / 2f;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - (float)Math.Pow(1f - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 3) / 2f;
                case Ease.InExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2f : (2f - (float)Math.Pow(2, -20 * t + 10)) / 2f;
                case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack: { float u = t - 1f; return u * u * ((Overshoot + 1f) * u + Overshoot) + 1f; }
                case Ease.InOutBack:
                {
                    float s = Overshoot * 1.525f;
                    return t < 0.5f
                        ? (float)(Math.Pow(2 * t, 2) * ((s + 1) * 2 * t - s)) / 2f
                        : (float)(Math.Pow(2 * t - 2, 2) * ((s + 1) * (t * 2 - 2) + s) + 2) / 2f;
                }
                default: return 1f - (1f - t) * (1f - t);
            }
        }
    }
}
