using System;

namespace IXNOVIA.Combat
{
    public enum BattleStatus
    {
        None,
        Running,
        Pasue,
        GameOver,
    }
    
	/// <summary>
	/// Values are powers of two apart from None, so they can be combined as bits even though the
	/// enum lacks the Flags attribute.
	/// </summary>
	public enum AIBehaviorType
	{
		None = 0,
		//移动
		Move = 1,
		//战斗
		NormalAttack = 4,
		//自动释放技能
		AutoReleaseSkill = 8,
		ReleaseSkill = 16,
		//自定义
		Custom = 1024,
	}


	public enum AIConditionType
	{
		None,
		//目标为空
		TargetNull,
		//与目标距离
		TargetDist,
		//敌方距离我
		EnemyDist
	}

    public enum ActionExcutionReason
    {
        None,
        Behavior,
        SkillRelease,
        Buff,
    }
	
	/// <summary>
	/// 事件触发时机
	/// </summary>
    public enum EventTriggerType
    {
        PreCauseDamage = 2,// 造成伤害前
        PreReceiveDamage = 4,// 受到伤害前
        PostCauseDamage = 8,// 造成伤害后
        PostReceiveDamage = 16,// 受到伤害后
        PreGiveAttack = 32,// 造成普攻伤害前
        PostGiveAttack = 64,// 造成普攻伤害后
        PreReceiveAttack = 128,// 受到普攻伤害前
        PostReceiveAttack = 256,// 受到普攻伤害后
        PostGiveFall = 512,// 造成浮空/击坠伤害后
        PostReceiveFall = 1024,// 受到浮空/击坠伤害后
        PreGiveSkillRelease = 2048,// 使用技能前
        PostGiveSkillRelease = 4096,// 使用技能后
        PreReceiveSkillRelease = 8192,// 受到技能攻击前
        PostReceiveSkillRelease = 16384,// 受到技能攻击后
        PostGiveCrit = 32768,// 暴击后
        PostReceiveCrit = 65536,// 受到暴击后
        PostSelfStand = 131072,// 自己击飞后
        PostEnemyStand = 262144,// 敌人击飞后
        /// <summary>
        /// Max is one above the highest trigger point and is not itself a trigger.
        /// </summary>
        Max = 262145,
    }

    /// <summary>
    /// Values are bits to be combined; None is zero and so matches no behaviour when tested with a
    /// mask.
    /// </summary>
    [Flags]
    public enum BehaviorType
    {
        None,// 无行为
        Move = 1,// 移动
        FroceMove = 2,// 强制移动
        NormalAttack = 4,// 战斗
        ReleaseSkill = 8,// 释放技能
        Blink = 16,// 瞬移
        Lock = 1024,// 锁定
    }
    
    public enum ReleaseAnimationType
    {
        None,// 无动画
        Loop,// 循环动画
        OnceRelease,// 单次释放动画
        EveryRelease,// 每次释放动画
    }
    
    public enum DirectionType
    {
        InputDirection,// 输入方向
        UnitDirection,// 单位方向
        TwoDotDirection,// 两点方向
    }
    
    public enum PositionFinderType
    {
        Custom,// 动态计算
        Input,// 输入位置
        UnitPosition,// 单位位置
    }
    
    public enum EventExecType
    {
        Now,
        Interval,
        Event,
        HpP,
        DelayTime,
        None = Now,
        Immediately = Now,
    }
    
    /// <summary>
    /// Idle is pinned to 3, which equals its position anyway, so the values after it continue from
    /// 4.
    /// </summary>
    public enum AnimationType
    {
        None,
        DefaultAttack,// 默认普通攻击
        DefaultRelease,// 默认技能攻击
        Idle = 3,// 默认待机
        Attack,// 默认攻击
        Move,// 默认移动
        Dead,// 默认死亡
        Release,// 默认释放1
        Release2,// 默认释放2
        Release3,// 默认释放3
        Release4,// 默认释放4
        Release5,// 默认释放5
        Release6,// 默认释放6
        Release7,// 默认释放7
    }
    
    public enum AnimationPointType
    {
        Start,// 1.开始
        KeyPoint,// 2.关键点
        End,// 3.结束
    }

    
    public enum DamageType
    {
        Physical,// 物理
        Magic,// 魔法
        Pure// 纯粹
    }

