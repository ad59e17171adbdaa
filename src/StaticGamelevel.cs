/*
 * Loads CSV/Gamelevel.csv into a list kept in file order, because a level is identified by the
 * pair of GroupID and LevelID rather than by a single key. Every query scans the whole list, and
 * when several rows match, the first one in file order wins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class StaticGamelevel
{
    List<Static_Gamelevel_t> mDatas = new List<Static_Gamelevel_t>();
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string fileName = "Gamelevel.csv";
        string content = ResourceManager.Instance.LoadResourceEditText("CSV/" + fileName);
        reader.LoadCSVFile(content);
        int rowCount = reader.GetRowCount();
        mDatas = new List<Static_Gamelevel_t>();
        for (int i = 0; i < rowCount; i ++)
        {
            Dictionary<string, string> rValueSet = reader.GetRow(i);
            Static_Gamelevel_t data = new Static_Gamelevel_t(ref rValueSet);
            mDatas.Add(data);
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

    /// <summary>
    /// Collects the distinct group IDs in the order they first appear in the file.
    /// </summary>
    public List<int> GetAllGroupIDs()
    {
        List<int> retList = new List<int>();
        for (int i = 0; i < mDatas.Count; i ++)
        {
            if (!retList.Contains(mDatas[i].GroupID))
            {
                retList.Add(mDatas[i].GroupID);
            }
        }
        return retList;
    }
    public List<int> GetAllLevelIDs(int groupID)
    {
        List<int> retList = new List<int>();
        for (int i = 0; i < mDatas.Count; i++)
        {
            if (mDatas[i].GroupID == groupID)
            {
                retList.Add(mDatas[i].LevelID);
            }
        }
        return retList;
    }
    public Static_Gamelevel_t GetGameLevel(int groupId, int levelID)
    {
        for (int i = 0; i < mDatas.Count; i ++)
        {
            if (mDatas[i].GroupID == groupId && mDatas[i].LevelID == levelID)
            {
                return mDatas[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 判断关卡是否为本周目最后一关
    /// </summary>
    /// <param name="groupID"></param>
    /// <param name="levelID"></param>
    /// <returns></returns>
    public bool IsGroupLastLevel(int groupID, int levelID)
    {
        // Returns true when no row in the group has a larger LevelID, which also holds for a group
        // or level that is absent from the table.
        for (int i = 0; i < mDatas.Count; i++)
        {
            if (mDatas[i].GroupID == groupID && mDatas[i].LevelID > levelID)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 获取解锁新公共模块的关卡
    /// </summary>
    /// <param name="moduleType"></param>
    /// <returns></returns>
    public int GetUnlockModuelLevel(OpenModuleType moduleType)
    {
        // Encodes the first level whose OpenModule matches as GroupID * 1000 + LevelID, so group 2
        // level 15 gives 2015. The code stays unambiguous only while LevelID is below 1000, and 0
        // means no level opens the module.
        for (int i = 0; i < mDatas.Count; i++)
        {
            if (mDatas[i].OpenModule == (int)moduleType)
            {
                return mDatas[i].GroupID * 1000 + mDatas[i].LevelID;
            }
        }
        return 0;
    }
    /// <summary>
    /// 获取解锁新公共模块的关卡名称
    /// </summary>
    /// <param name="moduleType"></param>
    /// <returns></returns>
    public string GetUnlockModuelName(OpenModuleType moduleType)
    {
        // Uses the same first-match rule as GetUnlockModuelLevel and returns an empty string when
        // no row matches.
        for (int i = 0; i < mDatas.Count; i ++)
        {
            if (mDatas[i].OpenModule == (int)moduleType)
            {
                return mDatas[i].Name;
            }
        }
        return "";
    }
}
