/*
 * Runs a melee normal attack in three timed phases. It triggers the attack animation and waits the
 * preparation time, then resets the cooldown and turns the head hit check on. After the active
 * window it turns the check off, waits the recovery time, resets the cooldown again and ends.
 * OnDestroy stops the hit check and resets the cooldown, covering an attack destroyed
 * mid-sequence.
 */
using System;
using DG.Tweening;
using ET;
using UnityEngine;

namespace IXNOVIA.Combat
{
    [Action("鸡普攻", 1, typeof(ActionExecution_CockNormalAttack))]
    public class Action_CockNormalAttack : ActionBase
    {
        public Action_CockNormalAttack() : base(ActionExcutionReason.Behavior)
        {
        }
    }

    public class ActionExecution_CockNormalAttack : ActionExecutionEntity
    {
        private ActionExecutionEntity mMoveExecution;
        
        public Action_CockNormalAttack mActionData
        {
            get { return mData.mIncomingData as Action_CockNormalAttack; }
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
            if (mGameUnitView != null)
            {
                mGameUnitView.TriggerNormalAttack();
            }

            await WaitAsync(mConfigData.mNormalAttackPreparationTime);

            // The entity may be destroyed during any wait, so each wait is followed by this check,
            // which keeps the sequence from continuing on a disposed execution.
            if (IsDisposed)
                return;
            
            mExecutor.mAttackComponent.ResetCoolTime();

            if (mGameUnitView != null)
            {
                mGameUnitView.StartHeadAttackCheck(true);
            }

            // The active window is total − preparation − recovery; e.g. 0.8, 0.2 and 0.2 leave the
            // head check on for 0.4 s.
            await WaitAsync(mConfigData.mNormalAttackTime - mConfigData.mNormalAttackPreparationTime - mConfigData.mNormalAttackRecoverTime);

            if (IsDisposed)
                return;
            
            if (mGameUnitView != null)
            {
                mGameUnitView.StopAttackCheck();
            }

            await WaitAsync(mConfigData.mNormalAttackRecoverTime);

            if (IsDisposed)
                return;
            
            mExecutor.mAttackComponent.ResetCoolTime();
            
            EndExecute();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            if(mGameUnitView != null)
                mGameUnitView.StopAttackCheck();

            // 攻击结束，重置普攻时间
            if (mExecutor != null)
            {
                mExecutor.mAttackComponent.ResetCoolTime();
            }
        }
    }
}