    public enum DamageRangeType
    {
        None = -1,
        Single,// 单体
        Circle,// 圆形
        Sector,// 扇形
    }
    
    public enum EffectDirectionType
    {
        None,//无
        CreatorDirection,//创建者方向
        TargetDirection,//目标方向
        FromCreatorToTarget//从创建者到目标
    }
    
    public enum NumberValueType
    {
        ConstantNumber,// 常量
        BuiltInFormula,// 内置公式
    }
    
    public enum BuiltInFormulaType
    {
        S1,// S1系数
        S1XAttack,// S1攻击力
        B1XAttack,// S1攻击力基础
        S1XMaxHp,// S1最大生命
        B1XMaxHp,// S1最大生命基础
    }

    public enum SkillTargetSelectType
    {
        None,// 无需选择
        Unit,// 选单位
        Position//选择位置
    }
    
    public enum SkillReleaseSelectUnitType
    {
        ReleaseUnit,// 释放者
        AttackedUnit,// 选中被攻击者
    }

    public enum SkillSpellType
    {
        Initiative,// 主动
        Passive,// 被动
    }
    
    /// <summary>
    /// 单位分组
    /// </summary>
    [Flags]
    public enum GroupType
    {
        SelfTeam = 1,//自己阵营
        EnemyTeam = 4,//敌人阵营
        NeutralTeam = 8//中立阵营
    }
    
    public enum BehaviorSelectUnitType
    {
        ExcutorUnit,// 行为执行
        TargetUnit,// 行为目标
    }

    /// <summary>
    /// Several statuses can be held at once as a mask; None clears them all.
    /// </summary>
    [Flags]
    public enum StatusType
    {
        None = 0,
        MoveForbid = 2,
        SkillForbid = 4,
        AttackForbid = 8,
        TurnAroundForbid = 16,
        ImmuneDamage = 32,
        BlinkForbid = 64,
        FroceBody = 128,
        LockAnimation = 256,
    }
    
    public enum ActionType
    {
        Tag,// 标签
        GotoTag,// 跳转到标签
        DelayTime,// 延迟时间
        UnitDamge,// 单位伤害
        UnitCure,//单位治疗
        AddBuff,// 添加Buff
        RemoveBuff,// 移除Buff
        PlayAnimation,// 播放动画
        PlayEffect,// 播放特效
        KeepDistance,// 保持距离
        MoveByDirection,// 根据方向移动
        MoveToPosition,// 移动到指定位置
        MoveToPositionNav,// 寻路移动到指定位置
        MoveToTarget,// 移动到目标
        UnitSlide,// 单位位移
        Patrol,// 巡逻
        Attack,// 攻击
        ReleaseSkill,// 主动技能
        UnitOperationStatus,// 操作单位状态（加入状态）
        CreateCollider,// 创建碰撞体
        LockBehavior,//  锁定行为
        MoveRandom,// 随机移动
        KillUnit,// 直接击杀单位
        DeleteUnit,// 直接销毁单位
        CreateUnit,// 创建单位
        KeepDistanceFeiJian,// 针对飞行单位的保持距离
    }
    
    public enum BuffSelectUnitType
    {
        BindUnit,// 绑定单位
        TriggerUnit,// 触发单位
    }

    public enum SceneLayoutType
    {
        /// <summary>
        /// 不会翻转,固定面片
        /// </summary>
        NoFlip,
        /// <summary>
        /// 永远朝向摄像机,只轴向移动
        /// </summary>
        XPositive,
        /// <summary>
        /// XZ平面移动
        /// </summary>
        QUAD,
    }

    public enum PatrolType
    {
        None,
        Auto,//自动巡逻
        MarkPath,//固定路径
    }
    

    /// <summary>
    /// Terrain and Foot share order 0, so parsing the value 0 back to a name may give either one.
    /// </summary>
    public enum LayerOrder
    {
        Terrain = 0,
        Foot = 0,
        UnitBody = 1,
        Head = 2,
        Top = 100,
    }

    public enum ViewPointType
    {
        Root,
        HardTop,
        Body,
        Foot,
        BulletLaunch,
        WeaponBind,
    }
}
