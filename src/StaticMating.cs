/*
 * Loads CSV/Mating.csv into a dictionary keyed by Level. It returns the row for a level or null,
 * and reports whether a level is the highest one in the table.
 */
using System.Collections.Generic;
using UnityEngine;
public class StaticMating
{
    Dictionary<int, Static_Mating_t> mDatas = new Dictionary<int, Static_Mating_t>();
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string fileName = "Mating.csv";
        string content = ResourceManager.Instance.LoadResourceEditText("CSV/" + fileName);
        reader.LoadCSVFile(content);
        int rowCount = reader.GetRowCount();
        mDatas = new Dictionary<int, Static_Mating_t>();
        for (int i = 0; i < rowCount; i++)
        {
            Dictionary<string, string> rValueSet = reader.GetRow(i);
            Static_Mating_t data = new Static_Mating_t(ref rValueSet);
            mDatas.Add(data.Level, data);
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
    public Static_Mating_t GetMating(int level)
    {
        if (mDatas.ContainsKey(level))
        {
            return mDatas[level];
        }
        return null;
    }
    /// <summary>
    /// 判断凑蛋机是否达到最大等级
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public bool IsMaxLevel(int level)
    {
        // Scans all keys instead of relying on their order and returns false as soon as any
        // configured level exceeds the given one. With levels 1 to 5, IsMaxLevel(5) and
        // IsMaxLevel(8) are true and IsMaxLevel(4) is false.
        foreach (KeyValuePair<int, Static_Mating_t> pair in mDatas)
        {
            if (pair.Key > level)
            {
                return false;
            }
        }
        return true;
    }
}
