/*
 * Defines the payloads handed to unit event triggers: a base with the trigger reason and execution
 * data, plus variants for received damage and skill release. It also defines EventData, a config
 * record that says whether actions run on an event or on an interval, and holds the action list.
 * EventData builds that list itself. ActionTypeSelect uses reflection to find the concrete
 * ActionAttribute-marked ActionBase subclasses and offers their Type names. AddAction creates the
 * type whose name was picked and then resets the picker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// 触发数据 - 基类
    /// </summary>
    public class TriggerDataBase
    {
        // 此次为业务处理提供 触发原因
        /// <summary>
        /// 触发原因枚举
        /// 
        /// 设计实现 - 技能模块负责触发原因，外部技能调用要传这个
        /// 其他触发 - 要加入这个触发原因枚举
        /// 1. 技能触发
        /// 2. BUFF 触发
        /// 3. 扩展机制 - 天赋
        /// 4. ......
        /// </summary>
        public ActionExcutionReason mReason;

        /// <summary>
        /// 触发执行数据
        /// 1. 状态
        /// 2. 技能
        /// </summary>
        public ExecData mExecData;
    }
    /// <summary>
    /// 收到伤害触发数据
    /// </summary>
    public class TriggerDataReceiveDamage : TriggerDataBase
    {
        /// <summary>
        /// 产生攻击的单位
        /// </summary>
        public UnitEntity mAttackUnit;
        /// <summary>
        /// 受攻击单位
        /// </summary>
        public UnitEntity mAttackedUnit;
        /// <summary>
        /// 计算后的伤害
        /// </summary>
        public int mDamage;
        /// <summary>
        /// 是否暴击
        /// </summary>
        public bool mIsCrit;
    }
    /// <summary>
    /// 释放技能触发数据
    /// </summary>
    public class TriggerDataReleaseSkill : TriggerDataBase
    {
        /// <summary>
        /// 释放的技能
        /// </summary>
        public SkillDataObject mSkillData;
    }

    /// <summary>
    /// 事件数据
    /// </summary>
    public class EventData : ExcutionReason
    {
        /// <summary>
        /// Gates both IsShow_ properties below; HideInInspector keeps it out of the Unity
        /// inspector.
        /// </summary>
        [HideInInspector]
        public bool IsEventTrigger; // 当前行为的触发条件：事件  或者  时间
        public EventExecType EventExecType;
        public EventTriggerType EventTriggerType;
        /// <summary>
        /// Read only when IsShow_ExecInterval holds, meaning the event trigger is on and
        /// EventExecType is Interval. It defaults to 1.
        /// </summary>
        public float ExecInterval = 1f;
        public List<ActionBase> ActionList = new();

        public EventData()
        {
        }

        /// <summary>
        /// The reason kept by the base ExcutionReason is later forwarded as mReason to every action
        /// AddAction creates.
        /// </summary>
        public EventData(ActionExcutionReason reason) : base(reason)
        {
        }

        /// <summary>
        /// 是否显示执行间隔
        /// </summary>
        private bool IsShow_ExecInterval => IsEventTrigger && EventExecType == IXNOVIA.Combat.EventExecType.Interval;

        /// <summary>
        /// 是否显示事件触发类型
        /// </summary>
        private bool IsShow_EventTriggerType => IsEventTrigger && EventExecType == IXNOVIA.Combat.EventExecType.Event;
        
        #region 添加Action

        /// <summary>
        /// Action类型
        /// </summary>
        public string ActionTypeName = AddActionName;
        /// <summary>
        /// Action创建时的选项
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> ActionTypeSelect()
        {
            // Scans only the assembly that declares ActionBase, sorted by ActionAttribute.Order
            // ascending. Two types declaring the same Type string would both be listed.
            var types = typeof(ActionBase).Assembly.GetTypes().Where(
                x => !x.IsAbstract)
                .Where(x =>typeof(ActionBase).IsAssignableFrom(x))
                .Where(x => x.GetCustomAttribute<ActionAttribute>() != null)
                .OrderBy(x=>x.GetCustomAttribute<ActionAttribute>().Order)
                .Select(x => x.GetCustomAttribute<ActionAttribute>().Type)
                .ToList();
            return types;
        }
        /// <summary>
        /// Doubles as the default picker value and as the marker for nothing chosen.
        /// </summary>
        const string AddActionName ="(添加动作)";
        /// <summary>
        /// 添加动作
        /// </summary>
        private void AddAction()
        {
            // The sentinel means no choice, so nothing is created.
            if (ActionTypeName != AddActionName)
            {
                // Takes the first concrete type whose ActionAttribute.Type equals the chosen name.
                // First throws InvalidOperationException when none matches. CreateInstance passes
                // mReason as the only constructor argument, so each action class needs a
                // constructor that accepts it.
                var action = Activator.CreateInstance(typeof(ActionBase).Assembly.GetTypes().Where(x => !x.IsAbstract)
                    .Where(x => typeof(ActionBase).IsAssignableFrom(x))
                    .Where(x => x.GetCustomAttribute<ActionAttribute>() != null)
                    .Where(x => x.GetCustomAttribute<ActionAttribute>().Type == ActionTypeName).First(), mReason) as ActionBase;
                ActionList.Add(action);
                // Resetting the picker means a repeated call adds nothing until a new type is
                // chosen.
                ActionTypeName = AddActionName;
            }
        }
        #endregion
    }
}
