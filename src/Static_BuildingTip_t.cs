/*
 * Converts one CSV row into a building tip: BuildigType becomes an integer, 0 when the cell is
 * empty, and Tip is kept as text.
 */
using System.Collections.Generic;

public class Static_BuildingTip_t
{
    public int BuildigType;
    public string Tip;
    public Static_BuildingTip_t(ref System.Collections.Generic.Dictionary<string,string> rValueSet)    {

            string temBuildigType= rValueSet["BuildigType"];
            if (temBuildigType == "")
            {
                BuildigType = 0;
            }
            else
            {
                BuildigType = int.Parse(temBuildigType);
            }


            string temTip= rValueSet["Tip"];
            Tip = temTip;
    }
}
