/*
 * Loads CSV/GoldHelper.csv into a dictionary keyed by the GameGroup column, one row per game
 * group. It returns that row for a group, or null when the group has none.
 */
using System.Collections.Generic;
using UnityEngine;
public class StaticGoldHelper
{
    Dictionary<int, Static_GoldHelper_t> mDatas = new Dictionary<int, Static_GoldHelper_t>();
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string fileName = "GoldHelper.csv";
        string content = ResourceManager.Instance.LoadResourceEditText("CSV/" + fileName);
        reader.LoadCSVFile(content);
        int rowCount = reader.GetRowCount();
        mDatas = new Dictionary<int, Static_GoldHelper_t>();
        for (int i = 0; i < rowCount; i++)
        {
            Dictionary<string, string> rValueSet = reader.GetRow(i);
            Static_GoldHelper_t data = new Static_GoldHelper_t(ref rValueSet);
            // The key is GameGroup rather than an ID column, so two rows for the same group make
            // Add throw during Init.
            mDatas.Add(data.GameGroup, data);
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
    public Static_GoldHelper_t GetGoldHelper(int group)
    {
        if (mDatas.ContainsKey(group))
        {
            return mDatas[group];
        }
        return null;
    }
}
