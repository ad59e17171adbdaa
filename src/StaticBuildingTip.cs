/*
 * Loads CSV/BuildingTip.csv into a plain list with no key, because several rows can belong to one
 * building type. Tips are fetched by filtering that list against a BuildingType.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticBuildingTip
{
    //建筑类型、介绍内容
    private List<Static_BuildingTip_t> mDatas = new List<Static_BuildingTip_t>();

    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string path = "BuildingTip.csv";
        string refPath = string.Format("CSV/{0}", path);
        string content = ResourceManager.Instance.LoadResourceEditText(refPath);
        reader.LoadCSVFile(content);
        int rowCount = reader.GetRowCount();
        mDatas = new List<Static_BuildingTip_t>();
        for (int rowIdx = 0; rowIdx < rowCount; rowIdx++)
        {
            Dictionary<string, string> row = reader.GetRow(rowIdx);
            Static_BuildingTip_t data = new Static_BuildingTip_t(ref row);
            // Rows are kept in CSV order with no uniqueness check, so the same building type can
            // appear any number of times.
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
    /// Scans every row and collects the Tip of each row whose BuildigType equals the enum's integer
    /// value, in file order. If no row matches, the result is a new, empty list.
    /// </summary>
    public List<string> GetBuildingTip(BuildingType buildingType)
    {
        List<string> tips = new List<string>();
        for (int i = 0; i < mDatas.Count; i++)
        {
            if (mDatas[i].BuildigType == (int)buildingType)
            {
                tips.Add(mDatas[i].Tip);
            }
        }

        return tips;
    }
}
