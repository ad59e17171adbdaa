/*
 * Routes combat feedback (damage numbers, misses and skill names) to a single scene instance
 * through static entry points. Each static method returns quietly when no instance exists.
 * Otherwise it calls a protected virtual hook that is empty here, so subclasses supply the
 * display. Skill names also require mIsShowSkillName.
 */
using System;
using UnityEngine;
namespace IXNOVIA.Combat
{
    /// <summary>
    /// 显示伤害
    /// </summary>
    public class ShowBattleInfo : CustomBehaviour
    {
        public bool mIsShowDamageRange;
        public float mDefaultShowTime = 0.2F;
        public GameObject mShowPrefab;
        public bool mIsShowSkillName;
        [HideInInspector]
        public static ShowBattleInfo Instance;
        private void Awake()
        {
            Instance = this;
        }
        private void OnDestroy()
        {
            Instance = null;
        }
        public static void ShowDamage(UnitEntity unitEntity, int damage, bool crit)
        {
            if (Instance == null)
            {
                return;
            }
            // crit is passed through untouched for the override to style.
            Instance._showDamage(unitEntity, damage, crit);
        }
        protected virtual void _showDamage(UnitEntity unitEntity, int damage, bool crit)
        {
        }
        public static void ShowMiss(UnitEntity unitEntity)
        {
            if (Instance == null)
            {
                return;
            }
            Instance._showMiss(unitEntity);
        }
        protected virtual void _showMiss(UnitEntity unitEntity)
        {
        }
        public static void ShowDamageRange(Vector3 position, float rotation, DamageRangeConfig damageRangeConfig, float showTime = 0F)
        {

        }
        private void _showDamageRange(Vector3 position, float rotation, DamageRangeConfig damageRangeConfig, float showTime)
        {
            if (mShowPrefab == null)
            {
                Debug.LogWarning("DamageRange 未设置预设体");
                return;
            }
            if (damageRangeConfig.mDamageRangeType == DamageRangeType.Single)
            {
                return;
            }
            if (showTime <= 0F)
            {
                showTime = mDefaultShowTime;
            }
            GameObject showObject = GameObject.Instantiate(mShowPrefab);
            showObject.transform.SetParent(BattleContext.Instance.mBattleRoot.transform);
            showObject.transform.position = position;
            showObject.transform.localScale = Vector3.one * damageRangeConfig.mMaxRange;
            if (damageRangeConfig.mDamageRangeType == DamageRangeType.Sector)
            {
                var spriteRender = showObject.GetComponentInChildren<SpriteRenderer>();
                spriteRender.material.SetFloat("_Arc1", 360F - damageRangeConfig.mAngel);
                spriteRender.material.SetFloat("_Angle", MathHelper.FixAngle((360F - damageRangeConfig.mAngel) / 2F - 90F - rotation));
            }
            if (showTime > 0F)
            {
                StartSchedulerOnce(() => { Destroy(showObject); }, showTime);
            }
        }
        /// <summary>
        /// 显示技能名称
        /// </summary>
        /// <param name="unitEntity"></param>
        /// <param name="skillData"></param>
        public static void ShowSkillName(UnitEntity unitEntity, SkillDataObject skillData)
        {
            // Both the instance and its mIsShowSkillName flag gate the call, so turning the flag
            // off suppresses names without touching overrides.
            if (Instance == null || !Instance.mIsShowSkillName)
            {
                return;
            }
            Instance._showSkillName(unitEntity, skillData);
        }
        protected virtual void _showSkillName(UnitEntity unitEntity, SkillDataObject skillData)
        {
        }
    }
}
