/*
 * Holds the inspector-edited settings of an add-buff skill, registered with SkillExecution_AddBuff
 * as its execution: an effect config, a flag labelled as the buff's target, the buff data asset
 * and a duration that defaults to 2 seconds.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace IXNOVIA.Combat
{
    [Skill("添加Buff", 2, typeof(SkillExecution_AddBuff))]
    public class SkillConfig_AddBuff : SkillConfigBase
    {
        [ShowInInspector]
        [LabelText("buff描述")]
        public override string InfoLabel { get; set; } = "添加Buff";
        
        public EffectConfig mAttackedEffect = new EffectConfig();

        [LabelText("添加Buff对象")] 
        public bool mIsSelf = true;
        
        [LabelText("Buff的具体数据资源")] 
        public BuffDataObject mAddBuffData;

        [LabelText("持续时间")] 
        public float mBuffDuration = 2f;
    }
}
