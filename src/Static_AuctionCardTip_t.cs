/*
 * Converts one CSV row into an auction card tip record. ID, Type and Desire become integers, with
 * 0 for an empty cell, and Tip and Mask are kept as raw strings.
 */
using System;
using System.Collections.Generic;

public class Static_AuctionCardTip_t
{
    public int ID;
    public string Tip;
    public int Type;
    public int Desire;
    public string Mask;
    public Static_AuctionCardTip_t(ref System.Collections.Generic.Dictionary<string,string> rValueSet)    {

            // A missing column throws KeyNotFoundException, and a cell holding anything other than
            // digits or nothing makes int.Parse throw.
            string temID= rValueSet["ID"];
            if (temID == "")
            {
                ID = 0;
            }
            else
            {
                ID = int.Parse(temID);
            }


            string temTip= rValueSet["Tip"];
            Tip = temTip;


            string temType= rValueSet["Type"];
            if (temType == "")
            {
                Type = 0;
            }
            else
            {
                Type = int.Parse(temType);
            }


            string temDesire= rValueSet["Desire"];
            if (temDesire == "")
            {
                Desire = 0;
            }
            else
            {
                Desire = int.Parse(temDesire);
            }


            string temMask= rValueSet["Mask"];
            Mask = temMask;
    }
}
