/*
 * Loads CSV/AuctionCardTip.csv into a dictionary of tip records keyed by each row's ID and returns
 * single tips by ID. Init builds a fresh dictionary on each call, and DeInit clears it.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticAuctionCardTip
{
    private Dictionary<int, Static_AuctionCardTip_t> mDatas = new Dictionary<int, Static_AuctionCardTip_t>();

    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string path = "AuctionCardTip.csv";
        string refPath = string.Format("CSV/{0}", path);
        string content = ResourceManager.Instance.LoadResourceEditText(refPath);
        reader.LoadCSVFile(content);
        int rowCount = reader.GetRowCount();
        mDatas = new Dictionary<int, Static_AuctionCardTip_t>();
        for (int rowIdx = 0; rowIdx < rowCount; rowIdx++)
        {
            Dictionary<string, string> row = reader.GetRow(rowIdx);
            Static_AuctionCardTip_t data = new Static_AuctionCardTip_t(ref row);
            // Two rows with the same ID make Add throw, so IDs in the sheet must be unique.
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
    /// Callers must handle null, which is returned for any ID that is not in the sheet.
    /// </summary>
    public Static_AuctionCardTip_t GetAuctionCardTip(int id)
    {
        if (mDatas.ContainsKey(id))
        {
            return mDatas[id];
        }

        return null;
    }
}
