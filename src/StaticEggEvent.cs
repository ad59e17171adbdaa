/*
 * Loads CSV/EggEvent.csv into a dictionary keyed by each row's ID and returns the row for an ID,
 * or null when the ID is unknown.
 */
using System.Collections.Generic;
using UnityEngine;
public class StaticEggEvent
{
    Dictionary<int, Static_EggEvent_t> mDatas = new Dictionary<int, Static_EggEvent_t>();
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string fileName = "EggEvent.csv";
        string content = ResourceManager.Instance.LoadResourceEditText("CSV/" + fileName);
        reader.LoadCSVFile(content);
        int rowCount = reader.GetRowCount();
        // Every Init builds a new dictionary, and a repeated ID in the file makes Add throw and
        // stops the load.
        mDatas = new Dictionary<int, Static_EggEvent_t>();
        for (int i = 0; i < rowCount; i++)
        {
            Dictionary<string, string> rValueSet = reader.GetRow(i);
            Static_EggEvent_t data = new Static_EggEvent_t(ref rValueSet);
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
    public Static_EggEvent_t GetEggEvent(int id)
    {
        if (mDatas.ContainsKey(id))
        {
            return mDatas[id];
        }
        return null;
    }
}
