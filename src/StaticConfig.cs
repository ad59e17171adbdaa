/*
 * Holds CSV/Config.csv as string values keyed by each row's Key and converts them on request into
 * numbers or ';'-separated lists. Every typed getter goes through GetDataById. As a result, a
 * missing key and an empty value both yield 0 or an empty list rather than an error, while a
 * malformed value makes the parse throw.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticConfig
{
    //key唯一标识，名称，值，备注
    private Dictionary<string, Static_Config_t> mDatas = new Dictionary<string, Static_Config_t>();

    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string path = "Config.csv";
        string refPath = string.Format("CSV/{0}", path);
        string content = ResourceManager.Instance.LoadResourceEditText(refPath);
        reader.LoadCSVFile(content);
        int rowCount = reader.GetRowCount();
        mDatas = new Dictionary<string, Static_Config_t>();
        for (int rowIdx = 0; rowIdx < rowCount; rowIdx++)
        {
            Dictionary<string, string> row = reader.GetRow(rowIdx);
            Static_Config_t data = new Static_Config_t(ref row);
            // Key is the string every getter looks up, and a repeated Key makes Add throw during
            // Init.
            mDatas.Add(data.Key, data);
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

    public string GetDataById(string id)
    {
        // A missing key maps to an empty string, which the typed getters below treat as their zero
        // or empty result.
        if (!mDatas.ContainsKey(id))
        {
            return "";
        }

        return mDatas[id].Value;
    }

    public float GetFloatDataById(string id)
    {
        string data = GetDataById(id);
        if (string.IsNullOrEmpty(data))
        {
            return 0;
        }

        // The table writes decimals with a point, whatever the device's locale.
        return float.Parse(data, System.Globalization.CultureInfo.InvariantCulture);
    }

    public int GetIntDataById(string id)
    {
        string data = GetDataById(id);
        if (string.IsNullOrEmpty(data))
        {
            return 0;
        }

        // int.Parse uses the current culture. It throws FormatException on text such as "1.5" and
        // OverflowException past the int range.
        return int.Parse(data);
    }

    public long GetLongDataById(string id)
    {
        string data = GetDataById(id);
        if (string.IsNullOrEmpty(data))
        {
            return 0;
        }

        return long.Parse(data);
    }

    public List<long> GetLongArrayDataById(string id)
    {
        List<long> longDatas = new List<long>();

        string data = GetDataById(id);
        if (string.IsNullOrEmpty(data))
        {
            return longDatas;
        }

        // Every piece must parse. "10;20" gives [10, 20], but a trailing ';' leaves an empty piece
        // and long.Parse throws.
        string[] datas = data.Split(';');
        for (int i = 0; i < datas.Length; i++)
        {
            longDatas.Add(long.Parse(datas[i]));
        }

        return longDatas;
    }

    public List<int> GetIntArrayDataById(string id)
    {
        List<int> intDatas = new List<int>();

        string data = GetDataById(id);
        if (string.IsNullOrEmpty(data))
        {
            return intDatas;
        }

        // Uses the same split as the long version, so one bad piece, such as an empty one from
        // ";;", throws and no partial list is returned.
        string[] datas = data.Split(';');
        for (int i = 0; i < datas.Length; i++)
        {
            intDatas.Add(int.Parse(datas[i]));
        }

        return intDatas;
    }

    public List<string> GetStringArrayDataById(string id)
    {
        List<string> stringDatas = new List<string>();

        string data = GetDataById(id);
        if (string.IsNullOrEmpty(data))
        {
            return stringDatas;
        }

        // Empty pieces are kept: "a;;b" gives three entries, the middle one empty.
        return new List<string>(data.Split(';'));
    }
}
