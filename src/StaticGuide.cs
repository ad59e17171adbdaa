/*
 * Loads CSV/Guide.csv into a dictionary keyed by each row's GuideID string, while most queries
 * look rows up by the numeric ID of a guide group and its step Index. These queries scan every
 * entry, so when several rows match, the result depends on the dictionary's enumeration order
 * rather than on Index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StaticGuide
{
    public static Dictionary<string, Static_Guide_t> _datasEditor;    //key-指引id_id step

    Dictionary<string, Static_Guide_t> mDatas = new Dictionary<string, Static_Guide_t>();
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string fileName = "Guide.csv";
        string content = ResourceManager.Instance.LoadResourceEditText("CSV/" + fileName);
        reader.LoadCSVFile(content);
        int rowCount = reader.GetRowCount();
        mDatas = new Dictionary<string, Static_Guide_t>();
        for (int i = 0; i < rowCount; i++)
        {
            Dictionary<string, string> rValueSet = reader.GetRow(i);
            Static_Guide_t data = new Static_Guide_t(ref rValueSet);
            mDatas.Add(data.GuideID, data);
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

    public int GetStartGuideGroupID()
    {
        // Starts from 999 and keeps the smallest ID found, so an empty table, or one whose IDs are
        // all 999 or more, returns 999.
        int guideID = 999;
        foreach (KeyValuePair<string, Static_Guide_t> pair in mDatas)
        {
            Static_Guide_t value = pair.Value;
            if (value.ID < guideID)
            {
                guideID = value.ID;
            }
        }
        return guideID;
    }

    /// <summary>
    /// 根据指引id和步骤获取指引数据
    /// </summary>
    /// <param name="guideID">指引id</param>
    /// <param name="guideIndex">指引步数</param>
    /// <returns></returns>
    public Static_Guide_t GetGuideData(int guideID, int guideIndex)
    {
        // Returns null when no row has both this group ID and this step index.
        foreach (KeyValuePair<string, Static_Guide_t> pair in mDatas)
        {
            Static_Guide_t value = pair.Value;
            if (value.ID == guideID && value.Index == guideIndex)
            {
                return value;
            }
        }
        return null;
    }

    public Static_Guide_t GetGuideData(string guideID)
    {
        // Matches on the GuideID field, which is also the key used in Init, so the result is the
        // entry stored under guideID, or null.
        foreach (KeyValuePair<string, Static_Guide_t> pair in mDatas)
        {
            Static_Guide_t value = pair.Value;
            if (value.GuideID == guideID)
            {
                return value;
            }
        }
        return null;
    }

    //判断某条指引是否完成
    public bool IsFinishGuide(int guideID, int guideIndex)
    {
        // A step counts as finished when its group has no step with a larger Index. With steps 1
        // to 3, index 3 is finished and index 2 is not, and an unknown group also counts as
        // finished.
        foreach (KeyValuePair<string, Static_Guide_t> pair in mDatas)
        {
            Static_Guide_t value = pair.Value;
            if (value.ID == guideID && value.Index > guideIndex)
            {
                return false;
            }
        }
        return true;
    }

    //获取一个指引组,用于每次启动指引次数计数
    public List<Static_Guide_t> GetGuideGroup(int guideID)
    {
        // Collects every step of the group in dictionary enumeration order, so callers that need
        // step order must sort by Index.
        List<Static_Guide_t> ret = new List<Static_Guide_t>();
        foreach (KeyValuePair<string, Static_Guide_t> pair in mDatas)
        {
            if (pair.Value.ID == guideID)
            {
                ret.Add(pair.Value);
            }
        }

        return ret;
    }

    public int GetNextGuideID(int guideID)
    {
        return -1;
    }
    //////////////////editor///////////////////////////
   

    public static Dictionary<string, Static_Guide_t> mDatasEditor {
        get {
            if (_datasEditor == null)
            {
                _datasEditor = GetAllGuideData();
            }
            return _datasEditor;
        }
    }

    public static void ReloadData()
    {
        
    }

    private static Dictionary<string, Static_Guide_t> GetAllGuideData()
    {
        return null;
    }

    public static Static_Guide_t GetGuideDataEditor(string guideID)
    {
        return null;
    }

    public static List<string> GetGroupList()
    {
        return new List<string>();
    }

    public static List<int> GetIndexList(int groupId)
    {
        return new List<int>();
    }

}
