// Stand-in for Unity's coroutine types: YieldInstruction, Coroutine, WaitForSeconds, WaitUntil,
// AsyncOperation. The scheduler that runs them is in Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal bool mDone;
        object mWait;
        int mResumeFrame;

        internal bool Ready()
        {
            if (Time.frameCount < mResumeFrame)
            {
                return false;
            }
            switch (mWait)
            {
                case WaitForSeconds w: return Time.time >= w.mUntil;
                case WaitUntil w: return w.Check();
                case Coroutine c: return c.mDone;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        /// <summary>Runs the routine until it yields something that is not ready yet.</summary>
        internal void Step()
        {
            while (!mDone)
            {
                if (mStack.Count == 0)
                {
                    mDone = true;
                    return;
                }
                var top = mStack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    mDone = true;
                    return;
                }
                if (!more)
                {
                    mStack.Pop();
                    continue;
                }
                var current = top.Current;
                mWait = current;
                mResumeFrame = 0;
                switch (current)
                {
                    case IEnumerator nested:
                        mStack.Push(nested);
                        continue;
                    case WaitForSeconds w:
                        w.mUntil = Time.time + w.mSeconds;
                        mResumeFrame = Time.frameCount + 1;
                        return;
                    case WaitUntil w:
                        if (w.Check())
                        {
                            continue;
                        }
                        return;
                    case Coroutine c:
                        if (c.mDone)
                        {
                            continue;
                        }
                        return;
                    case AsyncOperation op:
                        if (op.isDone)
                        {
                            continue;
                        }
                        return;
                    default:
                        mWait = null;
                        mResumeFrame = Time.frameCount + 1;
                        return;
                }
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;
        internal float mUntil;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    public sealed class WaitUntil : YieldInstruction
    {
        readonly Func<bool> mPredicate;

        public WaitUntil(Func<bool> predicate)
        {
            mPredicate = predicate;
        }

        internal bool Check()
        {
            try
            {
                return mPredicate();
            }
            catch (Exception e)
            {
                // The coroutine goes on after a throwing predicate; in Unity the exception ends
                // the coroutine.
                Debug.LogException(e);
                return true;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> mCompleted;

        internal AsyncOperation() : this(false)
        {
        }

        internal AsyncOperation(bool done)
        {
            isDone = done;
            progress = done ? 1f : 0f;
        }

        public bool isDone { get; private set; }

        public float progress { get; private set; }

        /// <summary>Handlers added after completion run at once, as in Unity.</summary>
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone)
                {
                    value?.Invoke(this);
                }
                else
                {
                    mCompleted += value;
                }
            }
            remove { mCompleted -= value; }
        }

        /// <summary>Marks the operation done and fires completed (for the stand-ins that finish operations).</summary>
        internal void Finish()
        {
            if (isDone)
            {
                return;
            }
            isDone = true;
            progress = 1f;
            var handlers = mCompleted;
            mCompleted = null;
            try
            {
                handlers?.Invoke(this);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
