/*
 * Runtime buff attached to a unit: ActivateAbility applies its effects and EndAbility reverses
 * them. On activation it raises the owner's per-status counters for each status flag, adds or
 * subtracts attribute modifiers, attaches and activates child buffs, creates expand abilities, and
 * runs its events immediately, on a timer, or on matching triggers through EventHandler.
 * EndAbility undoes these steps and detaches the buff from its owner. Update counts down mLifeTime
 * and destroys the buff when it runs out.
 */
using ET;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// buff数据类
    /// </summary>
    public class BuffAbilityEntity : AbilityEntity, IEventHandler
    {
        /// <summary>
        /// buff释放单位
        /// </summary>
        public UnitEntity mCasterUnit { get; set; }

        /// <summary>
        /// Config object taken from the init data in Awake.
        /// </summary>
        public BuffDataObject mBuffData { get; set; }

        /// <summary>
        /// Child buffs attached during activation, kept so EndAbility can destroy them.
        /// </summary>
        private List<BuffAbilityEntity> mChildBuffs { get; set; } = new List<BuffAbilityEntity>();

        List<BuffExpandAbilityEntity> mBuffExpandAbilityList = new List<BuffExpandAbilityEntity>();

        /// <summary>
        /// 是否是天赋
        /// </summary>
        public bool mIsTanlent { get; set; } = false;

        /// <summary>
        /// 剩余时间
        /// </summary>
        public float mLifeTime = -1f;

        /// <summary>
        /// Each BuffExpandAbilityEntity copies this level when it is activated.
        /// </summary>
        public int mLevel = 1;

        public override void Awake(object initData)
        {
            base.Awake(initData);

            mBuffData = initData as BuffDataObject;
            // Remaining time starts at the configured default; a value of zero or less is never
            // counted down by Update, so such a buff lasts until it is removed another way.
            mLifeTime = mBuffData.DefaultContinueTime;
        }

        /// <summary>
        /// 激活 (buff加载)
        /// </summary>
        public override void ActivateAbility()
        {
            Log.Debug("添加buff:" + mBuffData.Name);
            // buff状态
            if ((int)mBuffData.StatusType != 0)
            {
                // StatusType is treated as flags: every enum value is visited, a missing counter
                // is created at zero, and each flag set in the buff gets +1. For example, a buff
                // with two flags set raises both counters to 1, and a second such buff raises them
                // to 2.
                foreach (StatusType v in Enum.GetValues(typeof(StatusType)))
                {
                    if (!mOwnerUnit.mBuffStatusCounts.ContainsKey(v))
                    {
                        mOwnerUnit.mBuffStatusCounts.Add(v, 0);
                    }

                    if ((mBuffData.StatusType & v) != 0)
                    {
                        mOwnerUnit.mBuffStatusCounts[v]++;
                    }
                }
            }
            
            // 属性
            foreach (var attributeModify in mBuffData.AttributeModifyList)
            {
                // 属性修改
                if (attributeModify.OperatorType == OperatorType.Increase)
                {
                    // Increase adds and Reduce subtracts here; EndAbility applies the opposite
                    // sign, so the two cancel out as long as the modifier list is unchanged.
                    mOwnerUnit.mAttributeComponent[attributeModify.NumericType] += attributeModify.Value;
                }
                else if (attributeModify.OperatorType == OperatorType.Reduce)
                {
                    mOwnerUnit.mAttributeComponent[attributeModify.NumericType] -= attributeModify.Value;
                }
                else
                {
                    Log.Warning("属性修改只支持加减: buff=" + mBuffData.Name);
                }
            }

            foreach (var childBuff in mBuffData.ChildBuffList)
            {
                // Each child buff is attached through the owner, takes this buff's caster, is
                // recorded for removal, and is activated right away.
                var buff = mOwnerUnit.AttachBuffAbility(childBuff);
                buff.mCasterUnit = mCasterUnit;
                mChildBuffs.Add(buff);
                buff.ActivateAbility();
            }

            // 事件
            if (mBuffData.BuffExpandAbilityList != null)
            {
                foreach (var v in mBuffData.BuffExpandAbilityList)
                {
                    // Expand abilities get the owner as executor and this buff as source; they are
                    // activated at once and kept for destruction in EndAbility.
                    var buffExpandAbility = v.CreateExecution(mOwnerUnit, this);
                    buffExpandAbility.ActivateAbility();
                    mBuffExpandAbilityList.Add(buffExpandAbility);
                }
            }

            foreach (var eventData in mBuffData.EventDataList)
            {
                // Immediately events run once on activation and Interval events repeat through
                // StartScheduler every ExecInterval. Event-type events are left to EventHandler,
                // and any other type does nothing here.
                if (eventData.EventExecType == EventExecType.Immediately)
                {
                    ExecEvent(eventData);
                }
                else if (eventData.EventExecType == EventExecType.Interval)
                {
                    // 定时执行
                    this.StartScheduler(() => {
                        ExecEvent(eventData);
                    }, eventData.ExecInterval);
                }
            }
        }

        private void ExecEvent(EventData eventData)
        {
            // Each run creates a fresh EventExecution under this buff, with the owner as bound
            // unit and the caster as trigger unit, and starts it without awaiting.
            Entity.CreateWithParent<EventExecution>(this, new ExecutionIncomingData()
            {
                mExecData = new ExecData()
                {
                    mBuffAbilityEntity = this,
                    mBuffBindUnit = mOwnerUnit,
                    mBuffTriggerUnit = mCasterUnit
                },
                mIncomingData = eventData
            }).BeginExecute().Coroutine();
        }

        /// <summary>
        /// 结束 （buff移除）
        /// </summary>
        protected override void EndAbility()
        {
            // All reversal is skipped when the entity is already disposed.
            if (IsDisposed)
            {
                return;
            }
            
            // 子buff
            foreach (var childBuff in mChildBuffs)
            {
                // Child buffs are destroyed one by one, then the list is cleared.
                Entity.Destroy(childBuff);
            }
            mChildBuffs.Clear();

            // buff状态
            if ((int)mBuffData.StatusType != 0)
            {
                // Decrements the same status counters that activation incremented, creating any
                // missing counter at zero first.
                foreach (StatusType v in Enum.GetValues(typeof(StatusType)))
                {
                    if (!mOwnerUnit.mBuffStatusCounts.ContainsKey(v))
                    {
                        mOwnerUnit.mBuffStatusCounts.Add(v, 0);
                    }

                    if ((mBuffData.StatusType & v) != 0)
                    {
                        mOwnerUnit.mBuffStatusCounts[v]--;
                    }
                }
            }

            // 属性
            foreach (var attributeModify in mBuffData.AttributeModifyList)
            {
                // 属性修改
                if (attributeModify.OperatorType == OperatorType.Increase)
                {
                    // This is the opposite sign to activation: an Increase of 5 added 5, so 5 is
                    // subtracted here.
                    mOwnerUnit.mAttributeComponent[attributeModify.NumericType] -= attributeModify.Value;
                }
                else if (attributeModify.OperatorType == OperatorType.Reduce)
                {
                    mOwnerUnit.mAttributeComponent[attributeModify.NumericType] += attributeModify.Value;
                }
                else
                {
                    Log.Warning("属性修改只支持加减: buff=" + mBuffData.Name);
                }
            }

            // 事件
            if (mBuffExpandAbilityList != null)
            {
                foreach (var v in mBuffExpandAbilityList)
                {
                    Entity.Destroy(v);
                }
                mBuffExpandAbilityList.Clear();
            }

            // Unregisters this buff from the owner's event component.
            mOwnerUnit.mEventComponent.RemoveAllListener(this);

            // The buff is detached from its owner only after all of its effects are reversed.
            this.mOwnerUnit.UnAttackBuffAbility(this);

            Log.Debug("移除buff:" + mBuffData.Name);
        }

        public override void Update(float dt)
        {
            base.Update(dt);
            // Only a positive lifetime ticks down. For example, with mLifeTime 0.5 and dt 0.3, the
            // first frame leaves 0.2 and the second reaches -0.1 and destroys the buff.
            if (mLifeTime > 0)
            {
                mLifeTime -= dt;

                if (mLifeTime <= 0)
                {
                    Entity.Destroy(this);
                }
            }
        }

        public void EventHandler(string eventType, TriggerDataBase triggerData)
        {
            // Iterates over a copy of the event list, so changes to the list while events run do
            // not break enumeration.
            foreach (EventData eventData in new List<EventData>(mBuffData.EventDataList))
            {
                // Stops if an earlier event in this loop has disposed the buff.
                if (this.IsDisposed)
                {
                    return;
                }
                // The trigger type's name is compared with the event type string, so the string
                // must match the enum member name exactly.
                if (eventData.EventExecType == EventExecType.Event && eventData.EventTriggerType.ToString() == eventType)
                {
                    this.ExecEvent(eventData);
                }
            }
        }
    }
}
