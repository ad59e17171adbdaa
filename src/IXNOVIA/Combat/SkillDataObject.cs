/*
 * A ScriptableObject holding one skill's settings, created from the asset menu with the default
 * name Skill_Unknow: cooldowns, shake times, audio, release effect, child buffs and a template
 * config.
 */
using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;

namespace IXNOVIA.Combat
{
    [CreateAssetMenu(fileName = "Skill_Unknow", menuName = "战斗引擎/技能配置")]
    [ConfigType("Skill")]
    public class SkillDataObject : CustomSerializedScriptableObject
    {
        /// <summary>
        /// 冷却时间（释放后）
        /// </summary>
        public float ColdTime;
        /// <summary>
        /// 激活时的冷却时间
        /// </summary>
        public float AwakeColdTime;
        /// <summary>
        /// 前摇
        /// </summary>
        public float mBehindShakeTime;
        /// <summary>
        /// 后摇
        /// </summary>
        public float mAfterShakeTime;
        public AudioClip mSkillAudioClip;
        /// <summary>
        /// Initialized so that new assets start with an effect config rather than null; ChildBuffs
        /// likewise starts as an empty list.
        /// </summary>
        public EffectConfig mSkillReleaseEffect = new EffectConfig();

        /// <summary>
        /// Space only adds 20 pixels of inspector spacing above ChildBuffs.
        /// </summary>
        [Space(20)]
        public List<BuffDataObject> ChildBuffs = new List<BuffDataObject>();
        /// <summary>
        /// 技能模版：决定技能执行器
        /// </summary>
        public SkillConfigBase SkillTemplateConfig;
    }
}
