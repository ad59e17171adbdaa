/*
 * Loads CSV/Account.csv into a dictionary keyed by each row's Level, then answers two queries: a
 * row lookup by level, and whether a level is the highest one loaded. Init must run before any
 * query. Calling Init again replaces the table, and DeInit empties it.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticAccount
{
    private Dictionary<int, Static_Account_t> mDatas = new Dictionary<int, Static_Account_t>();

    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string path = "Account.csv";
        string refPath = string.Format("CSV/{0}", path);
        string content = ResourceManager.Instance.LoadResourceEditText(refPath);
        reader.LoadCSVFile(content);
        int rowCount = reader.GetRowCount();
        mDatas = new Dictionary<int, Static_Account_t>();
        for (int rowIdx = 0; rowIdx < rowCount; rowIdx++)
        {
            Dictionary<string, string> row = reader.GetRow(rowIdx);
            Static_Account_t data = new Static_Account_t(ref row);
            // Dictionary.Add throws on a repeated Level, so a duplicate row stops Init partway
            // through.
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

    public Static_Account_t GetAccount(int level)
    {
        if (mDatas.ContainsKey(level))
        {
            return mDatas[level];
        }

        return null;
    }

    /// <summary>
    /// Returns true only when no loaded level is higher. With levels 1 to 30, level 30 gives true
    /// and 29 gives false. An empty table makes every level count as max.
    /// </summary>
    public bool IsMaxLevel(int level)
    {
        foreach (var tmp in mDatas)
        {
            if (level < tmp.Key)
            {
                return false;
            }
        }

        return true;
    }
}
