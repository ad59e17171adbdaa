/*
 * Declares the jump-attack action, run by ActionExecution_CockJumpAttack at priority 1 for
 * Behavior reasons.
 */
using UnityEngine;

namespace IXNOVIA.Combat
{
    [Action(name: "鸡普攻", priority: 1, executionType: typeof(ActionExecution_CockJumpAttack))]
    public class Action_CockJumpAttack : ActionBase
    {
        public Action_CockJumpAttack() : base(ActionExcutionReason.Behavior)
        {
        }
    }
}
