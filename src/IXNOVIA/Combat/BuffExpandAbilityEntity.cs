/*
 * Runtime extension of a buff that reacts to events with a cooldown. EventHandler runs
 * ExecEventHandler only when the cooldown has expired, then restarts the cooldown from the
 * config's mTriggerIntervalTime, and Update counts it down. Subclasses override ExecEventHandler
 * and can call ExecEvent to run an EventData in this buff's context.
 */
using System;
using ET;
using UnityEngine;

namespace IXNOVIA.Combat
{
    public class BuffExpandAbilityEntity : AbilityEntity, IEventHandler
    {
        public BuffAbilityEntity mBuffAbility;

        protected int mLevel = 1;

        private float mTriggerIntervalTime;

        public override void ActivateAbility()
        {
            base.ActivateAbility();
            // The level is copied from the parent buff, so mBuffAbility must be set before
            // ActivateAbility is called, as CreateExecution does.
            this.mLevel = mBuffAbility.mLevel;
        }

        public void EventHandler(string eventType, TriggerDataBase triggerData)
        {
            // Events are ignored while the cooldown is positive; for example, with a 1 s interval,
            // a second event 0.4 s later is dropped.
            if (mTriggerIntervalTime > 0)
            {
                return;
            }

            ExecEventHandler(eventType, triggerData);

            // The cooldown starts only after the handler has run; an interval of zero means no
            // cooldown.
            mTriggerIntervalTime = (mInitData as BuffExpandAbilityConfigBase).mTriggerIntervalTime;
        }

        /// <summary>
        /// 可复写的执行事件
        /// </summary>
        protected virtual void ExecEventHandler(string eventType, TriggerDataBase triggerData)
        {
        }

        public override void Update(float dt)
        {
            base.Update(dt);
            if(mTriggerIntervalTime > 0)
            {
                mTriggerIntervalTime -= dt;
            }
        }

        protected void ExecEvent(EventData eventData)
        {
            // Unlike the buff's own ExecEvent, this execution is parented to the owner unit rather
            // than to this entity.
            Entity.CreateWithParent<EventExecution>(mOwnerUnit, new ExecutionIncomingData()
            {
                mExecData = new ExecData()
                {
                    mBuffAbilityEntity = mBuffAbility,
                    mBuffBindUnit = this.mOwnerUnit,
                    mBuffTriggerUnit = this.mBuffAbility.mCasterUnit
                },
                mIncomingData = eventData
            }).BeginExecute().Coroutine();
        }
    }
}
