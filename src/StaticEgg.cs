/*
 * Loads the egg table from CSV/Egg.csv into a dictionary keyed by egg ID and answers which cock
 * breeds eggs can yield. Each egg row's Cock field is a ';'-separated list of cock IDs.
 * GetUnlockCocks combines these lists with the catch table's egg list for a level. IsUnlockNewCock
 * and GetCanCatchMaxQualityCocks build on GetUnlockCocks, and the latter also reads quality and
 * gain type from the cock table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class StaticEgg
{
    Dictionary<int, Static_Egg_t> mDatas = new Dictionary<int, Static_Egg_t>();
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string fileName = "Egg.csv";
        string content = ResourceManager.Instance.LoadResourceEditText("CSV/" + fileName);
        reader.LoadCSVFile(content);
        int rowCount = reader.GetRowCount();
        // Init builds a new dictionary, so calling it again reloads the table. Add throws on a
        // repeated ID, so egg IDs must be unique in the CSV.
        mDatas = new Dictionary<int, Static_Egg_t>();
        for (int i = 0; i < rowCount; i++)
        {
            Dictionary<string, string> rValueSet = reader.GetRow(i);
            Static_Egg_t data = new Static_Egg_t(ref rValueSet);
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
    public Dictionary<int, Static_Egg_t> GetAllData()
    {
        // Returns the live dictionary, not a copy, so any change a caller makes alters the table.
        return mDatas;
    }
    public Static_Egg_t GetEgg(int id)
    {
        if (mDatas.ContainsKey(id))
        {
            return mDatas[id];
        }
        return null;
    }
    /// <summary>
    /// 获取已解锁品种鸡
    /// </summary>
    /// <param name="catchLevel"></param>
    /// <returns></returns>
    public List<int> GetUnlockCocks(int catchLevel)
    {
        // Egg IDs that this table does not know are skipped. Cock IDs are merged without
        // duplicates in first-seen order, so eggs listing "1;2" and "2;3" give [1, 2, 3].
        List<int> eggIds = StaticDataInterface.Catch.GetCatchEggs(catchLevel);
        List<int> retVal = new List<int>();
        for (int i = 0; i < eggIds.Count; i++)
        {
            if (mDatas.ContainsKey(eggIds[i]))
            {
                Static_Egg_t eggData = mDatas[eggIds[i]];
                List<int> tempList = new List<int>();
                Utils.ParseStrings(eggData.Cock, ref tempList, ';');
                for (int j = 0; j < tempList.Count; j++)
                {
                    if (!retVal.Contains(tempList[j]))
                    {
                        retVal.Add(tempList[j]);
                    }
                }
            }
        }
        return retVal;
    }
    /// <summary>
    /// 孵蛋可获得鸡种
    /// </summary>
    /// <param name="eggId"></param>
    /// <returns></returns>
    public List<int> GetCatchCocks(int eggId)
    {
        List<int> retVal = new List<int>();
        if (!mDatas.ContainsKey(eggId))
            return retVal;
        Utils.ParseStrings(mDatas[eggId].Cock, ref retVal, ';');
        return retVal;
    }
    /// <summary>
    /// 是否能解锁新的品种鸡
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public bool IsUnlockNewCock(int level)
    {
        List<int> cocks = GetUnlockCocks(level);
        // True only when the next catch level yields more distinct cocks than this one; both lists
        // are rebuilt on every call.
        return GetUnlockCocks(level + 1).Count > cocks.Count;
    }
    /// <summary>
    /// 孵蛋获得最大品级
    /// </summary>
    /// <param name="catchLevel"></param>
    /// <returns></returns>
    public List<int> GetCanCatchMaxQualityCocks(int catchLevel)
    {
        List<int> cocks = GetUnlockCocks(catchLevel);
        // Keeps the numerically smallest Quality among all unlocked cocks, starting from
        // Constant.Cock_Quality_Min, so a Quality above that constant never changes it. Cocks
        // missing from the cock table are ignored.
        int maxQuality = Constant.Cock_Quality_Min;
        for (int i = 0; i < cocks.Count; i++)
        {
            Static_Cock_t cockData = StaticDataInterface.Cocks.GetCock(cocks[i]);
            if (cockData != null && maxQuality > cockData.Quality)
            {
                maxQuality = cockData.Quality;
            }
        }
        List<int> retVal = new List<int>();
        // The first pass ignores GainType, so if the chosen quality belongs only to cocks not
        // gained by catching, this list comes back empty.
        for (int i = 0; i < cocks.Count; i++)
        {
            Static_Cock_t cockData = StaticDataInterface.Cocks.GetCock(cocks[i]);
            if (cockData != null && cockData.GainType == (int)GainType.Catch && maxQuality == cockData.Quality)
            {
                retVal.Add(cocks[i]);
            }
        }
        return retVal;
    }
}
