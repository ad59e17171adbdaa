/*
 * Loads Skill.csv through ResourceManager into a dictionary keyed by each row's ID, which GetSkill
 * and GetAllData read; Init must run first.
 */
using System.Collections.Generic;
/// <summary>
/// Skill table keyed by string ID.
/// </summary>
public class StaticSkill
{
    Dictionary<string, Static_Skill_t> mDatas = new Dictionary<string, Static_Skill_t>();
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string fileName = "Skill.csv";
        string content = ResourceManager.Instance.LoadResourceEditText("CSV/" + fileName);
        reader.LoadCSVFile(content);
        int rowCount = reader.GetRowCount();
        // Rebuilt on every Init, so a second Init replaces the table instead of adding to it.
        mDatas = new Dictionary<string, Static_Skill_t>();
        for (int i = 0; i < rowCount; i ++)
        {
            Dictionary<string, string> rValueSet = reader.GetRow(i);
            Static_Skill_t data = new Static_Skill_t(ref rValueSet);
            // A duplicate ID makes Add throw and stops the load.
            mDatas.Add(data.ID, data);
        }
        // Returns true whenever it gets here; failures surface as exceptions instead.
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
    public Dictionary<string, Static_Skill_t> GetAllData()
    {
        // Returns the live dictionary, not a copy, so changes made by callers change the table.
        return mDatas;
    }
    /// <summary>
    /// A blank or unknown id gives null (a cock's Skill cell may be blank).
    /// </summary>
    public Static_Skill_t GetSkill(string skillID)
    {
        if (!string.IsNullOrEmpty(skillID) && mDatas.ContainsKey(skillID))
        {
            return mDatas[skillID];
        }
        return null;
    }
}
