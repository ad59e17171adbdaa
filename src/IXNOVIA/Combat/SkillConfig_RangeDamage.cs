/*
 * Settings for an area-damage skill run by SkillExecution_RangeDamage: a damage range and
 * multiplier, a check delay, an optional buff with its target flag and lifetime, hit and
 * attack-point effects, and a list of per-hit entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// One damage entry with its own delay and an X offset given either as the fixed mOffsetX or as
    /// mOffsetXRange; mIsFixX defaults to true.
    /// </summary>
    public class RangeDamageConfig
    {
        public float    mDelayTime;
        public float    mOffsetX;
        public Range    mOffsetXRange;
        public bool     mIsFixX = true;
    }

    [Skill("范围伤害", 2, typeof(SkillExecution_RangeDamage))]
    public class SkillConfig_RangeDamage : SkillConfigBase
    {
        public float                        mDamageRange            = 1f;
        public float                        mDamageRate             = 1f;
        public float                        mDamageCheckDelay       = 0.2f;
        public float                        mBuffDuration           = 2f;
        public bool                         mIsAddBuff;
        public bool                         mIsSelfAddBuff;
        public BuffDataObject               mAddBuffData;
        /// <summary>
        /// Starts empty, so a new config has no damage entries until some are added.
        /// </summary>
        public List<RangeDamageConfig>      mDamages                = new List<RangeDamageConfig>();
        public EffectConfig                 mAttackedEffect         = new EffectConfig();
        public EffectConfig                 mAttackPointEffect      = new EffectConfig();
        public ReleaseAnimationType         mReleaseAnimation       = ReleaseAnimationType.EveryRelease;
        public override string InfoLabel { get; set; } = "范围伤害技能";
    }
}
