/*
 * Loads CSV/Chapter.csv into a dictionary keyed by GroupID, with one chapter per group. Chapters
 * can be read singly by group or as the whole map. Init must run first, and a later Init replaces
 * the map.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticChapter
{
    private Dictionary<int, Static_Chapter_t> mDatas = new Dictionary<int, Static_Chapter_t>();

    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string path = "Chapter.csv";
        string refPath = string.Format("CSV/{0}", path);
        string content = ResourceManager.Instance.LoadResourceEditText(refPath);
        reader.LoadCSVFile(content);
        int rowCount = reader.GetRowCount();
        mDatas = new Dictionary<int, Static_Chapter_t>();
        for (int rowIdx = 0; rowIdx < rowCount; rowIdx++)
        {
            Dictionary<string, string> row = reader.GetRow(rowIdx);
            Static_Chapter_t data = new Static_Chapter_t(ref row);
            // The key is GroupID, not a row ID, so two rows with the same group make Add throw.
            mDatas.Add(data.GroupID, data);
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

    public Static_Chapter_t GetChapter(int groupID)
    {
        if (mDatas.ContainsKey(groupID))
        {
            return mDatas[groupID];
        }

        return null;
    }

    /// <summary>
    /// Hands out the internal dictionary itself, so any change a caller makes to it changes later
    /// lookups.
    /// </summary>
    public Dictionary<int, Static_Chapter_t> GetAllChapter()
    {
        return mDatas;
    }
}
