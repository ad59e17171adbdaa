/*
 * Runs a timed jump attack as one async sequence. It triggers the jump animation and starts a
 * separate curve-move execution toward a point ahead of the unit. It then waits out the
 * preparation time, turns the foot hit check on for the active window, turns it off for the
 * recovery time, and ends. The move execution belongs to this entity, so OnDestroy ends it if
 * still valid, stops the hit check and resets the attack cooldown, which also covers an attack cut
 * short mid-sequence.
 */
using System;
using DG.Tweening;
using ET;
using UnityEngine;

namespace IXNOVIA.Combat
{
    public class ActionExecution_CockJumpAttack : ActionExecutionEntity
    {
        private ActionExecutionEntity mMoveExecution;
        
        public Action_CockJumpAttack mActionData
        {
            get { return mData.mIncomingData as Action_CockJumpAttack; }
        }

        private CustomGameUnitView mGameUnitView
        {
            get { return mExecutor.mUnitViewComponent.mUnitView as CustomGameUnitView; }
        }

        private BattleConfigData mConfigData => BattleManager.Instance.mConfigData;
        
        protected override void Executing()
        {
            AsyncExecuting().Coroutine();
        }

        private async ETTask AsyncExecuting()
        {
            // 触发挠击动画
            mGameUnitView.TriggerJumpAttack();
            
            // 移动挠击开始
            var targetPos = mExecutor.mPosition;
            // The landing point lies mJumpAttackMaxLen along x from the unit: +x for SelfTeam, −x
            // for any other group, with y pinned to the default unit height.
            targetPos.x += mConfigData.mJumpAttackMaxLen * (mExecutor.mGroupType == GroupType.SelfTeam ? 1 : -1);
            targetPos.y = mConfigData.mDefautUnitY;
            mMoveExecution = ExecMoveCurve(targetPos, mConfigData.mJumpAttackCurve);

            // 等待挠击前摇时间
            await WaitAsync(mConfigData.mJumpAttackPreparationTime);
            Debug.Log("跳挠：前摇结束");
            
            // The cooldown is reset here as the active window opens, again after recovery, and
            // once more in OnDestroy.
            mExecutor.mAttackComponent.ResetCoolTime();
            AudioManager.Instance.PlaySound("Sound/Jump", true, 1f);
            
            // 开始挠击检测
            mGameUnitView.StartFootAttackCheck();
            
            // 等待挠击持续时间
            await WaitAsync(mConfigData.mJumpAttackTime - mConfigData.mJumpAttackPreparationTime - mConfigData.mJumpAttackRecoverTime);
            Debug.Log("跳挠：后摇开始");
            
            // The hit check stays on for total − preparation − recovery seconds; e.g. 1.0, 0.2 and
            // 0.3 give a 0.5 s active window.
            mGameUnitView.StopAttackCheck();
            
            // 等待后摇
            await WaitAsync(mConfigData.mJumpAttackRecoverTime);
            Debug.Log("跳挠：后摇结束");
            
            mExecutor.mAttackComponent.ResetCoolTime();
            
            EndExecute();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            
            if(mGameUnitView != null)
                mGameUnitView.StopAttackCheck();
            
            if (Entity.IsVaild(mMoveExecution))
            {
                mMoveExecution.EndExecute();
            }

            mMoveExecution = null;
            
            // 挠击结束，重置普攻时间
            if (mExecutor != null)
            {
                mExecutor.mAttackComponent.ResetCoolTime();
            }
        }

        private ActionExecutionEntity ExecMoveCurve(Vector3 pos, AnimationCurve moveCurve)
        {
            // Speed is the inverse of total minus recovery time, so the curve move's progress
            // reaches 1 just as recovery begins; e.g. 1.0 and 0.3 give speed ≈1.43 and a 0.7 s
            // move.
            var action = new Action_CockMoveCurve()
            {
                mTargetPosition = pos,
                mMoveCurve = moveCurve,
                mSpeed = 1 / (mConfigData.mJumpAttackTime - mConfigData.mJumpAttackRecoverTime),
                mExcutorUnit = {mSpecifyUnit = mExecutor},
            };
            var execution = action.CreateExecution(new ExecData()
            {
                mBehaviorExcutorUnit = mExecutor,
                mBehaviorInputUnit= mExecutor.mAIComponent.mTargetUnit,
            });
            
            // The move is started without awaiting, so it runs alongside the attack's own timing,
            // and the returned entity is kept so OnDestroy can end it.
            execution.BeginExecute().Coroutine();

            return execution;
        }
    }
}
