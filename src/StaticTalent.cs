/*
 * Loads CSV/Talent.csv into a dictionary keyed by string talent ID. It lists IDs overall or by
 * GainType, and turns a talent's Description into rich text for a given star level. The
 * description may hold placeholders such as {a/b/c} with one value per star, and
 * GetTalentDescription colours them so the current star's value stands out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class StaticTalent
{
    Dictionary<string, Static_Talent_t> mDatas = new Dictionary<string, Static_Talent_t>();
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string fileName = "Talent.csv";
        string content = ResourceManager.Instance.LoadResourceEditText("CSV/" + fileName);
        reader.LoadCSVFile(content);
        int rowCount = reader.GetRowCount();
        mDatas = new Dictionary<string, Static_Talent_t>();
        for (int i = 0; i < rowCount; i ++)
        {
            Dictionary<string, string> rValueSet = reader.GetRow(i);
            Static_Talent_t data = new Static_Talent_t(ref rValueSet);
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
    public List<string> GetAllTalentIDs()
    {
        List<string> retList = new List<string>();
        foreach (KeyValuePair<string, Static_Talent_t> pair in mDatas)
        {
            retList.Add(pair.Key);
        }
        return retList;
    }
    public Static_Talent_t GetTalent(string talentID)
    {
        if (mDatas.ContainsKey(talentID))
        {
            return mDatas[talentID];
        }
        return null;
    }
    public List<string> GetRandomTalentByType(int type)
    {
        // Returns every talent ID whose GainType equals type; no random choice is made here.
        List<string> ret = new List<string>();
        foreach (KeyValuePair<string, Static_Talent_t> pair in mDatas)
        {
            if (pair.Value.GainType == type)
            {
                ret.Add(pair.Key);
            }
        }
        return ret;
    }
    /// <summary>
    /// 获取富文本描述
    /// </summary>
    /// <param name="talentID"></param>
    /// <param name="star"></param>
    /// <returns></returns>
    public string GetTalentDescription(string talentID, int star)
    {
        Static_Talent_t talent = GetTalent(talentID);
        if (talent == null)
        {
            return "";
        }
        string description = talent.Description;
        // Each pass rewrites the first {...} pair and replaces every identical copy of it. The
        // loop ends when no '{' is followed by a '}', so a lone '{' is left in the text.
        while (true)
        {
            int start = description.IndexOf('{');
            int end = description.IndexOf('}', start + 1);
            if (start == -1 || end == -1)
            {
                return description;
            }
            string format = description.Substring(start, end - start + 1);
            string[] splitStr = description.Substring(start + 1, end - start - 1).Split('/');
            if (splitStr.Length == 0)
            {
                return description;
            }
            string starColor = "20F27E";
            string normalColor = "808080";
            string currentStr = "";
            // Segments are rejoined with '/', with the one at index star - 1 in the star color and
            // the rest in the normal color. With star 2, "{10/20/30}" highlights only 20, and a
            // star of 0 or above the segment count leaves every segment in the normal color.
            for (int i = 0; i < splitStr.Length; i++)
            {
                if (i != 0)
                {
                    currentStr += "/";
                }
                if (i == star - 1)
                {
                    currentStr += "<color=#" + starColor + ">" + splitStr[i] + "</color>";
                }
                else
                {
                    currentStr += "<color=#" + normalColor + ">" + splitStr[i] + "</color>";
                }
            }
            description = description.Replace(format, currentStr);
        }
    }
}
