/*
 * Base for abilities, covering skills and buffs, that hang under a unit entity. Awake keeps the
 * creation data in mInitData. Destruction always goes through EndAbility, which subclasses
 * override for teardown. ActivateAbility is the hook for starting the ability.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// Ability 的实体
    /// 1. 技能
    /// 2. 状态
    /// </summary>
    public abstract class AbilityEntity : Entity
    {
        #region 字段
        
        /// <summary>
        /// 所属单位实体
        /// </summary>
        public UnitEntity mOwnerUnit => Parent as UnitEntity;
        /// <summary>
        /// Holds whatever object was passed to Awake, untyped, so subclasses cast it to their own
        /// config type.
        /// </summary>
        public object mInitData {  get;  set; }
        
        #endregion

        #region 框架生命周期
        
        /// <summary>
        /// 生命周期:初始化
        /// </summary>
        public override void Awake(object initData)
        {
            mInitData = initData;
        }
        
        /// <summary>
        /// 生命周期:销毁
        /// </summary>
        public override void OnDestroy()
        {
            // Any override of EndAbility therefore runs whenever the entity is destroyed, even if
            // nothing called it directly.
            EndAbility();
        }

        #endregion

        #region 外部接口

        /// <summary>
        /// 激活技能
        /// </summary>
        public virtual void ActivateAbility()
        {
            
        }
        
        /// <summary>
        /// 终止技能
        /// </summary>
        protected virtual void EndAbility()
        {
        }

        #endregion
        
        #region 状态相关
        
        /// <summary>
        /// 是否生效:判断状态的生效条件
        /// </summary>
        public bool mEnable { get; set; } = true;
        
        #endregion
    }
}
