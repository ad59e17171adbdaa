namespace IXNOVIA.Combat
{
    /// <summary>
    /// Each base stat has an id from 1000 up, and its five modifiers take that id times ten plus 1
    /// to 5, e.g. MaxHP 1001 gives MaxHPBase 10011 through MaxHPFinalPct 10015.
    /// </summary>
    public enum AttributeType
    {
        /// <summary>
        /// Hp has no modifier ids; current health is a plain value capped by MaxHP rather than
        /// derived from parts.
        /// </summary>
        Hp = 1000, // 生命值
        
        MaxHP = 1001, // 最大生命值
        MaxHPBase = 10011, // 最大生命值基础值
        MaxHPAdd = 10012, // 最大生命值额外增加
        MaxHPPct = 10013, // 最大生命值额外增加百分比
        MaxHPFinalAdd = 10014, // 最大生命值最终增加
        MaxHPFinalPct = 10015, // 最大生命值最终增加百分比
        
        AttackPower = 1002, // 攻击力
        AttackPowerBase = 10021, // 攻击力基础值
        AttackPowerAdd = 10022, // 攻击力额外增加
        AttackPowerPct = 10023, // 攻击力额外增加百分比
        AttackPowerFinalAdd = 10024, // 攻击力最终增加
        AttackPowerFinalPct = 10025, // 攻击力最终增加百分比
        
        CritProbability = 1003, // 暴击几率
        CritProbabilityBase = 10031, // 暴击几率基础值
        CritProbabilityAdd = 10032, // 暴击几率额外增加
        CritProbabilityPct = 10033, // 暴击几率额外增加百分比
        CritProbabilityFinalAdd = 10034, // 暴击几率最终增加
        CritProbabilityFinalPct = 10035, // 暴击几率最终增加百分比
        
        MoveSpeed = 1004, // 移动速度
        MoveSpeedBase = 10041, // 移动速度基础值
        MoveSpeedAdd = 10042, // 移动速度额外增加
        MoveSpeedPct = 10043, // 移动速度额外增加百分比
        MoveSpeedFinalAdd = 10044, // 移动速度最终增加
        MoveSpeedFinalPct = 10045, // 移动速度最终增加百分比

        AttackSpeed = 1005, // 普攻速度
        AttackSpeedBase = 10051, // 普攻速度基础值
        AttackSpeedAdd = 10052, // 普攻速度额外增加
        AttackSpeedPct = 10053, // 普攻速度额外增加百分比
        AttackSpeedFinalAdd = 10054, // 普攻速度最终增加
        AttackSpeedFinalPct = 10055, // 普攻速度最终增加百分比

        /// <summary>
        /// Defense uses 1013 although it sits here, so the id rather than the order in the list
        /// fixes its modifier range 10131 to 10135.
        /// </summary>
        Defense      = 1013, // 防御力
        DefenseBase      = 10131, // 防御力基础值
        DefenseAdd      = 10132, // 防御力额外增加
        DefensePct      = 10133, // 防御力额外增加百分比
        DefenseFinalAdd      = 10134, // 防御力最终增加
        DefenseFinalPct      = 10135, // 防御力最终增加百分比

        CritMultiplier = 1006, // 暴击倍率
        CritMultiplierBase = 10061, // 暴击倍率基础值
        CritMultiplierAdd = 10062, // 暴击倍率额外增加
        CritMultiplierPct = 10063, // 暴击倍率额外增加百分比
        CritMultiplierFinalAdd = 10064, // 暴击倍率最终增加
        CritMultiplierFinalPct = 10065, // 暴击倍率最终增加百分比

        Momentum = 1007, // 气势
        MomentumBase = 10071, // 气势基础值
        MomentumAdd = 10072, // 气势额外增加
        MomentumPct = 10073, // 气势额外增加百分比
        MomentumFinalAdd = 10074, // 气势最终增加
        MomentumFinalPct = 10075, // 气势最终增加百分比

        MissPR = 1008, // 浮空位移
        MissPRBase = 10081, // 浮空位移基础值
        MissPRAdd = 10082, // 浮空位移额外增加
        MissPRPct = 10083, // 浮空位移额外增加百分比
        MissPRFinalAdd = 10084, // 浮空位移最终增加
        MissPRFinalPct = 10085, // 浮空位移最终增加百分比

        FallPR = 1009, // 击坠位移
        FallPRBase = 10091, // 击坠位移基础值
        FallPRAdd = 10092, // 击坠位移额外增加
        FallPRPct = 10093, // 击坠位移额外增加百分比
        FallPRFinalAdd = 10094, // 击坠位移最终增加
        FallPRFinalPct = 10095, // 击坠位移最终增加百分比

        StandUpPR = 1010, // 击飞位移
        StandUpPRBase = 10101, // 击飞位移基础值
        StandUpPRAdd = 10102, // 击飞位移额外增加
        StandUpPRPct = 10103, // 击飞位移额外增加百分比
        StandUpPRFinalAdd = 10104, // 击飞位移最终增加
        StandUpPRFinalPct = 10105, // 击飞位移最终增加百分比

        NormalAttackDamage = 1011, // 普通攻击伤害
        NormalAttackBase     = 10111, // 普通攻击伤害基础值
        NormalAttackAdd     = 10112, // 普通攻击伤害额外增加
        NormalAttackPct     = 10113, // 普通攻击伤害额外增加百分比
        NormalAttackFinalAdd      = 10114, // 普通攻击伤害最终增加
        NormalAttackFinalPct      = 10115, // 普通攻击伤害最终增加百分比

        HeavyAttackDamage = 1012, // 重攻击伤害
        HeavyAttackDamageBase     = 10121, // 重攻击伤害基础值
        HeavyAttackDamageAdd     = 10122, // 重攻击伤害额外增加
        HeavyAttackDamagePct     = 10123, // 重攻击伤害额外增加百分比
        HeavyAttackDamageFinalAdd      = 10124, // 重攻击伤害最终增加
        HeavyAttackDamageFinalPct      = 10125, // 重攻击伤害最终增加百分比

        JumpAttackDamage = 1014, // 跳跃攻击伤害
        JumpAttackDamageBase     = 10141, // 跳跃攻击伤害基础值
        JumpAttackDamageAdd      = 10142, // 跳跃攻击伤害额外增加
        JumpAttackDamagePct      = 10143, // 跳跃攻击伤害额外增加百分比
        JumpAttackDamageFinalAdd      = 10144, // 跳跃攻击伤害最终增加
        JumpAttackDamageFinalPct      = 10145, // 跳跃攻击伤害最终增加百分比

        SkillDamage = 1015, // 技能伤害
        SkillDamageBase     = 10151, // 技能伤害基础值
        SkillDamageAdd      = 10152, // 技能伤害额外增加
        SkillDamagePct      = 10153, // 技能伤害额外增加百分比
        SkillDamageFinalAdd      = 10154, // 技能伤害最终增加
        SkillDamageFinalPct      = 10155, // 技能伤害最终增加百分比

        /// <summary>
        /// Max is 10000 while modifier ids run above it, so it cannot serve as an upper bound over
        /// all values of this enum.
        /// </summary>
        Max = 10000, // 属性最大数
    }
}
