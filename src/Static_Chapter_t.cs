/*
 * Converts one CSV row into a chapter record with integer GroupID, CityID and PointIndex, each 0
 * for an empty cell, and ChapterName kept as text.
 */
using System.Collections.Generic;

public class Static_Chapter_t
{
    public int GroupID;
    public int CityID;
    public string ChapterName;
    public int PointIndex;
    public Static_Chapter_t(ref System.Collections.Generic.Dictionary<string,string> rValueSet)    {

            string temGroupID= rValueSet["GroupID"];
            if (temGroupID == "")
            {
                GroupID = 0;
            }
            else
            {
                GroupID = int.Parse(temGroupID);
            }


            string temCityID= rValueSet["CityID"];
            if (temCityID == "")
            {
                CityID = 0;
            }
            else
            {
                CityID = int.Parse(temCityID);
            }


            string temChapterName= rValueSet["ChapterName"];
            ChapterName = temChapterName;


            // An exactly empty cell gives 0, while any other non-numeric text, including a cell of
            // only spaces, makes int.Parse throw.
            string temPointIndex= rValueSet["PointIndex"];
            if (temPointIndex == "")
            {
                PointIndex = 0;
            }
            else
            {
                PointIndex = int.Parse(temPointIndex);
            }
    }
}
