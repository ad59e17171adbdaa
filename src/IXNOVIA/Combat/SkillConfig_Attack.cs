/*
 * Settings read by SkillExecution_Attack, which the Skill attribute names as its runner: the
 * attack animation kind, a damage multiplier, an optional buff with its target and lifetime, and
 * an attack-point effect.
 */
using UnityEngine;

namespace IXNOVIA.Combat
{
    [Skill("立即攻击", 2, typeof(SkillExecution_Attack))]
    public class SkillConfig_Attack: SkillConfigBase
    {
        public AttackType       mAttackType;
        public float            mDamageRate         = 1f;
        public bool             mIsSelfAddBuff;
        public bool             mIsNotNeedHited;
        public BuffDataObject   mBuffData;
        public EffectConfig     mAttackPointEffect  = new EffectConfig();
        public float            mDuration;

        public override string InfoLabel { get; set; } = "立即执行攻击动作";
    }
}
