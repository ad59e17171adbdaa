/*
 * Loads CSV/Props.csv into a dictionary keyed by prop ID and offers lookup by ID, the whole table,
 * and filtering by PropsType.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class StaticProps
{
    Dictionary<int, Static_Props_t> mDatas = new Dictionary<int, Static_Props_t>();
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string fileName = "Props.csv";
        string content = ResourceManager.Instance.LoadResourceEditText("CSV/" + fileName);
        reader.LoadCSVFile(content);
        int rowCount = reader.GetRowCount();
        mDatas = new Dictionary<int, Static_Props_t>();
        for (int i = 0; i < rowCount; i++)
        {
            Dictionary<string, string> rValueSet = reader.GetRow(i);
            Static_Props_t data = new Static_Props_t(ref rValueSet);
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
    public Dictionary<int, Static_Props_t> GetAllProps()
    {
        // Hands out the live dictionary, so a caller's changes affect every later lookup.
        return mDatas;
    }
    public Static_Props_t GetProps(int propsID)
    {
        if (mDatas.ContainsKey(propsID))
        {
            return mDatas[propsID];
        }
        return null;
    }
    public List<Static_Props_t> GetPropsByType(PropsType propsType)
    {
        // Compares each row's integer Type with the enum's numeric value. The results follow
        // dictionary enumeration order, and the list is empty when no prop has that type.
        List<Static_Props_t> retVal = new List<Static_Props_t>();
        foreach (KeyValuePair<int, Static_Props_t> pair in mDatas)
        {
            if (pair.Value.Type == (int)propsType)
            {
                retVal.Add(pair.Value);
            }
        }
        return retVal;
    }
}
