/*
 * Runs a range-damage skill by spawning one Action_CockRangeDamage per entry in the config's
 * mDamages, each after its own delay, and ending the skill after the longest delay plus 0.1 s. The
 * release animation mode decides how the animation plays: Loop sets the release status and
 * triggers once, OnceRelease triggers once, and EveryRelease triggers before each damage entry. A
 * buff goes either once to the caster at start or, through each damage action, to the unit it
 * hits. OnDestroy clears the release status.
 */
using IXNOVIA.Combat;
using ET;
using UnityEngine;

namespace IXNOVIA.Combat
{
    public class SkillExecution_RangeDamage : SkillExecution
    {
        private SkillConfig_RangeDamage mSkillConfig;
        protected ExecutionEntity mCurExecutionEntity;

        private CustomGameUnitView mGameUnitView => mExecutor.mUnitViewComponent.mUnitView as CustomGameUnitView;

        #region Override Methodss

        public override void Awake(object initData = null)
        {
            base.Awake(initData);
            // The cast yields null when the skill's template config is of another type.
            mSkillConfig = mSkillAbility.mSkillData.SkillTemplateConfig as SkillConfig_RangeDamage;
        }

        public override void OnDestroy()
        {
            // The release status is cleared before base teardown, which also stops a Loop
            // animation still running.
            StopAnimation();
            base.OnDestroy();
        }

        protected override void SkillExecuting()
        {
            if (mSkillConfig.mReleaseAnimation == ReleaseAnimationType.Loop)
            {
                PlayAnimation(true);
            }
            else if (mSkillConfig.mReleaseAnimation == ReleaseAnimationType.OnceRelease)
            {
                PlayAnimation(false);
            }

            if (mSkillConfig.mIsAddBuff)
            {
                if (mSkillConfig.mAddBuffData != null)
                {
                    if (mSkillConfig.mIsSelfAddBuff)
                    {
                        // The self-buff is applied once here; a target buff goes to each unit hit below.
                        BuffAbilityEntity buffAbilityEntity = mExecutor.AttachBuffAbility(mSkillConfig.mAddBuffData);
                        buffAbilityEntity.mCasterUnit = mExecutor;
                        buffAbilityEntity.mLifeTime = mSkillConfig.mBuffDuration;
                        buffAbilityEntity.ActivateAbility();
                    }
                }
            }

            AsyncSkillExecuting().Coroutine();
        }

        protected override void PlayAnimation()
        {
            if (mSkillConfig.mReleaseAnimation == ReleaseAnimationType.Loop)
            {
                PlayAnimation(true);
            }
            else if (mSkillConfig.mReleaseAnimation == ReleaseAnimationType.OnceRelease)
            {
                PlayAnimation(false);
            }
        }

        #endregion

        private async ETTask AsyncSkillExecuting()
        {
            // 计算最大延迟时间
            float maxDelay = 0f;
            // Each entry is started without awaiting, so all delays count from the same moment;
            // e.g. delays 0, 0.3 and 0.5 spawn damage at those times, and the skill ends 0.6 s
            // after start.
            for (int i = 0; i < mSkillConfig.mDamages.Count; i++)
            {
                var config = mSkillConfig.mDamages[i];

                // 更新最大延迟时间
                if (config.mDelayTime > maxDelay)
                {
                    maxDelay = config.mDelayTime;
                }

                DelayCreateDamage(config).Coroutine();
            }

            // 等待所有伤害创建完成（最大延迟时间 + 缓冲时间）
            if (maxDelay > 0)
            {
                // With no positive delay the skill ends at once, without the 0.1 s margin. This
                // wait does not include each action's mDamageCheckDelay.
                await WaitAsync(maxDelay + 0.1f);
            }

            EndExecuteWithSkillAfter().Coroutine();
        }

        private async ETTask DelayCreateDamage(RangeDamageConfig config)
        {
            if (config.mDelayTime > 0)
            {
                await WaitAsync(config.mDelayTime);
            }

            // 技能释放动画
            if (mSkillConfig.mReleaseAnimation == ReleaseAnimationType.EveryRelease)
            {
                PlayAnimation(false);
            }

            Action_CockRangeDamage action = new Action_CockRangeDamage();

            action.mAttackedEffect = mSkillConfig.mAttackedEffect;
            action.mAttackPointEffect = mSkillConfig.mAttackPointEffect;
            action.mDamageRange = mSkillConfig.mDamageRange;
            action.mDamageCheckDelay = mSkillConfig.mDamageCheckDelay;

            if (mSkillConfig.mIsAddBuff)
            {
                // A target buff is passed to the damage action only when the buff isn't
                // self-applied, so it lands only on a unit that is hit.
                if (!mSkillConfig.mIsSelfAddBuff)
                {
                    action.mAddBuffData = mSkillConfig.mAddBuffData;
                    action.mBuffDuration = mSkillConfig.mBuffDuration;
                }
            }

            // Damage is AttackPower × mDamageRate, truncated by the int cast; e.g. 37 × 1.5 = 55.5
            // becomes 55.
            float damage = mExecutor.mAttributeComponent[AttributeType.AttackPower] * mSkillConfig.mDamageRate;
            action.mDamage = (int)damage;

            // The start position is taken from the executor when this entry fires, so a unit that
            // moved during the delay spawns damage from its new x, shifted by a fixed offset or a
            // random one within mOffsetXRange.
            Vector3 startPosition = mExecutor.mPosition;
            if (config.mIsFixX)
            {
                startPosition.x += config.mOffsetX;
            }
            else
            {
                startPosition.x += RandomHelper.RandomRange(config.mOffsetXRange.Start, config.mOffsetXRange.End);
            }
            action.mStartPosition = startPosition;

            action.mExcutorUnit.mSpecifyUnit = mExecutor;

            action.CreateExecution(new ExecData()
                { mBehaviorExcutorUnit = mExecutor, mBehaviorInputUnit = mExecutor.mAIComponent.mTargetUnit })
                .BeginExecute().Coroutine();
        }

        private void PlayAnimation(bool loop)
        {
            if (loop)
            {
                mGameUnitView.SetReleaseSkillStatus(true);
            }

            mGameUnitView.TriggerRelease();
        }

        private void StopAnimation()
        {
            if (mGameUnitView != null)
            {
                mGameUnitView.SetReleaseSkillStatus(false);
            }
        }
    }
}
