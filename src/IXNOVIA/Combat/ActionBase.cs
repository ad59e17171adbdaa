/*
 * Declares combat action data and the entities that run it. A concrete action carries an [Action]
 * attribute naming its execution type. CreateExecution picks the executor unit through UnitFinder,
 * then creates that execution entity under the unit, or under the master when there is none, with
 * the action and ExecData as init data. Starting the execution is left to the caller. While alive,
 * a motion execution hooks the battle's fixed tick and applies the unit's move, then undoes it on
 * destroy. Tag, goto-tag and delay actions are plain data marked by their own ActionType.
 */
using ET;
using System;
using System.Reflection;
using Newtonsoft.Json;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// Inherited = false means a subclass does not see its base's attribute, so each action class
    /// that reaches CreateExecution needs its own; without one, reading ExcutionType throws.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ActionAttribute : Attribute
    {
        public ActionAttribute(string name, int priority, Type executionType)
        {
            Type = name;
            Order = priority;
            ExcutionType = executionType;
        }

        public string Type { get; private set; }
        public int Order { get; private set; }
        public Type ExcutionType { get; private set; }
    }

    /// <summary>
    /// 动作数据
    /// </summary>
    public abstract class ActionBase : ExcutionReason
    {
        /// <summary>
        /// One counter serves all action types, and the field initializer pre-increments it, so ids
        /// start at 1 in construction order. The id is JsonIgnore'd, so a loaded action gets a
        /// fresh one when it is constructed.
        /// </summary>
        private static long UniqueID;

        /// <summary>
        /// 实例唯一Id（标签跳转用）
        /// </summary>
        [JsonIgnore]
        public long UniqueId = ++UniqueID;

        /// <summary>
        /// Tag/GotoTag/DelayTime are handled by EventExecution itself; the rest create an execution.
        /// </summary>
        public virtual ActionType ActionType => ActionType.Attack;

        /// <summary>
        /// 是否等待结束
        /// </summary>
        public bool mWaitEnd = true;

        /// <summary>
        /// 执行单位
        /// </summary>
        public UnitFinder mExcutorUnit;

        protected ActionBase(ActionExcutionReason reason) : base(reason)
        {
            // Built with the action's reason, so the finder reads the matching ExecData fields.
            mExcutorUnit = new UnitFinder(reason);
        }

        /// <summary>
        /// 创建执行器（由调用者开始执行）
        /// </summary>
        public ActionExecutionEntity CreateExecution(ExecData execData)
        {
            // The action and execData travel together as init data, which ActionExecutionEntity
            // reads back as mData and mExecData.
            ExecutionIncomingData excutionInitData = new ExecutionIncomingData();
            excutionInitData.mIncomingData = this;
            excutionInitData.mExecData = execData;

            UnitEntity excutor = mExcutorUnit?.GetUnit(execData);
            Type excutionType = GetType().GetCustomAttribute<ActionAttribute>().ExcutionType;
            // With no executor unit, the execution hangs under the master. For example,
            // Action_WaitTime creates an ActionExecution_WaitTime as a child of the found unit. An
            // execution type that is not an ActionExecutionEntity makes the as-cast null, and the
            // next line then throws.
            var execution = Entity.CreateWithParent(excutionType, (Entity)excutor ?? Entity.Master, excutionInitData) as ActionExecutionEntity;
            // This is assigned after CreateWithParent has already run Awake, so Awake cannot read
            // mExecutor yet; BeginExecute can.
            execution.mExecutor = excutor;
            return execution;
        }
    }

    /// <summary>
    /// 动作执行时实体
    /// </summary>
    public class ActionExecutionEntity : ExecutionEntity
    {
        /// <summary>
        /// Null when the entity was created with init data of another type.
        /// </summary>
        public ExecutionIncomingData mData => this.InitData as ExecutionIncomingData;

        public ExecData mExecData => mData?.mExecData;
    }

    /// <summary>
    /// 位移动作：战斗运行时跟随固定帧推进
    /// </summary>
    public abstract class ActionMotionExecutionEntity : ActionExecutionEntity
    {
        /// <summary>
        /// Keeps a repeated BeginExecute from subscribing OnFixedTick twice.
        /// </summary>
        private bool mIsListening;

        public override ETTask<bool> BeginExecute()
        {
            if (!mIsListening && BattleContext.Instance != null)
            {
                mIsListening = true;
                BattleContext.Instance.OnFixedUpdate += OnFixedTick;
            }
            // ApplyMove runs on every BeginExecute, even when the subscription already exists.
            mExecutor?.mMotionComponent?.ApplyMove(this);
            return base.BeginExecute();
        }

        private void OnFixedTick(float dt)
        {
            // Ticks are skipped while the battle is not running and after destroy, so FixedUpdate
            // only sees live, running frames.
            if (!IsDisposed && BattleContext.Instance != null && BattleContext.Instance.mIsRunning)
            {
                FixedUpdate(dt);
            }
        }

        protected virtual void FixedUpdate(float dt)
        {
        }

        public override void OnDestroy()
        {
            // Unsubscribes before base teardown, so no later tick reaches this entity.
            if (mIsListening && BattleContext.Instance != null)
            {
                BattleContext.Instance.OnFixedUpdate -= OnFixedTick;
            }
            mIsListening = false;
            // Undoes the move applied in BeginExecute.
            mExecutor?.mMotionComponent?.UnApplyMove();
            base.OnDestroy();
        }
    }

    public class ActionTag : ActionBase
    {
        public string Tag;

        public override ActionType ActionType => ActionType.Tag;

        /// <summary>
        /// Reason None matches no case in UnitFinder.GetUnit, so no unit is found unless one is
        /// specified.
        /// </summary>
        public ActionTag() : base(ActionExcutionReason.None)
        {
        }
    }

    public class ActionGotoTag : ActionBase
    {
        public string Tag;

        public override ActionType ActionType => ActionType.GotoTag;

        public ActionGotoTag() : base(ActionExcutionReason.None)
        {
        }
    }

    public class ActionDelayTime : ActionBase
    {
        public float DelayTime;
        public bool IsRandomTime;
        public float DelayTimeMin;
        public float DelayTimeMax;

        public override ActionType ActionType => ActionType.DelayTime;

        public ActionDelayTime() : base(ActionExcutionReason.None)
        {
        }
    }

    /// <summary>
    /// 等待时间
    /// </summary>
    [Action("等待时间", 10, typeof(ActionExecution_WaitTime))]
    public class Action_WaitTime : ActionBase
    {
        public float mWaitTime;

        /// <summary>
        /// Behavior reason; inside skill or buff events, UnitFinder falls back to those units.
        /// </summary>
        public Action_WaitTime() : base(ActionExcutionReason.Behavior)
        {
        }
    }
}
