/*
 * Deals one delayed, x-only range check of skill damage. On start it spawns the attack-point
 * effect at mStartPosition and waits mDamageCheckDelay. It then hits the AI's current target if
 * that target's x distance from mStartPosition is below mDamageRange, and ends either way. A hit
 * calls the target's OnAttacked, may attach and activate a buff cast by the executor, and spawns
 * the attacked effect at the target.
 */
using System;
using DG.Tweening;
using ET;
using Sirenix.OdinInspector;
using UnityEngine;

namespace IXNOVIA.Combat
{
    [Action("范围伤害", 1, typeof(ActionExecution_CockRangeDamage))]
    public class Action_CockRangeDamage : ActionBase
    {
        public EffectConfig mAttackedEffect;
        public EffectConfig mAttackPointEffect;
        public Vector3 mStartPosition;
        public BuffDataObject mAddBuffData;
        public float mBuffDuration;
        /// <summary>
        /// Hit radius along x only; the test is strict, so a target exactly mDamageRange away is
        /// missed.
        /// </summary>
        public float mDamageRange = 1;
        /// <summary>
        /// Seconds between start and the damage check; zero or less checks at once.
        /// </summary>
        public float mDamageCheckDelay = 0.2f;
        public int mDamage = 1;

        public Action_CockRangeDamage() : base(ActionExcutionReason.Behavior)
        {
        }
    }

    public class ActionExecution_CockRangeDamage : ActionExecutionEntity
    {
        public Action_CockRangeDamage mActionData
        {
            get { return mData.mIncomingData as Action_CockRangeDamage; }
        }

        private CustomAIComponent mAIComponent => mExecutor.mAIComponent as CustomAIComponent;
        
        protected override void Executing()
        {
            if (mActionData.mAttackPointEffect != null && mActionData.mAttackPointEffect.Enable)
            {
                var effect = Entity.CreateWithParent<EffectEntity>(Entity.Master, mActionData.mAttackPointEffect);
                effect.InitEffect(mActionData.mAttackPointEffect, mExecutor, mExecutor.mAIComponent.mTargetUnit,
                    mActionData.mStartPosition);
            }

            CheckDamage().Coroutine();
        }

        private async ETTask CheckDamage()
        {
            if (mActionData.mDamageCheckDelay > 0)
            {
                await WaitAsync(mActionData.mDamageCheckDelay);
            }

            // E.g. start x 5, target x 5.8 and range 1 give a distance of 0.8 < 1, so the target
            // is hit. The target is read after the delay, so it can differ from the one at start.
            if (GetTargetDest() < mActionData.mDamageRange)
            {
                ExecAttack();
            }
            
            EndExecute();
        }

        private float GetTargetDest()
        {
            var target = mAIComponent.mTargetUnit;
            // A missing or damage-immune target returns long.MaxValue, which no range exceeds, so
            // ExecAttack is skipped.
            if (target == null)
                return long.MaxValue;

            // 无敌
            if (target.mIsImmuneDamage)
                return long.MaxValue;
            
            return Mathf.Abs(mActionData.mStartPosition.x - target.mPosition.x);
        }

        /// <summary>
        /// Creates an effect only when the config is set and enabled, otherwise returning null. The
        /// effect is parented to Entity.Master or, for unit-attached configs, to the target unit.
        /// </summary>
        protected EffectEntity AddEffect(EffectConfig effectConfig, UnitEntity targetUnit, Vector3 position)
        {
            if (effectConfig == null || !effectConfig.Enable)
            {
                return null;
            }

            Entity entity;
            if (!effectConfig.IsAttachUnit)
            {
                entity = Entity.Master;
            }
            else
            {
                entity = targetUnit;
            }

            var effect = Entity.CreateWithParent<EffectEntity>(entity, effectConfig);
            effect.InitEffect(effectConfig, targetUnit, targetUnit, position);

            return effect;
        }

        private void ExecAttack()
        {
            (mAIComponent.mTargetUnit.mBehaviorComponent as CustomBehaviorComponent)
                .OnAttacked(AttackType.SkillAttack, mActionData.mDamage, mExecutor);
            // A buff is added only when buff data is set and there is a target.
            if (mActionData.mAddBuffData != null)
            {
                var buffTarget = mAIComponent.mTargetUnit;
                if (buffTarget != null)
                {
                    BuffAbilityEntity buffAbility = buffTarget.AttachBuffAbility(mActionData.mAddBuffData);
                    buffAbility.mCasterUnit = mExecutor;
                    // The buff's level follows the skill ability when one is present; otherwise
                    // the level is left unchanged.
                    if (mExecData.mSkillAbilityEntity != null)
                    {
                        buffAbility.mLevel = mExecData.mSkillAbilityEntity.mLevel;
                    }

                    // A zero duration keeps the buff's own lifetime; any other value overrides it.
                    if (mActionData.mBuffDuration != 0)
                    {
                        buffAbility.mLifeTime = mActionData.mBuffDuration;
                    }

                    buffAbility.ActivateAbility();
                }
            }

            if (mActionData.mAttackedEffect != null && mActionData.mAttackedEffect.Enable)
            {
                var effect = Entity.CreateWithParent<EffectEntity>(Entity.Master, mActionData.mAttackedEffect);
                effect.InitEffect(mActionData.mAttackedEffect, mExecutor, mExecutor.mAIComponent.mTargetUnit,
                    mExecutor.mAIComponent.mTargetUnit.mPosition);
            }
        }
    }
}
