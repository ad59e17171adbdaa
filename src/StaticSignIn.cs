/*
 * Loads CSV/SignIn.csv into a dictionary keyed by DayIndex and returns the row for a day index, or
 * null for a day the table lacks.
 */
using System.Collections.Generic;
using UnityEngine;
public class StaticSignIn
{
    Dictionary<int, Static_SignIn_t> mDatas = new Dictionary<int, Static_SignIn_t>();
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string fileName = "SignIn.csv";
        string content = ResourceManager.Instance.LoadResourceEditText("CSV/" + fileName);
        reader.LoadCSVFile(content);
        int rowCount = reader.GetRowCount();
        mDatas = new Dictionary<int, Static_SignIn_t>();
        for (int i = 0; i < rowCount; i++)
        {
            Dictionary<string, string> rValueSet = reader.GetRow(i);
            Static_SignIn_t data = new Static_SignIn_t(ref rValueSet);
            // DayIndex is the key, so each day may appear only once in the file; a repeat makes
            // Add throw.
            mDatas.Add(data.DayIndex, data);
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
    public Dictionary<int, Static_SignIn_t> GetAllData()
    {
        // Returns the live dictionary, not a copy.
        return mDatas;
    }
    public Static_SignIn_t GetSignInInfo(int index)
    {
        if (mDatas.ContainsKey(index))
        {
            return mDatas[index];
        }
        return null;
    }
}
