/*
 * Loads CSV/DailyTaskReward.csv into a dictionary keyed by AccountLevel, with one reward row per
 * account level, and looks rows up by that level. Unlike the other tables, a duplicate key does
 * not abort the load.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticDailyTaskReward
{
    private Dictionary<int, Static_DailyTaskReward_t> mDatas = new Dictionary<int, Static_DailyTaskReward_t>();

    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string path = "DailyTaskReward.csv";
        string refPath = string.Format("CSV/{0}", path);
        string content = ResourceManager.Instance.LoadResourceEditText(refPath);
        reader.LoadCSVFile(content);
        int rowCount = reader.GetRowCount();
        mDatas = new Dictionary<int, Static_DailyTaskReward_t>();
        for (int rowIdx = 0; rowIdx < rowCount; rowIdx++)
        {
            Dictionary<string, string> row = reader.GetRow(rowIdx);
            Static_DailyTaskReward_t data = new Static_DailyTaskReward_t(ref row);

            // A repeated AccountLevel is logged as an error and skipped, so the first row for a
            // level wins and later rows are dropped. Add below therefore never sees a duplicate
            // key.
            if (mDatas.ContainsKey(data.AccountLevel))
            {
                Debug.LogError(string.Format("唯一标识重复：{0}", data.AccountLevel));
                continue;
            }

            mDatas.Add(data.AccountLevel, data);
        }

        return true;
    }

    public void DeInit()
    {
        mDatas.Clear();
    }

    public int GetCount()
    {
        return mDatas.Count;
    }

    /// <summary>
    /// Returns null when no row has that account level.
    /// </summary>
    public Static_DailyTaskReward_t GetDailyTaskReward(int accountLevel)
    {
        if (mDatas.ContainsKey(accountLevel))
        {
            return mDatas[accountLevel];
        }

        return null;
    }
}
