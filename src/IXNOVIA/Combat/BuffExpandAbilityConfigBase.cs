/*
 * Base for buff expand configs: CreateExecution reads the Buff tag on the concrete type, creates
 * that entity under the executing unit with this config as init data, and links it to the owning
 * buff.
 */
using System.Reflection;
using ET;
using UnityEngine;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// 拓展行为
    /// </summary>
    public abstract class BuffExpandAbilityConfigBase
    {
        /// <summary>
        /// Cooldown in seconds that the created entity waits between handled events.
        /// </summary>
        public float mTriggerIntervalTime;

        public BuffExpandAbilityEntity CreateExecution(UnitEntity excutor, BuffAbilityEntity buffAbility)
        {
            BuffExpandAbilityEntity buffExpandAbility = Entity.CreateWithParent(this.GetType().GetCustomAttribute<BuffAttribute>().ExcutionType, excutor, this) as BuffExpandAbilityEntity;
            buffExpandAbility.mBuffAbility = buffAbility;
            return buffExpandAbility;
        }
    }
}
