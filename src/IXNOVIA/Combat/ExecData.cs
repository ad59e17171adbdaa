/*
 * Data handed to combat executions: the reason behind an action, and the units and position it
 * runs with.
 */
using UnityEngine;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// 执行原因
    /// </summary>
    public class ExcutionReason
    {
        public ActionExcutionReason mReason;

        /// <summary>
        /// Leaves mReason at the enum's zero value.
        /// </summary>
        public ExcutionReason()
        {
        }

        public ExcutionReason(ActionExcutionReason reason)
        {
            mReason = reason;
        }
    }

    /// <summary>
    /// 执行数据：执行的单位与位置
    /// </summary>
    public class ExecData
    {
        // 技能
        public UnitEntity mSkillReleaseUnit;
        public UnitEntity mSkillAttackedUnit;
        public Vector3 mInputPoint;
        public SkillAbilityEntity mSkillAbilityEntity;
        // 行为
        public UnitEntity mBehaviorExcutorUnit;
        /// <summary>
        /// UnitFinder returns this field for any behavior select type other than ExcutorUnit.
        /// </summary>
        public UnitEntity mBehaviorInputUnit;
        // buff
        public BuffAbilityEntity mBuffAbilityEntity;
        public UnitEntity mBuffBindUnit;
        public UnitEntity mBuffTriggerUnit;
    }

    /// <summary>
    /// 执行器的初始化数据
    /// </summary>
    public class ExecutionIncomingData
    {
        /// <summary>
        /// CreateExecution stores the creating ActionBase here.
        /// </summary>
        public object mIncomingData;
        public ExecData mExecData;
    }
}
