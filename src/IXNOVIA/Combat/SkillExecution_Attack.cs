/*
 * Runs an immediate attack as a skill. Execution subscribes to the caster behavior's attack event,
 * then builds and awaits an attack action chosen by mAttackType. When the event fires, the handler
 * unsubscribes and deals damage to the AI target, spawns the attack-point effect and applies any
 * on-hit buff. A self-buff that needs no hit is applied up front instead, and destruction ends the
 * running action and drops the subscription.
 */
using System;
using UnityEngine;
using ET;

namespace IXNOVIA.Combat
{
    public class SkillExecution_Attack : SkillExecution
    {
        private SkillConfig_Attack       mSkillConfig;
        protected ExecutionEntity        mCurExecutionEntity;
        private CustomBehaviorComponent  mBehaviorCom => mExecutor.mBehaviorComponent as CustomBehaviorComponent;

        public override void Awake(object initData = null)
        {
            base.Awake(initData);
            this.mSkillConfig = this.mSkillAbility.mSkillData.SkillTemplateConfig as SkillConfig_Attack;
        }

        public override void OnDestroy()
        {
            // Ends the attack action if the execution is torn down while it still runs; the
            // unsubscribe below covers the case where the attack event never fired.
            if (Entity.IsVaild(mCurExecutionEntity))
            {
                mCurExecutionEntity.EndExecute();
            }
            mCurExecutionEntity = null;
            mBehaviorCom.OnUnitAttackEvent -= CustomBehaviorComponent_OnUnitAttackEvent;
            base.OnDestroy();
        }

        protected override void SkillExecuting()
        {
            // Subscribing before the action is created puts the handler in place before the action
            // can raise the event.
            mBehaviorCom.OnUnitAttackEvent   += CustomBehaviorComponent_OnUnitAttackEvent;
            AsyncExecuting().Coroutine();
        }

        private void CustomBehaviorComponent_OnUnitAttackEvent()
        {
            // Unsubscribing first makes the damage land once per execution even if the behavior
            // raises the event again.
            mBehaviorCom.OnUnitAttackEvent -= CustomBehaviorComponent_OnUnitAttackEvent;
            this.ExecAttack();
        }

        private void ExecAttack()
        {
            // The int cast truncates: AttackPower 10 with mDamageRate 0.05 gives 0.5, which
            // becomes 0, and the return then skips damage, the effect and any on-hit buff.
            int attackValue = (int)(mExecutor.mAttributeComponent[AttributeType.AttackPower] * this.mSkillConfig.mDamageRate);
            if(attackValue == 0)    return;

            // Precondition: the AI target exists and its behavior component is a
            // CustomBehaviorComponent.
            var behaviorCom = mExecutor.mAIComponent.mTargetUnit.mBehaviorComponent as CustomBehaviorComponent;
            behaviorCom.OnAttacked(AttackType.SkillAttack, attackValue, mExecutor);

            // 播放攻击点特效
            if (this.mSkillConfig.mAttackPointEffect != null && this.mSkillConfig.mAttackPointEffect.Enable)
            {
                // The effect is parented to Entity.Master rather than to the caster, and is placed
                // one unit above the caster's position.
                EffectEntity effectEntity = Entity.CreateWithParent<EffectEntity>(Entity.Master, this.mSkillConfig.mAttackPointEffect);

                Vector3 posOffset = new Vector3(0.0f, 1.0f);
                if (mExecutor.mGroupType == GroupType.EnemyTeam)
                {
                    posOffset.x *= -1f;
                }
                effectEntity.InitEffect(this.mSkillConfig.mAttackPointEffect, this.mExecutor, this.mExecutor, mExecutor.mPosition + posOffset);

                // 修正敌方的朝向
                if (mExecutor.mGroupType == GroupType.EnemyTeam)
                {
                    // A negative X scale mirrors the effect and flips whatever scale the effect
                    // object already has.
                    var localScale = effectEntity.mEffectObj.transform.localScale;
                    localScale.x *= -1f;
                    effectEntity.mEffectObj.transform.localScale = localScale;
                }
            }

            if (mSkillConfig.mBuffData != null)
            {
                // Only the case with mIsSelfAddBuff and mIsNotNeedHited both true is skipped,
                // since AsyncExecuting already applied it; with self true and not-need-hit false,
                // the caster gets the buff here, on hit.
                if ((!mSkillConfig.mIsSelfAddBuff || !mSkillConfig.mIsNotNeedHited))
                {
                    UnitEntity executeUnit  = mSkillConfig.mIsSelfAddBuff ? mExecutor : mExecutor.mAIComponent.mTargetUnit;
                    if (executeUnit == null) return;

                    BuffAbilityEntity buffAbility   = executeUnit.AttachBuffAbility(this.mSkillConfig.mBuffData);
                    buffAbility.mCasterUnit         = mExecutor;
                    // mDuration is assigned unconditionally, 0 included.
                    buffAbility.mLifeTime           = mSkillConfig.mDuration;
                    buffAbility.ActivateAbility();
                }
            }
        }

        private async ETTask AsyncExecuting()
        {
            // A self-buff that needs no hit goes on the caster before the attack action, so it
            // applies even when the event never fires or damage truncates to 0.
            if(this.mSkillConfig.mBuffData != null && this.mSkillConfig.mIsSelfAddBuff && this.mSkillConfig.mIsNotNeedHited)
            {
                BuffAbilityEntity buffAbility   = mExecutor.AttachBuffAbility(this.mSkillConfig.mBuffData);
                buffAbility.mCasterUnit         = mExecutor;
                buffAbility.mLifeTime           = mSkillConfig.mDuration;
                buffAbility.ActivateAbility();
            }
            
            mCurExecutionEntity   = this.CreateAction();
            // The damage arrives through the attack event while this await is pending; EndExecute
            // runs only after the whole action has finished.
            await this.mCurExecutionEntity.BeginExecute();
            EndExecute();
        }

        private ExecutionEntity CreateAction()
        {
            // Any AttackType other than these three, SkillAttack included, logs a warning and
            // falls back to the normal attack.
            if(this.mSkillConfig.mAttackType == AttackType.NormalAttack)
            {
                return this.mBehaviorCom.CreateNormalAttack();
            }
            else if(this.mSkillConfig.mAttackType == AttackType.JumpAttack)
            {
                return this.mBehaviorCom.CreateJumpAttack();
            }
            else if(this.mSkillConfig.mAttackType == AttackType.HeavyAttack)
            {
                return this.mBehaviorCom.CreateHeavyAttack();
            }
            Debug.LogWarning("攻击动作不存在, 默认替换为迅啄");
            return this.mBehaviorCom.CreateNormalAttack();
        }
    }
}
