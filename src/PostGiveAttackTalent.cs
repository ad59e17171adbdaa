/*
 * Holds per-level trigger settings for talents. Both classes keep one value per level in a list
 * and pick an entry by level, reusing the last entry once the level exceeds the list.
 * TriggerCondiftion also records how a trigger fires, whose hit points it checks and how it
 * compares them.
 */
using IXNOVIA.Combat;
using System.Collections.Generic;
using UnityEngine;

public class AttributeModifyWithLevel
{
    public AttributeType NumericType;

    public OperatorType OperatorType;

    public List<int> Values = new List<int>();

    //根据随机天赋等级
    public int GetValue(int level)
    {
        // Level is 1-based: with three values, level 2 reads index 1 and level 5 falls back to
        // index 2.
        var lastIndex = Values.Count > level - 1 ? level - 1 : Values.Count - 1;
        return Values[lastIndex];
    }
}

/// <summary>
/// 【A条件流】触发条件数据
/// 包含：触发时机(event/定时/延时/血量比)、是否判断自己血量、百分比值
/// </summary>
public class TriggerCondiftion : ToggleClass
{
    //执行方式
    public EventExecType mType;

    //事件触发器类型
    public EventTriggerType mEventType = EventTriggerType.PostGiveAttack;

    //血量比 A-%
    public float GetHpP(int level)
    {
        if(mHpP == null || mHpP.Count == 0)
        {
            Debug.LogWarning("配置错误：血量比例%");
            return 0f;
        }

        // Same lookup as GetValue, except that an empty list logs a warning and yields 0.
        var lastIndex = mHpP.Count > level - 1 ? level - 1 : mHpP.Count - 1;

        return mHpP[lastIndex];
    }

    //为true时判断自己的血量百分比  false时判断敌人的血量百分比
    public bool mIsSelf = true;

    //血量比判断类型 (小于/大于/等于)
    public JudgeType mJudgeType = JudgeType.GT;

    //定时生效时间 A-秒
    public float mIntervalTime = 1f;

    //延时生效时间 A-秒
    public float GetDelayTime(int level)
    {
        if (mDelayTime == null || mDelayTime.Count == 0)
        {
            Debug.LogWarning("配置错误：延时时间");
            return 0f;
        }

        var lastIndex = mDelayTime.Count > level - 1 ? level - 1 : mDelayTime.Count - 1;

        return mDelayTime[lastIndex];
    }

    public List<float> mHpP = new List<float>();

    public List<float> mDelayTime = new List<float>();
}
