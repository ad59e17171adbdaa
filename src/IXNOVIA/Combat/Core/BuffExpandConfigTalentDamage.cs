/*
 * Holds the settings for the talent damage buff, including a per-level damage-rate list that
 * defaults to three rates of 1.
 */
using System.Collections.Generic;

namespace IXNOVIA.Combat.Core
{
    [Buff("造成伤害",1,typeof(BuffExpandAbilityTalentDamage))]
    public class BuffExpandConfigTalentDamage:BuffExpandConfigConditionTalent
    {
        public bool mIsSelf;
        public List<float> mDamgeRate;
        public bool mIsRepeat;
        public EffectConfig mOwnerEffect;
        public EffectConfig mTargetEffect;
        public float GetDamageRate(int level)
        {
            // Level 1 maps to index 0, and levels past the end of the list reuse its last rate:
            // for example, level 5 with three rates uses index 2.
            int arrayIndex = mDamgeRate.Count > level - 1 ? level - 1 : mDamgeRate.Count - 1;
            return mDamgeRate[arrayIndex];
        }

        public BuffExpandConfigTalentDamage()
        {
            mDamgeRate = new List<float>() { 1f, 1f, 1f };
            mIsRepeat = true;
            mOwnerEffect = new EffectConfig();
            mTargetEffect = new EffectConfig();
        }
    }
}
