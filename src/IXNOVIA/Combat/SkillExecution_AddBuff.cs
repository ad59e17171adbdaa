/*
 * Applies a buff as a skill: on execution it attaches the configured buff to the caster or to the
 * AI's current target, waits through the base WaitSkillAfter, then ends. The buff takes the caster
 * as its source and the skill's level when a skill ability is present. Animation is a single
 * release trigger on the unit view, and destruction clears the view's release-skill status.
 */
using UnityEngine;
using DG.Tweening;
using ET;

namespace IXNOVIA.Combat
{
    public class SkillExecution_AddBuff : SkillExecution
    {
        private SkillConfig_AddBuff                 mSkillConfig;
        protected ExecutionEntity                   mCurExecutionEntity;
        private CustomGameUnitView                  mGameUnitView      => mExecutor.mUnitViewComponent.mUnitView as CustomGameUnitView;

        public override void Awake(object initData = null)
        {
            base.Awake(initData);
            // Precondition: the skill's template config is a SkillConfig_AddBuff, because the as
            // cast gives null for any other type and later members read mSkillConfig unchecked.
            mSkillConfig = this.mSkillAbility.mSkillData.SkillTemplateConfig as SkillConfig_AddBuff;
        }

        public override void OnDestroy()
        {
            StopAnimation();
            base.OnDestroy();
        }

        protected override void SkillExecuting()
        {
            // Coroutine() starts the chain without awaiting, so SkillExecuting returns at once
            // while the buff, the wait and the end run on.
            AsyncExecuting().Coroutine();
        }

        private async ETTask AsyncExecuting()
        {
            AddBuff(mSkillConfig.mAddBuffData, mSkillConfig.mBuffDuration);
            await WaitSkillAfter();
            EndExecute();
        }

        private void AddBuff(BuffDataObject buffData, float duration)
        {
            if (buffData != null)
            {
                // mIsSelf picks the caster; otherwise the AI component's current target, and when
                // that is null nothing is attached.
                UnitEntity executeUnit = this.mSkillConfig.mIsSelf ? mExecutor : mExecutor.mAIComponent.mTargetUnit;
                if (executeUnit != null)
                {
                    BuffAbilityEntity buffAbility       = executeUnit.AttachBuffAbility(buffData);
                    buffAbility.mCasterUnit             = mExecutor;
                    if (this.mSkillAbility != null)
                    {
                        buffAbility.mLevel              = this.mSkillAbility.mLevel;
                    }
                    // A duration of exactly 0 leaves mLifeTime as AttachBuffAbility set it; any
                    // other value overrides it.
                    if (duration != 0f)
                    {
                        buffAbility.mLifeTime           = duration;
                    }
                    buffAbility.ActivateAbility();
                }
            }
        }

        protected override void PlayAnimation()
        {
            // This override always takes the one-shot TriggerRelease path.
            this.PlayAnimation(false);
        }

        private void PlayAnimation(bool loop)
        {
            if (loop)
            {
                if (this.mGameUnitView != null)
                {
                    this.mGameUnitView.SetReleaseSkillStatus(true);
                }
            }
            else
            {
                if (this.mGameUnitView != null)
                {
                    this.mGameUnitView.TriggerRelease();
                }
            }
        }

        private void StopAnimation()
        {
            if (this.mGameUnitView != null)
            {
                this.mGameUnitView.SetReleaseSkillStatus(false);
            }
        }
    }
}
