using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Mono behaviour 基类
/// **禁止重写Update方法，如需重写，子类必须调用此类的Update方法
/// **禁止重写OnDestroy方法，如需重写，子类必须调用此类的OnDestroy方法（由于重写OnDestroy会导致停止执行回调）
/// </summary>
public class CustomBehaviour : MonoBehaviour
{
    /// <summary>
    /// This is static, so ids are unique across all instances and never reused. It pre-increments,
    /// so the first id is 2.
    /// </summary>
    private static long UniqueID = 1;
    private Dictionary<long, SchedulerItem> mSchedulerList = new Dictionary<long, SchedulerItem>();

    class SchedulerItem
    {
        public float mIntervalTime;
        public float mTime;
        public int mLoopTimes;
        public Action mAction;
        public SchedulerItem(float intervalTime, int loopTimes, Action action)
        {
            mIntervalTime = intervalTime;
            mTime = 0;
            mLoopTimes = loopTimes;
            mAction = action;
        }
    }
    // Update is called once per frame
    protected virtual void Update()
    {
        if (mSchedulerList.Count == 0)
        {
            return;
        }
        // Loop over a copy so callbacks can add or remove timers without breaking the loop. The
        // items are shared, so changes to them still apply; a timer removed meanwhile is skipped.
        Dictionary<long, SchedulerItem> schedulerDict = new Dictionary<long, SchedulerItem>(mSchedulerList);
        foreach (var kv in schedulerDict)
        {
            if (!mSchedulerList.ContainsKey(kv.Key))
            {
                continue;
            }
            kv.Value.mTime += Time.deltaTime;
            if (kv.Value.mTime >= kv.Value.mIntervalTime)
            {
                // A count of 0 means this is the last run. A count of 2 fires three times: 2→1,
                // 1→0, then removal.
                if (kv.Value.mLoopTimes == 0)
                {
                    mSchedulerList.Remove(kv.Key);
                }
                else if (kv.Value.mLoopTimes > 0)
                {
                    kv.Value.mLoopTimes -= 1;
                    kv.Value.mTime = 0;
                }
                else
                {
                    //-1 一直循环，间隔时间归零
                    kv.Value.mTime = 0;
                }
                // A throwing callback is logged so the other timers still run this frame.
                try
                {
                    kv.Value.mAction?.Invoke();
                }
                catch(Exception e)
                {
                    Debug.LogError("Update:"+ e);
                }
            }
        }
    }

    /// <summary>
    /// 开始定时器
    /// </summary>
    /// <param name="intervalTime">定时器间隔时间</param>
    /// <param name="loopTimes">-1一直循环; 0执行一次; 大于0定时循环几次返回循环Id</param>
    protected long StartScheduler(Action callback, float intervalTime = 0, int loopTimes = -1)
    {
        mSchedulerList.Add(++UniqueID, new SchedulerItem(intervalTime, loopTimes, callback));
        return UniqueID;
    }
    protected long StartSchedulerOnce(Action callback, float intervalTime)
    {
        return StartScheduler(callback, intervalTime, 0);
    }
    /// <summary>
    /// 移除定时器
    /// </summary>
    protected void RemoveScheduler(long schedulerId)
    {
        mSchedulerList.Remove(schedulerId);
    }
    protected void RemoveAllScheduler()
    {
        mSchedulerList.Clear();
    }
}
