/*
 * Picks the unit an action works on and holds the settings for a position. GetUnit returns a
 * specified unit first; otherwise it reads the ExecData field chosen by the reason and by that
 * reason's select type. PositionFinder carries a UnitFinder with its own reason, plus a custom
 * position.
 */
using UnityEngine;

namespace IXNOVIA.Combat
{
    public class UnitFinder
    {
        /// <summary>
        /// Set from code through the constructor, not in the inspector.
        /// </summary>
        [HideInInspector]
        public ActionExcutionReason mReason;

        public SkillReleaseSelectUnitType mSkillReleaseSelectUnitType;

        public BuffSelectUnitType mBuffSelectUnitType;

        public BehaviorSelectUnitType mBehaviorSelectUnitType;

        /// <summary>
        /// 指定单位：设置后优先使用
        /// </summary>
        [HideInInspector]
        public UnitEntity mSpecifyUnit;

        public UnitFinder()
        {
        }

        public UnitFinder(ActionExcutionReason reason)
        {
            mReason = reason;
        }

        public UnitEntity GetUnit(ExecData execData)
        {
            if (mSpecifyUnit != null)
            {
                return mSpecifyUnit;
            }
            if (execData == null)
            {
                return null;
            }
            // Actions keep the Behavior reason of their constructor inside skill and buff events,
            // so an empty behavior pair falls back to the data the execution was started with.
            var reason = mReason;
            if (reason == ActionExcutionReason.Behavior && execData.mBehaviorExcutorUnit == null)
            {
                // Example: a Behavior action inside a skill event, with mSkillReleaseUnit set and
                // mBehaviorExcutorUnit null, switches to SkillRelease and returns the release or
                // attacked unit. Only the executor is checked, so a set executor keeps Behavior
                // even when the input unit is null.
                reason = execData.mSkillReleaseUnit != null ? ActionExcutionReason.SkillRelease : ActionExcutionReason.Buff;
            }
            switch (reason)
            {
                case ActionExcutionReason.Behavior:
                    // Any select type other than ExcutorUnit gives the input unit; the other two
                    // cases likewise fall to the attacked or trigger unit.
                    return mBehaviorSelectUnitType == BehaviorSelectUnitType.ExcutorUnit ? execData.mBehaviorExcutorUnit : execData.mBehaviorInputUnit;
                case ActionExcutionReason.SkillRelease:
                    return mSkillReleaseSelectUnitType == SkillReleaseSelectUnitType.ReleaseUnit ? execData.mSkillReleaseUnit : execData.mSkillAttackedUnit;
                case ActionExcutionReason.Buff:
                    return mBuffSelectUnitType == BuffSelectUnitType.BindUnit ? execData.mBuffBindUnit : execData.mBuffTriggerUnit;
            }
            // Reached for reason None or any other value that matches no case.
            return null;
        }
    }

    public class PositionFinder
    {
        [HideInInspector]
        public ActionExcutionReason mReason;

        public PositionFinderType mPositionFinderType;

        public Vector3 mCustomPosition;

        public UnitFinder mUnitFinder;

        public PositionFinder()
        {
        }

        /// <summary>
        /// Only this constructor creates mUnitFinder; the parameterless one leaves it null.
        /// </summary>
        public PositionFinder(ActionExcutionReason reason)
        {
            mReason = reason;
            mUnitFinder = new UnitFinder(reason);
        }
    }
}
