/*
 * Loads CSV/AuctionShop.csv into a dictionary keyed by each row's ID. The table can be read one
 * row at a time or handed out whole. Init must run before either read, and DeInit empties the same
 * dictionary that earlier callers may still hold.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticAuctionShop
{
    private Dictionary<int, Static_AuctionShop_t> mDatas = new Dictionary<int, Static_AuctionShop_t>();

    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string path = "AuctionShop.csv";
        string refPath = string.Format("CSV/{0}", path);
        string content = ResourceManager.Instance.LoadResourceEditText(refPath);
        reader.LoadCSVFile(content);
        int rowCount = reader.GetRowCount();
        mDatas = new Dictionary<int, Static_AuctionShop_t>();
        for (int rowIdx = 0; rowIdx < rowCount; rowIdx++)
        {
            Dictionary<string, string> row = reader.GetRow(rowIdx);
            Static_AuctionShop_t data = new Static_AuctionShop_t(ref row);
            // A duplicate ID throws here and ends Init with an exception.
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
    /// Returns the live dictionary rather than a copy, so a caller that adds or removes entries
    /// changes the table for everyone.
    /// </summary>
    public Dictionary<int, Static_AuctionShop_t> GetAllAuctionShopData()
    {
        return mDatas;
    }

    public Static_AuctionShop_t GetAuctionShop(int id)
    {
        if (mDatas.ContainsKey(id))
        {
            return mDatas[id];
        }

        return null;
    }
}
