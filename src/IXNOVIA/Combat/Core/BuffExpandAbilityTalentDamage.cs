/*
 * Deals one skill-attack damage hit when a talent condition fires, scaled from the owner's attack
 * power by a per-level rate, and plays the owner and target effects. When the talent ends, it
 * reports the talent as inactive and, for non-talent abilities, marks itself for destruction.
 */
namespace IXNOVIA.Combat.Core
{
    public class BuffExpandAbilityTalentDamage : BuffExpandAbilityConditionTalent
    {
        private bool mIsActivated;

        private BuffExpandConfigTalentDamage mBuffConfig
        {
            get
            {
                return mInitData as BuffExpandConfigTalentDamage;
            }
        }

        protected override void OnActivateTalent()
        {
            base.OnActivateTalent();
            // When repeat is disabled, only the first activation deals damage, because
            // mIsActivated is never cleared afterwards.
            if (!mBuffConfig.mIsRepeat)
            {
                if (mIsActivated)
                {
                    return;
                }
            }

            var targetUnit = GetTargetUnit(mBuffConfig.mIsSelf);

            if (targetUnit == null)
            {
                return;
            }

            BattleManager.Instance.OnTalentStatusChanged?.Invoke(mOwnerUnit.mGroupType == GroupType.SelfTeam,
                mBuffAbility.mBuffData.Id, true);

            AddEffect(mBuffConfig.mOwnerEffect, mOwnerUnit);
            AddEffect(mBuffConfig.mTargetEffect, targetUnit);

            mIsActivated = true;

            // The int cast truncates the product: for example, 150 attack power at rate 1.5 deals
            // 225.
            float damage = this.mOwnerUnit.mAttributeComponent[AttributeType.AttackPower] * mBuffConfig.GetDamageRate(mLevel);
            var customBehavior = targetUnit.mBehaviorComponent as CustomBehaviorComponent;
            customBehavior.OnAttacked(AttackType.SkillAttack,(int) damage, mOwnerUnit);
        }

        protected override void OnEndTalent(bool abilityEnd)
        {
            base.OnEndTalent(abilityEnd);
            BattleManager.Instance.OnTalentStatusChanged?.Invoke(mOwnerUnit.mGroupType == GroupType.SelfTeam,
                mBuffAbility.mBuffData.Id, false);
            // Non-talent sources act once and are marked for removal when they end.
            if (mBuffAbility.mIsTanlent==false)
            {
                this.mIsWillDestory = true;
            }
        }
    }
}
