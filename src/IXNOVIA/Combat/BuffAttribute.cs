/*
 * Tags a buff expand config class with a type label, an order value and the execution entity type
 * that BuffExpandAbilityConfigBase.CreateExecution creates; the tag is not inherited, so each
 * config subclass needs its own.
 */
using System;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// buff配置属性标签
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    internal sealed class BuffAttribute : Attribute
    {
        /// <summary>
        /// buff配置属性标签
        /// </summary>
        public BuffAttribute(string type, int order, Type excutionType)
        {
            this.Type = type;
            this.Order = order;
            this.ExcutionType = excutionType;
        }

        public string Type { get; private set; }
        
        public int Order { get; private set; }

        public Type ExcutionType { get; private set; }
    }
}
