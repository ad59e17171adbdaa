/*
 * Holds the settings for the stacking attribute talent; by default it repeats, and the -1 layer
 * settings mean unlimited layers and removal of every layer on each end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace IXNOVIA.Combat.Core
{
    [Buff("修改属性",1,typeof(BuffExpandAbilityTalentModifyAttribute))]
    public class BuffExpandConfigTalentModifyAttribute:BuffExpandConfigConditionTalent
    {
        public bool mIsSelf = true;
        public List<AttributeModifyWithLevel> mAttribteList = new List<AttributeModifyWithLevel>();
        public int mMaxLayer = -1;
        public int mOnceReduceLayer = -1;
        public bool mIsRepeat = true;
        public EffectConfig mOwnerEffect = new EffectConfig();
        public EffectConfig mTargetEffect = new EffectConfig();
        public EffectConfig mBuffEffect = new EffectConfig();
    }
}
