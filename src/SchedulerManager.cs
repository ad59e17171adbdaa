/*
 * Runs timed callbacks from Update. Scheduler registers a callback with an interval and a repeat
 * count. Each frame, every entry adds Time.deltaTime to its timer and fires when the timer reaches
 * the interval. The callback delegate itself is the key and is returned as the handle for
 * RemoveScheduler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SchedulerManager : CustomBehaviour
{
    /// <summary>
    /// Dictionary.Add throws if an equal delegate is already present, so a callback can be
    /// scheduled only once at a time.
    /// </summary>
    Dictionary<Action, SchedulerItem> schedulerList = new Dictionary<Action, SchedulerItem>();

    public static SchedulerManager Instance;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    public bool Init()
    {
        return true;
    }

    public void DeInit()
    {
        schedulerList.Clear();
    }

    /// <summary>
    /// loopTimes counts extra runs: any negative value repeats forever, 0 runs once, and n runs n+1
    /// times in total before removal; e.g. 2 fires three times.
    /// </summary>
    public Action Scheduler(Action callback, float intervalTime, int loopTimes = -1)
    {
        schedulerList.Add(callback, new SchedulerItem(intervalTime, loopTimes));
        return callback;
    }

    public Action SchedulerOnce(Action callback, float intervalTime)
    {
        return Scheduler(callback, intervalTime, 0);
    }

    public void RemoveScheduler(Action callback)
    {
        if (callback == null)
        {
            Debug.LogWarning("RemoveScheduler Action: null");
            return;
        }
        schedulerList.Remove(callback);
    }

    protected override void Update()
    {
        if (schedulerList.Count == 0)
            return;
        // A copy lets callbacks add or remove entries. A callback removed by an earlier one in the
        // same frame is skipped.
        foreach (var item in new Dictionary<Action, SchedulerItem>(schedulerList))
        {
            if (!schedulerList.ContainsKey(item.Key))
            {
                continue;
            }

            // The timer resets to 0 rather than subtracting the interval, so each frame's
            // overshoot is dropped and intervals shorter than a frame fire at most once per frame.
            item.Value.mTime += Time.deltaTime;
            if (item.Value.mTime >= item.Value.mIntervalTime)
            {
                if (item.Value.mLoopTimes == 0)
                {
                    // Removed before the invoke, so a one-shot callback can schedule itself again
                    // without a duplicate-key error.
                    schedulerList.Remove(item.Key);
                } else if (item.Value.mLoopTimes > 0)
                {
                    item.Value.mLoopTimes--;
                    item.Value.mTime = 0;
                }else
                {
                    item.Value.mTime = 0;
                }
                try
                {
                    item.Key?.Invoke();
                } catch (Exception e)
                {
                    // Exceptions are logged and the other callbacks still run.
                    Debug.LogWarning("Update:" + e);
                }   
            }
        }
    }
}

class SchedulerItem
{
    public float mIntervalTime = 0;
    public float mTime = 0;
    public int mLoopTimes = 0;
    public SchedulerItem(float intervalTime, int loopTimes)
    {
        this.mIntervalTime = intervalTime;
        this.mTime = 0;
        this.mLoopTimes = loopTimes;
    }
}
