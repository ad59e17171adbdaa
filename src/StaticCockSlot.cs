/*
 * Loads CSV/CockSlot.csv into a dictionary keyed by each row's index. One row prices a slot of
 * three kinds at once: cock, train and mating, in CockDimond, TrainDimond and MatingDimond. For
 * each kind, a slot counts as free when its price is 0. Each price lookup returns -1 for an index
 * it does not accept.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticCockSlot
{
    private Dictionary<int, Static_CockSlot_t> mDatas = new Dictionary<int, Static_CockSlot_t>();

    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string path = "CockSlot.csv";
        string refPath = string.Format("CSV/{0}", path);
        string content = ResourceManager.Instance.LoadResourceEditText(refPath);
        reader.LoadCSVFile(content);
        int rowCount = reader.GetRowCount();
        mDatas = new Dictionary<int, Static_CockSlot_t>();
        for (int rowIdx = 0; rowIdx < rowCount; rowIdx++)
        {
            Dictionary<string, string> row = reader.GetRow(rowIdx);
            Static_CockSlot_t data = new Static_CockSlot_t(ref row);
            // The index column is the slot key, and a repeated index makes Add throw.
            mDatas.Add(data.index, data);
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
    /// Counts the rows whose cock price is exactly 0. For example, prices 0, 0, 50 and 100 give 2
    /// free slots.
    /// </summary>
    public int GetFreeCockSlotNumber()
    {
        int sum = 0;
        foreach (var pair in mDatas)
        {
            if (pair.Value.CockDimond == 0)
            {
                sum++;
            }
        }
        return sum;
    }

    public int GetCockSlotPrice(int index)
    {
        // Indexes above the row count are rejected before the lookup. With five rows, index 6
        // gives -1 here, and any stored key larger than the row count would also give -1.
        if (index > mDatas.Count)
        {
            return -1;
        }
        if (mDatas.ContainsKey(index))
        {
            return mDatas[index].CockDimond;
        }

        return -1;
    }

    public int GetFreeTrainSlotNumber()
    {
        int sum = 0;
        foreach (var pair in mDatas)
        {
            if (pair.Value.TrainDimond == 0)
            {
                sum++;
            }
        }
        return sum;
    }

    /// <summary>
    /// No row-count check is made here; only the presence of the key decides between the train
    /// price and -1.
    /// </summary>
    public int GetTrainSlotPrice(int index)
    {
        if (mDatas.ContainsKey(index))
        {
            return mDatas[index].TrainDimond;
        }

        return -1;
    }

    public int GetFreeMatingSlotNumber()
    {
        int sum = 0;
        foreach (var pair in mDatas)
        {
            if (pair.Value.MatingDimond == 0)
            {
                sum++;
            }
        }
        return sum;
    }

    /// <summary>
    /// Returns the mating price for a present index and -1 otherwise, so -1 cannot be mistaken for
    /// a price of 0.
    /// </summary>
    public int GetMatingSlotPrice(int index)
    {
        if (mDatas.ContainsKey(index))
        {
            return mDatas[index].MatingDimond;
        }

        return -1;
    }
}
