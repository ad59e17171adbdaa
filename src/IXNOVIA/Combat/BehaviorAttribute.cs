/*
 * Tags a behavior config class with a type label and the execution entity type that
 * BehaviorBase.CreateExecution creates for it by reflection; the tag is not inherited, so each
 * config subclass needs its own.
 */
using System;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// 行为配置属性标签
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    internal sealed class BehaviorAttribute : Attribute
    {
        /// <summary>
        /// 行为配置属性标签
        /// </summary>
        public BehaviorAttribute(string type, Type excutionType)
        {
            this.Type = type;
            this.ExcutionType = excutionType;
        }

        public string Type { get; private set; }

        public Type ExcutionType { get; private set; }
    }
}
