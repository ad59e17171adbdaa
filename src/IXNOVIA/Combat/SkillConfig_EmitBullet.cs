/*
 * Settings for a bullet skill run by SkillExecution_EmitBullet: one shared set of bullet, damage,
 * buff and hit-effect values, plus a list of entries that each spawn one bullet with its own delay
 * and height.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// One bullet in the volley, started mDelayTime after the skill begins; its height is the fixed
    /// mOffsetY when mIsFixY is set, otherwise a random value from mOffsetYRange.
    /// </summary>
    public class BulletEmitConfig
    {
        public float    mDelayTime;
        public float    mOffsetY;
        public Range    mOffsetYRange;
        public bool     mIsFixY = true;
    }

    [Skill("弹丸技能", 2, typeof(SkillExecution_EmitBullet))]
    public class SkillConfig_EmitBullet : SkillConfigBase
    {
        public GameObject                   mBulletRes;
        public float                        mScale                  = 1f;
        public float                        mMoveSpeed              = 10f;
        public float                        mMaxMoveLen             = 5f;
        public float                        mDamageRate             = 1f;
        public float                        mBuffDuration           = 2f;
        public bool                         mAttackedDestroy;
        public bool                         mIsAddBuff;
        public bool                         mIsSelfAddBuff;
        public BuffDataObject               mAddBuffData;
        public List<BulletEmitConfig>       mBullets                = new List<BulletEmitConfig>();
        public EffectConfig                 mAttackedEffect         = new EffectConfig();
        /// <summary>
        /// EveryRelease triggers the release animation once per bullet, OnceRelease triggers it
        /// once per skill, and Loop sets a held release status.
        /// </summary>
        public ReleaseAnimationType         mReleaseAnimation       = ReleaseAnimationType.EveryRelease;
        public override string InfoLabel { get; set; }              = "发射弹丸技能";
    }
}
