/*
 * Settings read by SkillExecution_JumpBack: the jump length, plus an optional buff put on the
 * caster with lifetime mDuration.
 */
using DG.Tweening;
using UnityEngine;

namespace IXNOVIA.Combat
{
    [Skill("后跳攻击", 2, typeof(SkillExecution_JumpBack))]
    public class SkillConfig_JumpBack : SkillConfigBase
    {
        public float   mJumpLen = 2f;
        public float   mDuration      = 2f;
        public BuffDataObject   mBuffData;

        public override string InfoLabel { get; set; } = "后跳";
    }
}
