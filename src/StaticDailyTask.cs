/*
 * Loads CSV/DailyTask.csv into a dictionary of task rows keyed by ID. Tasks can be listed in full
 * or fetched one by one. DeInit clears the dictionary shared with callers of GetAllDailyTask.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticDailyTask
{
    private Dictionary<int, Static_DailyTask_t> mDatas = new Dictionary<int, Static_DailyTask_t>();

    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string path = "DailyTask.csv";
        string refPath = string.Format("CSV/{0}", path);
        string content = ResourceManager.Instance.LoadResourceEditText(refPath);
        reader.LoadCSVFile(content);
        int rowCount = reader.GetRowCount();
        mDatas = new Dictionary<int, Static_DailyTask_t>();
        for (int rowIdx = 0; rowIdx < rowCount; rowIdx++)
        {
            Dictionary<string, string> row = reader.GetRow(rowIdx);
            Static_DailyTask_t data = new Static_DailyTask_t(ref row);
            // Unlike the reward table, a duplicate ID is not skipped: Add throws and the load
            // stops.
            mDatas.Add(data.ID, data);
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
    /// The returned dictionary is the live table, not a snapshot.
    /// </summary>
    public Dictionary<int, Static_DailyTask_t> GetAllDailyTask()
    {
        return mDatas;
    }

    public Static_DailyTask_t GetDailyTask(int ID)
    {
        if (mDatas.ContainsKey(ID))
        {
            return mDatas[ID];
        }

        return null;
    }
}
