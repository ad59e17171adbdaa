/*
 * Skill template that runs an action list through SkillExecution_ActionList, its actions marked as
 * coming from a skill release.
 */
using UnityEngine;

namespace IXNOVIA.Combat
{
    [Skill("自定义通用技能", 2, typeof(SkillExecution_ActionList))]
    public class SkillConfig_ActionList : SkillConfigBase
    {
        public override string InfoLabel { get; set; } = "通用技能：执行动作列表";
        
        public EventData mEventData = new EventData(ActionExcutionReason.SkillRelease);
    }
}
