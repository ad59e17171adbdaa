// Completes ET's ETTask library (beside AwaiterStatus.cs) from its callers in src.
using System;
using System.Runtime.CompilerServices;

namespace ET
{
    /// <summary>
    /// Builders that let async methods return ETTask / ETTask&lt;T&gt;. The body runs at once up to its
    /// first pending await.
    /// </summary>
    public struct ETAsyncTaskMethodBuilder
    {
        /// <summary>
        /// Create makes the task that the async method returns to its caller, and SetResult or
        /// SetException later completes that same object.
        /// </summary>
        public ETTask Task { get; private set; }

        public static ETAsyncTaskMethodBuilder Create()
        {
            return new ETAsyncTaskMethodBuilder { Task = new ETTask() };
        }

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            // Start calls MoveNext directly, so the async body runs synchronously on the caller's
            // stack until its first await that is not already complete.
            stateMachine.MoveNext();
        }

        /// <summary>
        /// Left empty: the state machine is never boxed again here, since each awaiter receives
        /// MoveNext directly.
        /// </summary>
        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult()
        {
            Task.SetResult();
        }

        public void SetException(Exception e)
        {
            // The exception is stored in the task rather than thrown here; GetResult rethrows it
            // at the await.
            Task.SetException(e);
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine) where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            // MoveNext is registered as the continuation, so the body resumes whenever and
            // wherever the awaited object completes.
            awaiter.OnCompleted(stateMachine.MoveNext);
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine) where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.UnsafeOnCompleted(stateMachine.MoveNext);
        }
    }

    /// <summary>
    /// Same flow as the non-generic builder, except that the body's return value reaches the task
    /// through SetResult(T).
    /// </summary>
    public struct ETAsyncTaskMethodBuilder<T>
    {
        public ETTask<T> Task { get; private set; }

        public static ETAsyncTaskMethodBuilder<T> Create()
        {
            return new ETAsyncTaskMethodBuilder<T> { Task = new ETTask<T>() };
        }

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            stateMachine.MoveNext();
        }

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult(T result)
        {
            // ETTask<T>.SetResult stores the value before completing the task, so continuations
            // see the result.
            Task.SetResult(result);
        }

        public void SetException(Exception e)
        {
            Task.SetException(e);
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine) where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.OnCompleted(stateMachine.MoveNext);
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine) where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.UnsafeOnCompleted(stateMachine.MoveNext);
        }
    }
}
