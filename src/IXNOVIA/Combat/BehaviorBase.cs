/*
 * Holds behavior configuration and turns it into a runtime execution entity. CreateExecution packs
 * the config and the caller's ExecData into an ExecutionIncomingData, reads the execution type
 * from the Behavior tag on the concrete class, and creates that entity under the executor unit.
 * BehaviorExecutionEntity then reads the config and the ExecData back out of its init data through
 * typed properties.
 */
using ET;
using System;
using System.Reflection;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// 行为数据
    /// </summary>
    public class BehaviorBase : ExcutionReason
    {
        public BehaviorType BehaviorType;

        /// <summary>
        /// 默认的禁止类型
        /// </summary>
        public BehaviorType ForbidBehaviorType;

        /// <summary>
        /// Subclasses may override this to compute a forbid type; by default it returns the
        /// configured field.
        /// </summary>
        public virtual BehaviorType GetForbidBehaviorType()
        {
            return ForbidBehaviorType;
        }

        public BehaviorExecutionEntity CreateExecution(ExecData execData)
        {
            ExecutionIncomingData excutionInitData = new ExecutionIncomingData();
            excutionInitData.mIncomingData = this;
            excutionInitData.mExecData = execData;

            // The attribute is looked up on the runtime type and is not inherited, so a subclass
            // without its own Behavior tag gets null here.
            Type excutionType = GetType().GetCustomAttribute<BehaviorAttribute>().ExcutionType;

            var execution = Entity.CreateWithParent(excutionType, execData.mBehaviorExcutorUnit, excutionInitData) as BehaviorExecutionEntity;

            // The executor is assigned only after CreateWithParent returns, so it is not yet set
            // while the entity is being created.
            execution.mExecutor = execData.mBehaviorExcutorUnit;

            return execution;
        }
    }

    /// <summary>
    /// 行为执行时实体
    /// </summary>
    public class BehaviorExecutionEntity : ExecutionEntity
    {
        /// <summary>
        /// Both properties below read from this cast, so they depend on the packing done in
        /// CreateExecution.
        /// </summary>
        public ExecutionIncomingData mExecutionIncomingData => this.InitData as ExecutionIncomingData;

        /// <summary>
        /// 行为配置
        /// </summary>
        public BehaviorBase mBehaviorBase => mExecutionIncomingData.mIncomingData as BehaviorBase;

        /// <summary>
        /// 行为执行需要的执行数据
        /// </summary>
        public ExecData mExecData => mExecutionIncomingData.mExecData;
    }
}
