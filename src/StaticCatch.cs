/*
 * Loads CSV/Catch.csv into a dictionary keyed by Level; each row carries a ';'-separated
 * UnlockEggID string. Every query parses that string again through Utils.ParseStrings. The queries
 * collect the eggs unlocked up to a level, find the level that unlocks a given egg, fetch a row,
 * or test for the top level.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticCatch
{
    private Dictionary<int, Static_Catch_t> mDatas = new Dictionary<int, Static_Catch_t>();

    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string path = "Catch.csv";
        string refPath = string.Format("CSV/{0}", path);
        string content = ResourceManager.Instance.LoadResourceEditText(refPath);
        reader.LoadCSVFile(content);
        int rowCount = reader.GetRowCount();
        mDatas = new Dictionary<int, Static_Catch_t>();
        for (int rowIdx = 0; rowIdx < rowCount; rowIdx++)
        {
            Dictionary<string, string> row = reader.GetRow(rowIdx);
            Static_Catch_t data = new Static_Catch_t(ref row);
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

    /// <summary>
    /// Gathers egg IDs from every row whose level is at most the given one. For example, rows 1
    /// "101;102" and 2 "103" give all three IDs for level 2, but only 101 and 102 for level 1. An
    /// ID listed on several rows appears several times.
    /// </summary>
    public List<int> GetCatchEggs(int level)
    {
        List<int> eggs = new List<int>();

        foreach (var tmp in mDatas)
        {
            if (tmp.Key <= level)
            {
                List<int> unlockEggIDs = new List<int>();
                Utils.ParseStrings(tmp.Value.UnlockEggID, ref unlockEggIDs, ';');
                eggs.AddRange(unlockEggIDs);
            }
        }

        return eggs;
    }

    public Static_Catch_t GetCatch(int level)
    {
        if (mDatas.ContainsKey(level))
        {
            return mDatas[level];
        }

        return null;
    }

    /// <summary>
    /// Returns the key of the first row, in dictionary enumeration order, whose parsed list
    /// contains the egg. It returns 0 when no row lists the egg, so 0 also means "not found".
    /// </summary>
    public int GetCatchLevelByEggID(int eggID)
    {
        foreach (var tmp in mDatas)
        {
            List<int> unlockEggIds = new List<int>();
            Utils.ParseStrings(tmp.Value.UnlockEggID, ref unlockEggIds, ';');
            if (unlockEggIds.Contains(eggID))
            {
                return tmp.Key;
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns true when no key exceeds the given level. An empty table makes every level max.
    /// </summary>
    public bool IsMaxLevel(int level)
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
}
