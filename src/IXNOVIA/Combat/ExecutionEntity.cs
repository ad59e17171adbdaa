using UnityEngine;
using ET;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// 执行器 - 实体
    /// </summary>
    public class ExecutionEntity : Entity
    {
        #region 字段

        /// <summary>
        /// 所属单位
        /// </summary>
        public UnitEntity mExecutor;
        /// <summary>
        /// 完成任务
        /// </summary>
        protected ETTaskCompletionSource<bool> mCompletionTask;
        /// <summary>
        /// 初始化：放在外部初始化在内部实现
        /// </summary>
        protected bool mIsInited;
        /// <summary>
        /// 是否结束
        /// </summary>
        protected bool mIsEnded = true;

        #endregion

        #region 生命周期
        
        /// <summary>
        /// 生命周期:销毁
        /// </summary>
        public override void OnDestroy()
        {
            // 检查状态
            if (IsDisposed)
            {
                // A second destroy returns here, before the completion source or the base teardown
                // is touched again.
                Debug.LogWarning("重复销毁执行器");
                return;
            }
            
            // 设置结束 
            mIsEnded = true;
            
            // 回调结果
            if (mCompletionTask != null && !mCompletionTask.IsCompleted)
                mCompletionTask.SetResult(false);
            // A caller still awaiting BeginExecute gets false when the executor is destroyed
            // first. Clearing the field stops any later path from setting a result on it.
            mCompletionTask = null;
            
            // 基类销毁逻辑
            base.OnDestroy();
        }
        
        #endregion

        #region 开始执行与内部逻辑

        /// <summary>
        /// 开始执行
        /// </summary>
        public virtual async ETTask<bool> BeginExecute()
        {
            // A second call while running waits for the same run instead of starting another.
            if (mIsInited && mCompletionTask != null)
            {
                return await mCompletionTask.Task;
            }
            // Set before the deferred start, so an EndExecute that arrives before the first frame
            // clears it and cancels the start below.
            mIsInited = true;
            
            // 创建任务
            mCompletionTask = new ETTaskCompletionSource<bool>();
            
            // 开始帧后执行
            StartSchedulerOnce(() =>
            {
                // EndExecute may run before this deferred callback fires. In that case mIsInited
                // is false and Executing is skipped.
                if (!mIsInited) return;
                mIsEnded = false;
                Executing();
            }, 0f);

            // 等待执行器结束
            return await mCompletionTask.Task;
        }
        
        /// <summary>
        /// 持续执行（覆盖使用）
        /// </summary>
        protected virtual void Executing()
        {
        }
        
        /// <summary>
        /// 结束执行器
        /// </summary>
        public void EndExecute()
        {
            // Further calls are ignored once the flag is cleared, so Destroy runs once per
            // BeginExecute.
            if (!mIsInited) return;
            mIsInited = false;
            mIsEnded = true;
            
            // 销毁
            Destroy(this);
        }

        #endregion
    }
}
