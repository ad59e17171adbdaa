/*
 * Action execution that waits for the configured time and then ends itself: Executing starts
 * WaitGameTime without awaiting it, so EndExecute runs only once the wait completes.
 */
using ET;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// 等待时间
    /// </summary>
    public class ActionExecution_WaitTime : ActionExecutionEntity
    {
        public Action_WaitTime mActionData
        {
            get { return mData.mIncomingData as Action_WaitTime; }
        }

        protected override void Executing()
        {
            WaitGameTime().Coroutine();
        }

        private async ETTask WaitGameTime()
        {
            await WaitAsync(mActionData.mWaitTime);

            EndExecute();
        }
    }
}
