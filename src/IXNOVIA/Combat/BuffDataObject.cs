/*
 * Defines a buff as a ScriptableObject asset: stacking limits, duration, status flags, parameters,
 * child buffs, attribute changes, a target effect, event triggers and a list of expand abilities.
 * TypeSelect and Add use reflection over the assembly that declares BuffExpandAbilityConfigBase to
 * offer and create ability configs by the Type string of their BuffAttribute. TypeName holds the
 * chosen string and is set back to its placeholder after each add.
 */
using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using System.Linq;
using System;
using System.Reflection;
namespace IXNOVIA.Combat
{
    /// <summary>
    /// One attribute change: which AttributeType, how OperatorType applies it, and the integer
    /// amount.
    /// </summary>
    public class AttributeModify
    {
        public AttributeType NumericType;
        public OperatorType OperatorType;
        public int Value;
    }



    [CreateAssetMenu(fileName = "Buff_Unknow", menuName = "战斗引擎/Buff配置")]
    [ConfigType("Buff")]
    public class BuffDataObject : CustomSerializedScriptableObject
    {
        public bool IsEnableHeap = false;

        [TextArea]
        public string Description = "描述未设置";
        public float DefaultContinueTime = -1;
        [Range(1, 100)]
        public int MaxHeapCount = 5;

        #region buff行为控制
        public StatusType StatusType = StatusType.None;

        [Space(20)]
        public List<SkillParameter> ParameterList = new List<SkillParameter>();
        public List<BuffDataObject> ChildBuffList = new List<BuffDataObject>();
        public List<AttributeModify> AttributeModifyList = new List<AttributeModify>();
        public EffectConfig TargetEffect = new EffectConfig();


        #endregion
        #region 触发配置逻辑
        public List<EventData> EventDataList = new List<EventData>();

        void AddEventData()
        {
            // New entries are created with the Buff reason and already marked as event triggers.
            EventDataList.Add(new EventData(ActionExcutionReason.Buff) { IsEventTrigger = true });
        }
        #endregion

        public List<BuffExpandAbilityConfigBase> BuffExpandAbilityList = new List<BuffExpandAbilityConfigBase>();
        public string TypeName = "(添加Buff)";

        public IEnumerable<string> TypeSelect()
        {
            // Lists concrete subclasses carrying BuffAttribute, sorted by its Order, as their Type
            // strings.
            return typeof(BuffExpandAbilityConfigBase).Assembly.GetTypes()
                .Where(x => !x.IsAbstract)
                .Where(x => typeof(BuffExpandAbilityConfigBase).IsAssignableFrom(x))
                .Where(x => x.GetCustomAttribute<BuffAttribute>() != null)
                .OrderBy(x => x.GetCustomAttribute<BuffAttribute>().Order)
                .Select(x => x.GetCustomAttribute<BuffAttribute>().Type)
                .ToList();
        }
        void Add()
        {
            // The placeholder means nothing has been chosen, so no ability is created.
            if (TypeName == "(添加Buff)")
            {
                return;
            }
            // First throws when no type carries the chosen Type string, and Activator needs a
            // public parameterless constructor.
            BuffExpandAbilityConfigBase expandAbilityConfig = Activator.CreateInstance(
                typeof(BuffExpandAbilityConfigBase).Assembly.GetTypes()
                    .Where(x => !x.IsAbstract)
                    .Where(x => typeof(BuffExpandAbilityConfigBase).IsAssignableFrom(x))
                    .Where(x => x.GetCustomAttribute<BuffAttribute>() != null)
                    .Where(x => x.GetCustomAttribute<BuffAttribute>().Type == TypeName)
                    .First()) as BuffExpandAbilityConfigBase;

            BuffExpandAbilityList.Add(expandAbilityConfig);
            TypeName = "(添加Buff)";
        }
    }
}
