/*
 * Converts one CSV row into an auction card record. ID, Desire and Type are parsed as integers and
 * default to 0 only when the cell is exactly empty; Name, Description and Tip are stored
 * unchanged.
 */
using System;
using System.Collections.Generic;

public class Static_AuctionCard_t
{
    public int ID;
    public string Name;
    public string Description;
    public string Tip;
    public int Desire;
    public int Type;
    public Static_AuctionCard_t(ref System.Collections.Generic.Dictionary<string,string> rValueSet)    {

            string temID= rValueSet["ID"];
            if (temID == "")
            {
                ID = 0;
            }
            else
            {
                ID = int.Parse(temID);
            }


            // Text columns are never checked, so an empty cell stays an empty string. Only the
            // integer cells need digits, since int.Parse throws on anything else.
            string temName= rValueSet["Name"];
            Name = temName;


            string temDescription= rValueSet["Description"];
            Description = temDescription;


            string temTip= rValueSet["Tip"];
            Tip = temTip;


            string temDesire= rValueSet["Desire"];
            if (temDesire == "")
            {
                Desire = 0;
            }
            else
            {
                Desire = int.Parse(temDesire);
            }


            string temType= rValueSet["Type"];
            if (temType == "")
            {
                Type = 0;
            }
            else
            {
                Type = int.Parse(temType);
            }
    }
}
