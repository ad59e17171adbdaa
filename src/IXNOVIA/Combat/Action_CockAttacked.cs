using System;
using UnityEngine;
namespace IXNOVIA.Combat
{
    /// <summary>
    /// 被攻击
    /// </summary>
    [Combat.Action("被攻击", 1, typeof(ActionExecution_CockAttacked))]
    public class Action_CockAttacked : ActionBase
    {
        /// <summary>
        /// 攻击单位
        /// </summary>
        public UnitEntity mAttackUnit;
        /// <summary>
        /// 伤害
        /// </summary>
        public int mDamage;
        /// <summary>
        /// 伤害类型
        /// </summary>
        public AttackType mAttackType = AttackType.NormalAttack;
        /// <summary>
        /// 暴击
        /// </summary>
        public bool mIsCrit;
        public bool mIsPeel;
        /// <summary>
        /// hp血量百分比
        /// </summary>
        public float mHpP = 1F;
        /// <summary>
        /// Marks this action as behaviour-driven.
        /// </summary>
        public Action_CockAttacked() : base(ActionExcutionReason.Behavior)
        {
        }
    }
}
