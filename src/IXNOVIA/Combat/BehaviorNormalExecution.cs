/*
 * Runs the actions of a BehaviorNormal and ends when they finish. A single action runs directly as
 * its own execution, while several are wrapped together in one EventExecution under the executor.
 * WaitEnd awaits the chosen execution, clears it and ends this behavior; OnDestroy ends any child
 * execution that is still running.
 */
using ET;
using UnityEngine;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// 【 普通行为 】
    /// </summary>
    public class BehaviorNormalExecution : BehaviorExecutionEntity
    {
        public BehaviorNormal mBehaviorData => mBehaviorBase as BehaviorNormal;

        /// <summary>
        /// The running child execution; null before start and after WaitEnd finishes.
        /// </summary>
        protected ExecutionEntity mCurExecutionEntity;

        public override void OnDestroy()
        {
            // A child still running when the behavior is destroyed, before WaitEnd has cleared it,
            // is ended here.
            if (mCurExecutionEntity != null)
            {
                mCurExecutionEntity.EndExecute();
            }
            mCurExecutionEntity = null;
            base.OnDestroy();
        }

        protected override void Executing()
        {
            // With no actions the behavior ends at once.
            if (mBehaviorData.mEventData.ActionList.Count == 0)
            {
                Debug.LogWarning("执行行为：未设置动作");
                this.EndExecute();
                return;
            }else if (mBehaviorData.mEventData.ActionList.Count == 1)
            {
                var actionBase = mBehaviorData.mEventData.ActionList[0];
                mCurExecutionEntity = actionBase.CreateExecution(mExecData);
            }
            else
            {
                // With several actions the whole event data goes to one EventExecution, parented
                // to the executor unit rather than to this behavior.
                mCurExecutionEntity = Entity.CreateWithParent<EventExecution>(this.mExecutor, new ExecutionIncomingData { mIncomingData = mBehaviorData.mEventData, mExecData = mExecData });
            }

            WaitEnd().Coroutine();
        }

        private async ETTask WaitEnd()
        {
            await mCurExecutionEntity.BeginExecute();

            // 执行完成
            mCurExecutionEntity = null;
            EndExecute();
        }
    }
}
