/*
 * Runs a heavy attack as a timed sequence. It plays the wind-up and, once that ends, starts hit
 * checking and dashes forward along a configured curve. It stops hit checking before the recovery
 * period and ends after recovery. Each wait is followed by a disposal check, so an interrupted
 * attack stops where it is. OnDestroy then stops hit checking, ends the dash and resets the attack
 * cooldown. The cooldown is also reset after the wind-up and again at the end.
 */
using ET;
using UnityEngine;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// Declares the heavy-attack action, run by ActionExecution_CockHeavyAttack at priority 1.
    /// </summary>
    [Action(name: "鸡普攻", priority: 1, executionType: typeof(ActionExecution_CockHeavyAttack))]
    public class Action_CockHeavyAttack : ActionBase
    {
        public Action_CockHeavyAttack() : base(ActionExcutionReason.Behavior)
        {
        }
    }
    
    public class ActionExecution_CockHeavyAttack : ActionExecutionEntity
    {
        /// <summary>
        /// Dash started after the wind-up, ended in OnDestroy if still running.
        /// </summary>
        private ActionExecutionEntity mMoveExecution;

        public Action_CockHeavyAttack mActionData { get { return this.mData.mIncomingData as Action_CockHeavyAttack; } }
        private CustomGameUnitView mGameUnitView { get { return mExecutor.mUnitViewComponent.mUnitView as CustomGameUnitView; }}
        private BattleConfigData mConfigData { get { return BattleManager.Instance.mConfigData; } }

        protected override void Executing()
        {
            AsyncExecuting().Coroutine();
        }
        
        private async ETTask AsyncExecuting()
        {
            mGameUnitView.TriggerHeavyAttack();
            await WaitAsync(mConfigData.mHeavyAttackPreparationTime);
            
            if (IsDisposed == true)
            {
                return;
            }
            
            Debug.Log("重咬：前摇结束");
            
            mExecutor.mAttackComponent.ResetCoolTime();

            if (mGameUnitView != null)
            {
                mGameUnitView.StartHeadAttackCheck(false);
            }

            Vector3 targetPos = mExecutor.mPosition;
            // The dash goes toward +x for SelfTeam and toward -x for others, pushing into the
            // opposing side.
            targetPos.x += mConfigData.mHeavyAttackMaxLen * (mExecutor.mGroupType == GroupType.SelfTeam ? 1 : -1);
            targetPos.y = mConfigData.mDefautUnitY;
            mMoveExecution = ExecMoveCurve(targetPos, mConfigData.mHeavyAttackCurve);
            
            // Active window = total time minus recovery minus preparation. Example: 1.0 total, 0.2
            // recovery and 0.3 preparation give 0.5.
            await WaitAsync(mConfigData.mHeavyAttackTime - mConfigData.mHeavyAttackRecoverTime - mConfigData.mHeavyAttackPreparationTime);
            
            if (IsDisposed == true)
            {
                return;
            }
            
            Debug.Log("重咬：后摇开始");

            if (mGameUnitView != null)
            {
                mGameUnitView.StopAttackCheck();
            }

            // Hit checking is already off here, so the recovery period cannot land hits.
            await WaitAsync(mConfigData.mHeavyAttackRecoverTime);

            if (IsDisposed == true)
            {
                return;
            }
            
            Debug.Log("重咬：后摇结束");

            mExecutor.mAttackComponent.ResetCoolTime();
            
            EndExecute();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            if (mGameUnitView != null)
            {
                mGameUnitView.StopAttackCheck();
            }
            
            if (Entity.IsVaild(mMoveExecution) is true)
            {
                mMoveExecution.EndExecute();
            }
            
            mMoveExecution = null;

            if (mExecutor != null)
            {
                // Resetting here covers attacks that end before their final step.
                mExecutor.mAttackComponent.ResetCoolTime();
            }
        }
        
        private ActionExecutionEntity ExecMoveCurve(Vector3 pos, AnimationCurve moveCurve)
        {
            Action_CockMoveCurve action = new Action_CockMoveCurve {
                mTargetPosition = pos,
                mMoveCurve = moveCurve,
                mSpeed = 1f / (mConfigData.mHeavyAttackTime - mConfigData.mHeavyAttackRecoverTime - mConfigData.mHeavyAttackPreparationTime),
                mExcutorUnit = { mSpecifyUnit = mExecutor },
            };
            
            
            ExecData data = new ExecData
            {
                mBehaviorExcutorUnit = mExecutor, 
                mBehaviorInputUnit = mExecutor.mAIComponent.mTargetUnit,

            };
            
            
            
            ActionExecutionEntity actionExecution = action.CreateExecution(data);
            actionExecution.BeginExecute().Coroutine();
            return actionExecution;
        }
    }
}
