/*
 * Combat enums and AI config; ColliderType and BattleProgressType sit outside the namespace.
 */
namespace IXNOVIA.Combat
{
    /// <summary>
    /// AI配置
    /// </summary>
    public class UnitAIDataConfig : ToggleClass
    {
        /// <summary>
        /// 禁止的状态
        /// </summary>
        public StatusType FrobidType = StatusType.None;
    }

    /// <summary>
    /// 攻击类型：三种普攻为1..3（与Cock表Attack1/Attack2一致）
    /// </summary>
    public enum AttackType
    {
        None = 0,
        /// <summary>
        /// Stand shares 0 with None, so the two compare equal and only one of them can be a switch
        /// case.
        /// </summary>
        Stand = 0,
        NormalAttack = 1,// 迅啄
        HeavyAttack = 2,
        JumpAttack = 3,
        SkillAttack = 4,
    }

    /// <summary>
    /// AI行为：Stand为默认值
    /// </summary>
    public enum AIActionType
    {
        /// <summary>
        /// None is -1, which keeps it apart from Stand; the rest count on from 1, so
        /// AIActionType.NormalAttack is 3, not AttackType's 1.
        /// </summary>
        None = -1,
        Stand = 0,
        MoveForward,
        MoveBackward,
        NormalAttack,
        SkillAttack,
    }
}

public enum ColliderType
{
    Head,
    Foot,
}

/// <summary>
/// 战斗进度
/// </summary>
public enum BattleProgressType
{
    None,
    Fighting,
    End,
}
