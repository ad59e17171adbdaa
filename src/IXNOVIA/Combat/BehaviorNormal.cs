/*
 * Ordinary behavior config whose actions live in an EventData; the Behavior tag routes it to
 * BehaviorNormalExecution, and both the event data and the reason are marked as behavior-driven.
 */
using ET;

namespace IXNOVIA.Combat
{
    [Behavior("普通行为", typeof(BehaviorNormalExecution))]
    public class BehaviorNormal : BehaviorBase
    {
        /// <summary>
        /// 事件数据
        /// </summary>
        public EventData mEventData = new EventData(ActionExcutionReason.Behavior);

        public BehaviorNormal()
        {
            mReason = ActionExcutionReason.Behavior;
        }
    }
}
