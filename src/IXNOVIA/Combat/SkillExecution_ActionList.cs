/*
 * Runs a skill whose template is an action list: it builds one execution entity from the event
 * data, awaits it, then ends the skill.
 */
using ET;
using System;
using UnityEngine;
namespace IXNOVIA.Combat
{
    /// <summary>
    /// 动作
    /// 一次动作
    /// </summary>
    public class SkillExecution_ActionList : SkillExecution
    {
        private SkillConfig_ActionList mSkillConfig;
        protected ExecutionEntity mCurExecutionEntity;
        public override void Awake(object initData = null)
        {
            base.Awake(initData);
            // An as cast, so a template of another config type leaves this null.
            mSkillConfig = mSkillAbility.mSkillData.SkillTemplateConfig as SkillConfig_ActionList;
        }
        public override void OnDestroy()
        {
            // If the skill is destroyed while the list is still being awaited, the running entity
            // is ended here too.
            if (mCurExecutionEntity != null)
            {
                mCurExecutionEntity.EndExecute();
            }
            mCurExecutionEntity = null;
            base.OnDestroy();
        }
        protected override void SkillExecuting()
        {
            // Started without awaiting, so this returns at once and AsyncExecuting ends the skill
            // later.
            AsyncExecuting().Coroutine();
        }
        private async ETTask AsyncExecuting()
        {
            {
                mCurExecutionEntity = CreateEventExecution(mSkillConfig.mEventData, mExecutor, mInputTarget, mInputPoint);
                await mCurExecutionEntity.BeginExecute();
                // Cleared after completion so OnDestroy does not end an entity that has already
                // finished.
                mCurExecutionEntity = null;
            }
            EndExecute();
        }
    }
}
