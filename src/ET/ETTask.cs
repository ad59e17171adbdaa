// Completes ET's ETTask library (beside AwaiterStatus.cs) from its callers in src.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace ET
{
    /// <summary>
    /// Task-like and its own awaiter. Completing it runs the waiting continuations at once, on the
    /// caller's stack; awaiting a completed task goes on inline.
    /// </summary>
    [AsyncMethodBuilder(typeof(ETAsyncTaskMethodBuilder))]
    public class ETTask : ICriticalNotifyCompletion
    {
        private AwaiterStatus mStatus;
        private Action mCallback;
        private ExceptionDispatchInfo mException;

        public bool IsCompleted => mStatus != AwaiterStatus.Pending;

        public ETTask GetAwaiter()
        {
            return this;
        }

        public void GetResult()
        {
            mException?.Throw();
        }

        public void SetResult()
        {
            Complete(AwaiterStatus.Succeeded, null);
        }

        public void SetException(Exception e)
        {
            Complete(AwaiterStatus.Faulted, ExceptionDispatchInfo.Capture(e));
        }

        private void Complete(AwaiterStatus status, ExceptionDispatchInfo exception)
        {
            if (mStatus != AwaiterStatus.Pending)
            {
                throw new InvalidOperationException("ETTask already completed");
            }
            mStatus = status;
            mException = exception;
            Action callback = mCallback;
            mCallback = null;
            callback?.Invoke();
        }

        public void OnCompleted(Action continuation)
        {
            UnsafeOnCompleted(continuation);
        }

        public void UnsafeOnCompleted(Action continuation)
        {
            if (IsCompleted)
            {
                continuation();
            }
            else
            {
                mCallback += continuation;
            }
        }

        /// <summary>
        /// Fire and forget: a failure is logged, not lost.
        /// </summary>
        public void Coroutine()
        {
            UnsafeOnCompleted(() =>
            {
                if (mException != null)
                {
                    UnityEngine.Debug.LogException(mException.SourceException);
                }
            });
        }
    }

    /// <summary>
    /// An ETTask that carries a result; completion and Coroutine are the base's.
    /// </summary>
    [AsyncMethodBuilder(typeof(ETAsyncTaskMethodBuilder<>))]
    public class ETTask<T> : ETTask
    {
        private T mResult;

        public new ETTask<T> GetAwaiter()
        {
            return this;
        }

        public new T GetResult()
        {
            base.GetResult();
            return mResult;
        }

        public void SetResult(T result)
        {
            mResult = result;
            SetResult();
        }
    }
}
