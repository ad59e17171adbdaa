/*
 * Reads CSV/AuctionCard.csv through ResourceManager and CSVReader, builds one record per row keyed
 * by its ID, and serves lookups by that ID. Init must run first; DeInit clears the table.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticAuctionCard
{
    private Dictionary<int, Static_AuctionCard_t> mDatas = new Dictionary<int, Static_AuctionCard_t>();

    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string path = "AuctionCard.csv";
        string refPath = string.Format("CSV/{0}", path);
        string content = ResourceManager.Instance.LoadResourceEditText(refPath);
        reader.LoadCSVFile(content);
        int rowCount = reader.GetRowCount();
        mDatas = new Dictionary<int, Static_AuctionCard_t>();
        for (int rowIdx = 0; rowIdx < rowCount; rowIdx++)
        {
            Dictionary<string, string> row = reader.GetRow(rowIdx);
            Static_AuctionCard_t data = new Static_AuctionCard_t(ref row);
            // A repeated ID makes Add throw, which aborts the load with the earlier rows already
            // added.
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

    /// <summary>
    /// An unknown ID returns null instead of throwing.
    /// </summary>
    public Static_AuctionCard_t GetAuctionCard(int id)
    {
        if (mDatas.ContainsKey(id))
        {
            return mDatas[id];
        }

        return null;
    }
}
