/*
 * Skill ability held by a unit: activation sets the initial cooldown and attaches and activates
 * each child buff on the owner, and ending destroys those buffs. Update counts the cooldown down
 * each frame, and CreateExecution passes this ability as init data to the skill template's
 * execution.
 */
using System.Collections.Generic;

namespace IXNOVIA.Combat
{
    public class SkillAbilityEntity : AbilityEntity
    {
        public float mCooldownTime;
        public SkillDataObject mSkillData => mInitData as SkillDataObject;
        public List<BuffAbilityEntity> mChildBuffList = new List<BuffAbilityEntity>();
        public int mLevel = 1;
        
        public override void Update(float dt)
        {
            base.Update(dt);
            // The last step can take the cooldown below zero, e.g. 0.01 minus a 0.016 frame leaves
            // -0.006.
            if (mCooldownTime > 0)
            {
                mCooldownTime -= dt;
            }
        }

        public override void ActivateAbility()
        {
            Log.Debug("添加技能:" + mSkillData.Name);
            // Activation uses AwakeColdTime, while each release in SkillExecution resets the
            // cooldown to ColdTime.
            this.mCooldownTime = mSkillData.AwakeColdTime;
            if (this.mSkillData.ChildBuffs.Count > 0)
            {
                foreach (var buffData in mSkillData.ChildBuffs)
                {
                    BuffAbilityEntity buffAbilityEntity = this.mOwnerUnit.AttachBuffAbility(buffData);
                    // The owner is set as caster before the buff is activated.
                    buffAbilityEntity.mCasterUnit = mOwnerUnit;
                    mChildBuffList.Add(buffAbilityEntity);
                    buffAbilityEntity.ActivateAbility();
                }
            }
        }
        
        protected override void EndAbility()
        {
            Log.Debug("移除技能:" + mSkillData.Name);
            foreach (var buffAbilityEntity in mChildBuffList)
            {
                Entity.Destroy(buffAbilityEntity);
            }
            mChildBuffList.Clear();
        }

        public SkillExecution CreateExecution()
        {
            return this.mSkillData.SkillTemplateConfig.CreateExecution(this.mOwnerUnit, this);
        }
    }
}
