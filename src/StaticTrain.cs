/*
 * Loads CSV/Train.csv into a dictionary keyed by Level and returns the row for a level, or null
 * when that level is not configured. A Level repeated in the file makes Init throw on Add.
 */
using System.Collections.Generic;
using UnityEngine;
public class StaticTrain {
        Dictionary<int, Static_Train_t> mDatas = new Dictionary<int, Static_Train_t>();
        public bool Init()
        {
        CSVReader reader = new CSVReader();
        string fileName = "Train.csv";
        string content = ResourceManager.Instance.LoadResourceEditText("CSV/" + fileName);
        reader.LoadCSVFile(content);
        int rowCount = reader.GetRowCount();
        mDatas = new Dictionary<int, Static_Train_t>();
        for (int i = 0; i < rowCount; i++)
        {
            Dictionary<string, string> rValueSet = reader.GetRow(i);
            Static_Train_t data = new Static_Train_t(ref rValueSet);
            mDatas.Add(data.Level, data);
        }
        return true;
    }
        public void DeInit() {
                mDatas.Clear();
        }
        public int GetCount() {
                return mDatas.Count;
        }
        public Static_Train_t GetTrain(int level)
        {
        // The ContainsKey check turns a missing level into null instead of a KeyNotFoundException.
        if (mDatas.ContainsKey(level))
        {
            return mDatas[level];
        }
        return null;
    }
}
