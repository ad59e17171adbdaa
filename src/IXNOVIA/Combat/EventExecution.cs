/*
 * Runs an event's actions one at a time. Executing copies the list twice: mActionList is the queue
 * that shrinks as actions finish, and mActionListBak stays whole so jumps can find tags anywhere.
 * ExecNextAction takes the head, awaits ExecAction, drops the head if it is still the same action,
 * and recurses until the queue is empty or the execution has ended. A GotoTag rebuilds the queue
 * from the actions after the matched tag, so loops are possible.
 */
using System;
using System.Collections.Generic;
using ET;

namespace IXNOVIA.Combat
{
    public class EventExecution: ExecutionEntity
    {
        /// <summary>
        /// Raised in Executing and lowered in OnDestroy, so it counts event executions started and
        /// not yet destroyed, across all instances.
        /// </summary>
        public static int CurExecEventCount;
        
        private List<ActionBase> mActionList;
        private List<ActionBase> mActionListBak;

        private ActionExecutionEntity mCurActionExecution;

        private ExecutionIncomingData mExecutionIncomingData => this.InitData as ExecutionIncomingData;
        private EventData mEventData => this.mExecutionIncomingData.mIncomingData as EventData;
        private ExecData mExecData => this.mExecutionIncomingData.mExecData;
    
        public override void OnDestroy()
        {
            if (mActionList != null)
            {
                mActionList.Clear();
            }
    
            // An awaited action still running is ended together with this event; one started
            // without waiting runs on by itself.
            if (mCurActionExecution != null)
            {
                mCurActionExecution.EndExecute();
            }
    
            this.mCurActionExecution = null;
            CurExecEventCount--;
            base.OnDestroy();
        }
    
        protected override void Executing()
        {
            this.mActionList = new List<ActionBase>(this.mEventData.ActionList);
            this.mActionListBak = new List<ActionBase>(this.mActionList);
            CurExecEventCount++;
            this.ExecNextAction().Coroutine();
        }
    
        private async ETTask ExecNextAction()
        {
            try
            {
                // An empty queue, or an execution already ended, ends this one; this is how the
                // recursion stops.
                if (this.mActionList == null || this.mActionList.Count == 0 || this.mIsEnded)
                {
                    this.EndExecute();
                    return;
                }
    
                ActionBase actionBase = this.mActionList[0];
    
                try
                {
                    await ExecAction(actionBase);
                    // The head is removed only if it is still the same action; GotoTag swaps the
                    // queue and reinserts itself at the head so that this same check drops it.
                    if (this.mActionList != null && this.mActionList.Count > 0 && this.mActionList[0] == actionBase)
                    {
                        this.mActionList.RemoveAt(0);
                    }
                    this.mCurActionExecution = null;
                    await this.ExecNextAction();
                }
                catch (Exception e)
                {
                    // An error in any action is logged and ends the whole event; the remaining
                    // actions are not run.
                    UnityEngine.Debug.LogError(e);
                    this.EndExecute();
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }
    
        private async ETTask ExecAction(ActionBase action)
        {
            try
            {
                switch (action.ActionType)
                {
                    case ActionType.GotoTag:
                    {
                        var actionGotoTag = (ActionGotoTag) action;
                        if (!this.GotoTag(actionGotoTag.Tag))
                        {
                            Log.Warning($"跳转标签失败:{actionGotoTag.Tag}");
                            break;
                        }
                        // Example: backup [A, Tag1, B, Goto Tag1]; the jump sets the queue to [B,
                        // Goto], this insert makes it [Goto, B, Goto], and the removal in
                        // ExecNextAction leaves [B, Goto], so B repeats. On a failed jump the
                        // queue is untouched and the goto is simply dropped.
                        this.mActionList.Insert(0, actionGotoTag);
                        break;
                    }
                    case ActionType.DelayTime:
                    {
                        var actionDelayTime = (ActionDelayTime) action;
                        var time = actionDelayTime.DelayTime;
                        if (actionDelayTime.IsRandomTime)
                        {
                            // With IsRandomTime the fixed DelayTime is ignored and a value between
                            // DelayTimeMin and DelayTimeMax is drawn each time the action runs.
                            time = RandomHelper.RandomRange(actionDelayTime.DelayTimeMin, actionDelayTime.DelayTimeMax);
                        }
                        await WaitAsync(time);
                        break;
                    }
                    case ActionType.Tag:
                        break;
                    default:
                    {
                        this.mCurActionExecution = action.CreateExecution(this.mExecData);
                        
                        // With mWaitEnd the event pauses until the action finishes; otherwise the
                        // next action starts at once.
                        if (action.mWaitEnd)
                        {
                            await this.mCurActionExecution.BeginExecute();
                        }
                        else
                        {
                            this.mCurActionExecution.BeginExecute().Coroutine();
                        }
    
                        this.mCurActionExecution = null;
                            
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }

        private bool GotoTag(string tagId)
        {
            // Searches the untouched backup, so a jump can go back to a tag already passed; the
            // first tag with a matching id wins.
            ActionBase actionBase = this.GetActionBaseByTag(this.mActionListBak, tagId);
            if (actionBase != null)
            {
                this.UpdateEventList(actionBase.UniqueId);
                return true;
            }
            return false;
        }

        private ActionBase GetActionBaseByTag(List<ActionBase> list, string tagId)
        {
            for (int i = 0; i < list.Count; i++)
            {
                ActionBase actionBase = list[i];
                if (actionBase.ActionType == ActionType.Tag)
                {
                    ActionTag actionTag = (ActionTag)actionBase;
                    if (actionTag.Tag == tagId)
                    {
                        return actionTag;
                    }
                }
            }
            return null;
        }

        private ActionBase GetNewEventList(List<ActionBase> newEventList, List<ActionBase> queryEventlist, long uniqueId)
        {
            for (int i = 0; i < queryEventlist.Count; i++)
            {
                ActionBase actionBase = queryEventlist[i];
                if (actionBase.UniqueId == uniqueId)
                {
                    // Only the actions after the match are kept, so the tag itself is not run
                    // again; if no id matches, the new list stays empty and the event ends on its
                    // next step.
                    List<ActionBase> range = queryEventlist.GetRange(i + 1, queryEventlist.Count - (i + 1));
                    newEventList.AddRange(range);
                    return actionBase;
                }
            }
            return null;
        }

        private void UpdateEventList(long startUniqueId)
        {
            List<ActionBase> newEventList = new List<ActionBase>();
            this.GetNewEventList(newEventList, this.mActionListBak, startUniqueId);
            this.mActionList = newEventList;
        }
    }
}
