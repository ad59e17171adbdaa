// Completes ET's ETTask library (beside AwaiterStatus.cs) from its callers in src.
using System;

namespace ET
{
    /// <summary>
    /// Hands out a pending ETTask&lt;T&gt; and completes it; SetResult resumes its awaiters at once.
    /// </summary>
    public class ETTaskCompletionSource<T>
    {
        public ETTask<T> Task { get; } = new ETTask<T>();

        public bool IsCompleted => Task.IsCompleted;

        public void SetResult(T result)
        {
            Task.SetResult(result);
        }

        public void SetException(Exception e)
        {
            Task.SetException(e);
        }
    }
}
