/*
 * Runs a talent buff whose effect switches on and off under configured trigger conditions.
 * ActivateAbility arms the activation and end conditions by type: at once, on a repeating
 * interval, on a unit event, or after a level-dependent delay. Hit-point ratio conditions are
 * polled every Update through CheckTrigger. OnActivateTalent and OnEndTalent are hooks for
 * subclasses, and the base activation hook also restarts a delayed end timer. EndAbility calls the
 * end hook with true, drops the event listeners and then ends the base ability.
 */
using IXNOVIA.Combat;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuffExpandConfigConditionTalent : BuffExpandAbilityConfigBase
{
    /// <summary>
    /// 激活效果触发器,不传则立刻激活
    /// </summary>
    public TriggerCondiftion mActivateCondition = new TriggerCondiftion();

    /// <summary>
    /// 结束触发器,不传无法结束
    /// </summary>
    public TriggerCondiftion mEndCondition = new TriggerCondiftion();
}


public class BuffExpandAbilityConditionTalent : BuffExpandAbilityEntity
{
    /// <summary>
    /// Handle of the pending delayed-end scheduler; -1 means none is armed.
    /// </summary>
    private long mEndTimer = -1;

    /// <summary>
    /// Subclasses set this to have the next Update destroy the owning buff ability.
    /// </summary>
    protected bool mIsWillDestory = false;

    BuffExpandConfigConditionTalent mBuffConfig => mInitData as BuffExpandConfigConditionTalent;

    public override void ActivateAbility()
    {
        base.ActivateAbility();

        if (mBuffConfig.mActivateCondition.Enable && mBuffConfig.mActivateCondition.mType == EventExecType.None)
        {
            OnActivateTalent();
        }
        else if (mBuffConfig.mActivateCondition.Enable && mBuffConfig.mActivateCondition.mType == EventExecType.Interval)
        {
            StartScheduler(OnActivateTalent, mBuffConfig.mActivateCondition.mIntervalTime);
        }
        else if (mBuffConfig.mActivateCondition.Enable && mBuffConfig.mActivateCondition.mType == EventExecType.Event)
        {
            mOwnerUnit.mEventComponent.AddListener(mBuffConfig.mActivateCondition.mEventType, this);
        }
        else if (mBuffConfig.mActivateCondition.Enable && mBuffConfig.mActivateCondition.mType == EventExecType.DelayTime)
        {
            StartSchedulerOnce(OnActivateTalent, mBuffConfig.mActivateCondition.GetDelayTime(mLevel));
        }

        // An end condition of type None ends the talent in the same call, right after any
        // immediate activation above.
        if (mBuffConfig.mEndCondition.Enable && mBuffConfig.mEndCondition.mType == EventExecType.None)
        {
            OnEndTalent(false);
        }
        else if (mBuffConfig.mEndCondition.Enable && mBuffConfig.mEndCondition.mType == EventExecType.Interval)
        {
            // Interval end conditions call the end hook repeatedly, once per mIntervalTime
            // seconds, for as long as the scheduler runs.
            StartScheduler(() =>
            {
                OnEndTalent(false);
            }, mBuffConfig.mEndCondition.mIntervalTime);
        }
        else if (mBuffConfig.mEndCondition.Enable && mBuffConfig.mEndCondition.mType == EventExecType.Event)
        {
            mOwnerUnit.mEventComponent.AddListener(mBuffConfig.mEndCondition.mEventType, this);
        }
    }

    protected override void EndAbility()
    {
        // The end hook runs first, with true to signal that the whole ability is ending rather
        // than an end trigger firing.
        OnEndTalent(true);
      
        if (mOwnerUnit!=null)
        {
            if (mBuffConfig.mActivateCondition.mType == EventExecType.Event)
            {
                mOwnerUnit.mEventComponent.RemoveListener(mBuffConfig.mActivateCondition.mEventType, this);
            }

            if (mBuffConfig.mEndCondition.mType == EventExecType.Event)
            {
                mOwnerUnit.mEventComponent.RemoveListener(mBuffConfig.mEndCondition.mEventType, this);
            }
        }
        

        base.EndAbility();
    }

