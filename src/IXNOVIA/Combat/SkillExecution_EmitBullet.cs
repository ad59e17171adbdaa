/*
 * Runs a bullet skill: each configured entry spawns one bullet after its own delay, with damage
 * taken from the caster's attack power and a start height that is fixed or random. A self-buff is
 * applied once at cast time, while a target buff is handed to every bullet. The skill ends through
 * the base EndExecuteWithSkillAfter once the longest delay has passed. Animation follows
 * mReleaseAnimation: once per bullet, once per skill, or looped until destruction clears the
 * release status.
 */
using UnityEngine;
using ET;

namespace IXNOVIA.Combat
{
    public class SkillExecution_EmitBullet : SkillExecution
    {
        private SkillConfig_EmitBullet          mSkillConfig;
        private CustomGameUnitView              mGameUnitView => mExecutor.mUnitViewComponent.mUnitView as CustomGameUnitView;

        public override void Awake(object initData = null)
        {
            base.Awake(initData);
            mSkillConfig        = this.mSkillAbility.mSkillData.SkillTemplateConfig as SkillConfig_EmitBullet;
        }

        public override void OnDestroy()
        {
            StopAnimation();
            base.OnDestroy();
        }

        protected override void SkillExecuting()
        {
            // A self-buff needs mIsAddBuff, buff data and mIsSelfAddBuff, and goes on the caster
            // once per skill rather than once per bullet.
            if(mSkillConfig.mIsAddBuff && mSkillConfig.mAddBuffData != null && mSkillConfig.mIsSelfAddBuff)
            {
                BuffAbilityEntity buffAbility       = mExecutor.AttachBuffAbility(mSkillConfig.mAddBuffData);
                buffAbility.mCasterUnit             = mExecutor;
                buffAbility.mLifeTime               = mSkillConfig.mBuffDuration;
                buffAbility.ActivateAbility();
            }
            AsyncSkillExecuting().Coroutine();
        }

        protected override void PlayAnimation()
        {
            // EveryRelease has no branch here, because DelayCreateBullet triggers the animation
            // for each bullet.
            if (mSkillConfig.mReleaseAnimation == ReleaseAnimationType.Loop)
            {
                this.PlayAnimation(true);
            }
            else if(mSkillConfig.mReleaseAnimation == ReleaseAnimationType.OnceRelease)
            {
                this.PlayAnimation(false);
            }
        }

        private async ETTask AsyncSkillExecuting()
        {
            // Tracks the largest delay so the skill ends after the last bullet has spawned; delays
            // of 0, 0.3 and 0.5 start three bullets and wait 0.6 before ending.
            float maxWaitTime                   = 0;
            for (int i = 0; i < mSkillConfig.mBullets.Count; i++)
            {
                BulletEmitConfig bulletConfig   = mSkillConfig.mBullets[i];
                if (bulletConfig.mDelayTime > maxWaitTime)
                {
                    maxWaitTime                 = bulletConfig.mDelayTime;
                }
                // Each bullet waits on its own, so every delay counts from now rather than from
                // the previous bullet.
                ETTask task                     = this.DelayCreateBullet(bulletConfig);
                task.Coroutine();
            }

            // With no entries, or with every delay at 0, there is no wait and the skill ends right
            // after spawning.
            if(maxWaitTime > 0)
            {
                await WaitAsync(maxWaitTime + 0.1f);
            }
            // Also started without awaiting, so AsyncSkillExecuting finishes before the
            // after-skill end does.
            EndExecuteWithSkillAfter().Coroutine();
        }

        private async ETTask DelayCreateBullet(BulletEmitConfig config)
        {
            float time = config.mDelayTime;
            if (time > 0)
            {
                await WaitAsync(time);
            }
            
            if (mSkillConfig.mReleaseAnimation == ReleaseAnimationType.EveryRelease)
            {
                this.PlayAnimation(false);
            }

            Action_CockEmitBullet behavior              = new Action_CockEmitBullet();
            behavior.mMoveSpeed                         = mSkillConfig.mMoveSpeed;
            behavior.mMaxMoveLen                        = mSkillConfig.mMaxMoveLen;
            behavior.mBulletRes                         = mSkillConfig.mBulletRes;
            behavior.mScale                             = mSkillConfig.mScale;
            behavior.mAttackedEffect                    = this.mSkillConfig.mAttackedEffect;
            // Target buffs travel with the bullet; a self-buff was already applied in
            // SkillExecuting and is left off here.
            if(this.mSkillConfig.mIsAddBuff && !this.mSkillConfig.mIsSelfAddBuff)
            {
                behavior.mAddBuffData                   = mSkillConfig.mAddBuffData;
                behavior.mBuffDuration                  = mSkillConfig.mBuffDuration;
            }
            // Read when this bullet spawns, after its delay, so each bullet uses the caster's
            // attack power at that moment; 15 times 1.5 gives 22.5, which is stored as 22.
            float behaviorDamage                        = mExecutor.mAttributeComponent[AttributeType.AttackPower] * mSkillConfig.mDamageRate;
            behavior.mDamage                            = (int)behaviorDamage;
            Vector3 position = mExecutor.mPosition;
            // Bullets start half a unit above the caster, plus either the fixed mOffsetY or a
            // random pick between the range's Start and End.
            position.y                                 += 0.5f;
            if (config.mIsFixY)
            {
                position.y += config.mOffsetY;
            }
            else
            {
                position.y += RandomHelper.RandomRange(config.mOffsetYRange.Start, config.mOffsetYRange.End);
            }
            behavior.mStartPosition                     = position;
            behavior.mAttackedDestroy                   = this.mSkillConfig.mAttackedDestroy;
            behavior.mExcutorUnit.mSpecifyUnit          = mExecutor;
            var behaviorEntity                          = behavior.CreateExecution(new ExecData()
            {
                mBehaviorExcutorUnit = mExecutor,
                mBehaviorInputUnit = mExecutor.mAIComponent.mTargetUnit
            });
            // The bullet execution runs on its own and is held in no field, so this class's
            // OnDestroy does not reach it.
            behaviorEntity.BeginExecute().Coroutine();
        }

        private void PlayAnimation(bool loop)
        {
            if (loop)
            {
                // Loop sets the release status before triggering, and StopAnimation clears it on
                // destroy; unlike StopAnimation, this path expects mGameUnitView to be non-null.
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
