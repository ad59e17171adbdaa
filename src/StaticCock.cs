/*
 * Loads CSV/Cock.csv into a dictionary of cock definitions keyed by ID. It offers the full set, a
 * filtered copy without hidden entries, single lookups, and a check whether a talent belongs to
 * one cock. The unfiltered map is shared, while the filtered one is rebuilt on each call.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticCock
{
    private Dictionary<int, Static_Cock_t> mDatas = new Dictionary<int, Static_Cock_t>();

    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string path = "Cock.csv";
        string refPath = string.Format("CSV/{0}", path);
        string content = ResourceManager.Instance.LoadResourceEditText(refPath);
        reader.LoadCSVFile(content);
        int rowCount = reader.GetRowCount();
        mDatas = new Dictionary<int, Static_Cock_t>();
        for (int rowIdx = 0; rowIdx < rowCount; rowIdx++)
        {
            Dictionary<string, string> row = reader.GetRow(rowIdx);
            Static_Cock_t data = new Static_Cock_t(ref row);
            // A repeated ID throws from Add and interrupts Init.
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

    public Dictionary<int, Static_Cock_t> GetAllCocks()
    {
        return mDatas;
    }

    //获取所有非隐藏公鸡
    public Dictionary<int, Static_Cock_t> GetAllSampleCocks()
    {
        // Builds a new dictionary on each call and keeps only rows whose Conceal is 0 or below.
        // For example, Conceal 1 is left out while 0 and -1 stay in.
        Dictionary<int, Static_Cock_t> cocks = new Dictionary<int, Static_Cock_t>();

        foreach (var cock in mDatas)
        {
            if (cock.Value.Conceal <= 0)
            {
                cocks.Add(cock.Key, cock.Value);
            }
        }

        return cocks;
    }

    public Static_Cock_t GetCock(int id)
    {
        if (mDatas.ContainsKey(id))
        {
            return mDatas[id];
        }

        return null;
    }

    /// <summary>
    /// An unknown cockID gives false. Otherwise the result is an exact, case-sensitive string match
    /// against the row's TalentID.
    /// </summary>
    public bool IsExclusiveTalent(int cockID, string talentID)
    {
        if (!mDatas.ContainsKey(cockID))
        {
            return false;
        }

        return mDatas[cockID].TalentID == talentID;
    }
}
