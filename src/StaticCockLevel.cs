/*
 * Loads CSV/CockLevel.csv into a dictionary keyed by Level. It answers row lookups, whether a
 * level is the highest, and what that highest level is. Both max checks scan every key, so they
 * need no particular row order in the file.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticCockLevel
{
    private Dictionary<int, Static_CockLevel_t> mDatas = new Dictionary<int, Static_CockLevel_t>();

    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string path = "CockLevel.csv";
        string refPath = string.Format("CSV/{0}", path);
        string content = ResourceManager.Instance.LoadResourceEditText(refPath);
        reader.LoadCSVFile(content);
        int rowCount = reader.GetRowCount();
        mDatas = new Dictionary<int, Static_CockLevel_t>();
        for (int rowIdx = 0; rowIdx < rowCount; rowIdx++)
        {
            Dictionary<string, string> row = reader.GetRow(rowIdx);
            Static_CockLevel_t data = new Static_CockLevel_t(ref row);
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

    public Static_CockLevel_t GetCockLevel(int level)
    {
        if (mDatas.ContainsKey(level))
        {
            return mDatas[level];
        }

        return null;
    }

    /// <summary>
    /// Returns true when no key is above the level. For keys 1 to 50, level 50 is max and 49 is
    /// not.
    /// </summary>
    public bool IsCockMaxLevel(int level)
    {
        foreach (var tmp in mDatas)
        {
            if (tmp.Key > level)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The scan starts from 0, so keys 1 to 50 yield 50. An empty table, or one holding only
    /// negative levels, yields 0.
    /// </summary>
    public int GetMaxLevel()
    {
        int level = 0;
        foreach (var tmp in mDatas)
        {
            if (tmp.Key >= level)
            {
                level = tmp.Key;
            }
        }

        return level;
    }
}
