/*
 * Links each skill config class to its runtime execution type through SkillAttribute, which also
 * carries a type label and an order. CreateExecution reads the attribute from the concrete runtime
 * type, creates that execution under the executor unit with the given init data, and sets its
 * executor; every concrete config therefore needs the attribute.
 */
using System;
using System.Reflection;

namespace IXNOVIA.Combat
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    sealed class SkillAttribute : Attribute
    {
        public SkillAttribute(string type, int order, Type excutionType)
        {
            Type = type;
            Order = order;
            ExcutionType = excutionType;
        }

        public string Type { get; private set; }
        public int Order { get; private set; }
        public Type ExcutionType { get; private set; }
    }
    
    public abstract class SkillConfigBase
    {
        protected virtual bool IsFixedTargetSelect => false;

        public SkillExecution CreateExecution(UnitEntity excutor, object initData)
        {
            var type = this.GetType();
            SkillExecution tempExecution =
                Entity.CreateWithParent(type.GetCustomAttribute<SkillAttribute>().ExcutionType, excutor,
                    initData) as SkillExecution;
            tempExecution.mExecutor = excutor;
            return tempExecution;
        }

        public virtual string InfoLabel { get; set; } = "模版说明";
    }
}
