/*
 * Makes a unit hop backwards. The action data holds the hop length. The execution triggers the
 * jump-back animation and sound, starts a curve-move execution to the landing point, waits the
 * fixed move time and ends. OnDestroy ends the move execution if it is still valid and resets the
 * attack cooldown.
 */
using System;
using DG.Tweening;
using ET;
using UnityEngine;

namespace IXNOVIA.Combat
{
    [Action("后跳", 1, typeof(ActionExecution_CockJumpBack))]
    public class Action_CockJumpBack : ActionBase
    {
        /// <summary>
        /// Hop distance along x in world units, 2 by default.
        /// </summary>
        public float mJumpLen = 2f;
        
        public Action_CockJumpBack() : base(ActionExcutionReason.Behavior)
        {
        }
    }

    public class ActionExecution_CockJumpBack : ActionExecutionEntity
    {
        private ActionExecutionEntity mMoveExecution;
        
        public Action_CockJumpBack mActionData
        {
            get { return mData.mIncomingData as Action_CockJumpBack; }
        }

        private CustomGameUnitView mGameUnitView
        {
            get { return mExecutor.mUnitViewComponent.mUnitView as CustomGameUnitView; }
        }

        private BattleConfigData mConfigData => BattleManager.Instance.mConfigData;
        
        /// <summary>
        /// Hop duration in seconds. It is used both as the wait before ending and, inverted, as the
        /// curve move's speed, so both finish together; 0.3 s gives speed ≈3.33.
        /// </summary>
        private float mMoveTime = 0.3f;
        
        protected override void Executing()
        {
            AsyncExecuting().Coroutine();
        }

        private async ETTask AsyncExecuting()
        {
            // 触发后跳动画
            mGameUnitView.TriggerJumpBack();
            AudioManager.Instance.PlaySound("Sound/Jump", true, 1f);

            var targetPos = mExecutor.mPosition;
            // Backward is −x for SelfTeam and +x for any other group, the reverse of the jump
            // attack's direction.
            targetPos.x += mActionData.mJumpLen * (mExecutor.mGroupType == GroupType.SelfTeam ? -1 : 1);
            targetPos.y = mConfigData.mDefautUnitY;
            mMoveExecution = ExecMoveCurve(targetPos, mConfigData.mJumpBackCurve);

            // 等待跳跃时长
            await WaitAsync(mMoveTime);
            
            EndExecute();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            
            // If the wait ends before the move's progress reaches 1, the move is ended here so it
            // stops driving the unit.
            if (Entity.IsVaild(mMoveExecution))
            {
                mMoveExecution.EndExecute();
            }

            mMoveExecution = null;
            
            // 后跳结束，重置普攻时间
            mExecutor.mAttackComponent.ResetCoolTime();
        }
        
        private ActionExecutionEntity ExecMoveCurve(Vector3 pos, AnimationCurve moveCurve)
        {
            var action = new Action_CockMoveCurve()
            {
                mTargetPosition = pos,
                mMoveCurve = moveCurve,
                mSpeed = 1 / mMoveTime,
                mExcutorUnit = {mSpecifyUnit = mExecutor},
            };
            var execution = action.CreateExecution(new ExecData()
            {
                mBehaviorExcutorUnit = mExecutor,
                mBehaviorInputUnit= mExecutor.mAIComponent.mTargetUnit,
            });
            
            execution.BeginExecute().Coroutine();

            return execution;
        }
    }
}