    protected override void ExecEventHandler(string eventType, TriggerDataBase triggerData)
    {
        // The event name arrives as a string and is parsed back into EventTriggerType. When
        // activation and end listen to the same event, activation is checked first and returns, so
        // only it fires.
        EventTriggerType enumEventType = (EventTriggerType)Enum.Parse(typeof(EventTriggerType), eventType);

        if (mBuffConfig.mActivateCondition.Enable && mBuffConfig.mActivateCondition.mType == EventExecType.Event && enumEventType == mBuffConfig.mActivateCondition.mEventType)
        {
            OnActivateTalent();
            return;
        }

        if (mBuffConfig.mEndCondition.Enable && mBuffConfig.mEndCondition.mType == EventExecType.Event && enumEventType == mBuffConfig.mEndCondition.mEventType)
        {
            OnEndTalent(false);
            return;
        }
    }

    public override void Update(float dt)
    {
        base.Update(dt);

        //检查激活触发器
        if (CheckTrigger(mBuffConfig.mActivateCondition))
        {
            // Hit-point ratio conditions are not armed in ActivateAbility; they are tested here
            // every frame, so activation runs on each frame the condition holds.
            OnActivateTalent();
        }

        //检查终止触发器
        if (CheckTrigger(mBuffConfig.mEndCondition))
        {
            OnEndTalent(false);
        }

        if (mIsWillDestory)
        {
            Entity.Destroy(mBuffAbility);
        }
    }

    /// <summary>
    /// 检查血量条件
    /// </summary>
    private bool CheckTrigger(TriggerCondiftion triggerCondiftion)
    {
        if (triggerCondiftion == null || !triggerCondiftion.Enable)
        {
            return false;
        }

        if (triggerCondiftion.mType != EventExecType.HpP)
        {
            return false;
        }

        // Self conditions read the owner's attributes; otherwise the AI's current target is used,
        // and having no target makes the check false.
        var attribute = triggerCondiftion.mIsSelf ? mOwnerUnit.mAttributeComponent 
            : mOwnerUnit.mAIComponent.mTargetUnit == null ? null: mOwnerUnit.mAIComponent.mTargetUnit.mAttributeComponent;

        if (attribute is null)
        {
            return false;
        }

        // Compares current over max HP with the level's percentage divided by 100, using the
        // configured judge type. For example, Hp 30 of MaxHP 120 gives 0.25, tested against 50 as
        // 0.5.
        return MathHelper.IsJudgeTrue((float)attribute[AttributeType.Hp] / attribute[AttributeType.MaxHP], triggerCondiftion.GetHpP(mLevel) / 100f, triggerCondiftion.mJudgeType);
    }

    protected virtual void OnActivateTalent()
    {
        if (mBuffConfig.mEndCondition.Enable && mBuffConfig.mEndCondition.mType == EventExecType.DelayTime)
        {
            // Each activation cancels a still-pending end timer and starts a new one, so repeated
            // activations push the end back by the full delay.
            if (mEndTimer > 0)
            {
                RemoveScheduler(mEndTimer);
            }

            mEndTimer =  StartSchedulerOnce(() =>
            {
                OnEndTalent(false);
            }, mBuffConfig.mEndCondition.GetDelayTime(mLevel));
        }
    }

    protected virtual void OnEndTalent(bool abilityEnd)
    {
    }

    //获取点击效果的unit
    protected UnitEntity GetTargetUnit(bool isSelf)
    {
        if (isSelf)
        {
            return mOwnerUnit;
        }

        if (mOwnerUnit.mAIComponent.mTargetUnit == null)
        {
            return null;
        }

        return mOwnerUnit.mAIComponent.mTargetUnit;
    }

    //添加特效
    protected EffectEntity AddEffect(EffectConfig effectConfig, UnitEntity targetUnit)
    {
        if (effectConfig == null || !effectConfig.Enable)
        {
            return null;
        }

        Entity parent;

        // Unattached effects hang under Entity.Master and attached ones become children of the
        // target unit. Either way the effect is initialized at the target's position.
        if (!effectConfig.IsAttachUnit)
        {
            parent = Entity.Master;
        }
        else
        {
            parent = targetUnit;
        }

        var effect = Entity.CreateWithParent<EffectEntity>(parent, effectConfig);


        effect.InitEffect(effectConfig, targetUnit, targetUnit, targetUnit.mPosition);
        return effect;
    }

    //移除特效
    protected void RemoveEffect(EffectEntity effectEntity)
    {
        if (effectEntity == null || effectEntity.IsDisposed)
        {
            return;
        }

        effectEntity.Remove();
    }
}
