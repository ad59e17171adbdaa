/*
 * Runs a backward jump as a skill. On execution it can buff the caster with lifetime mDuration,
 * then builds a jump action of mJumpLen with the caster as executor and the AI's current target as
 * input. It stores that action in mCurExecutionEntity and ends the skill once awaiting the action
 * completes, while destruction ends an action that is still valid.
 */
using UnityEngine;
using ET;

namespace IXNOVIA.Combat
{
    public class SkillExecution_JumpBack : SkillExecution
    {
        private SkillConfig_JumpBack       mSkillConfig;
        protected ExecutionEntity        mCurExecutionEntity;

        public override void Awake(object initData = null)
        {
            base.Awake(initData);
            this.mSkillConfig = this.mSkillAbility.mSkillData.SkillTemplateConfig as SkillConfig_JumpBack;
        }

        public override void OnDestroy()
        {
            // Stops a jump still in progress when the skill is torn down early.
            if (Entity.IsVaild(mCurExecutionEntity))
            {
                mCurExecutionEntity.EndExecute();
            }
            mCurExecutionEntity = null;
            base.OnDestroy();
        }

        protected override void SkillExecuting()
        {
            // The buff goes on the caster before the jump action is built, so it applies
            // regardless of how the jump goes.
            if(mSkillConfig.mBuffData != null)
            {
                BuffAbilityEntity buffAbility   = mExecutor.AttachBuffAbility(mSkillConfig.mBuffData);
                buffAbility.mCasterUnit         = mExecutor;
                buffAbility.mLifeTime           = mSkillConfig.mDuration;
                buffAbility.ActivateAbility();
            }
            AsyncExecuting().Coroutine();
        }

        private async ETTask AsyncExecuting()
        {
            mCurExecutionEntity   = this.CreateAction();
            await this.mCurExecutionEntity.BeginExecute();
            EndExecute();
        }

        private ExecutionEntity CreateAction()
        {
            Action_CockJumpBack         jumpBehavior        = new Action_CockJumpBack();
            jumpBehavior.mJumpLen                           = mSkillConfig.mJumpLen;
            // mSpecifyUnit and mBehaviorExcutorUnit both name the caster, while mBehaviorInputUnit
            // is the AI's current target and may be null.
            jumpBehavior.mExcutorUnit.mSpecifyUnit          = mExecutor;
            ActionExecutionEntity jumpExecution             = jumpBehavior.CreateExecution(new ExecData()
            {
                mBehaviorExcutorUnit = mExecutor,
                mBehaviorInputUnit = mExecutor.mAIComponent.mTargetUnit
            });
            jumpExecution.BeginExecute().Coroutine();
            return jumpExecution;
        }
    }
}
