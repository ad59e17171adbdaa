using UnityEngine;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// Priority 99 lets this action outrank the priority-1 attack actions.
    /// </summary>
    [Action(name: "受击", priority: 99, executionType: typeof(ActionExecution_CockAttacked))]
    public class Action_CockAttacked : ActionBase
    {
        public UnitEntity mAttackUnit;
        public AttackType mAttackType = AttackType.NormalAttack;
        public int mDamage;
        public bool mIsCrit;
        public bool mIsPeel;
        /// <summary>
        /// Health fraction averaged with the current one in the fall and stand-up rolls.
        /// </summary>
        public float mHpP;
        
        public Action_CockAttacked() : base(ActionExcutionReason.Behavior)
        {
        }
    }
}
