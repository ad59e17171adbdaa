/*
 * Converts one CSV row into an auction shop entry. ID, UnlockedLevel and CoolTIme become integers,
 * each 0 for an empty cell, and PropsID, PropsCount and Weights are kept as unparsed strings.
 */
using System.Collections.Generic;

public class Static_AuctionShop_t
{
    public int ID;
    public string Name;
    public string PropsID;
    public string PropsCount;
    public string Weights;
    public int UnlockedLevel;
    public int CoolTIme;
    public Static_AuctionShop_t(ref System.Collections.Generic.Dictionary<string,string> rValueSet)    {

            string temID= rValueSet["ID"];
            if (temID == "")
            {
                ID = 0;
            }
            else
            {
                ID = int.Parse(temID);
            }


            string temName= rValueSet["Name"];
            Name = temName;


            // PropsID, PropsCount and Weights stay as raw text, and splitting them into values is
            // left to the code that reads the entry.
            string temPropsID= rValueSet["PropsID"];
            PropsID = temPropsID;


            string temPropsCount= rValueSet["PropsCount"];
            PropsCount = temPropsCount;


            string temWeights= rValueSet["Weights"];
            Weights = temWeights;


            string temUnlockedLevel= rValueSet["UnlockedLevel"];
            if (temUnlockedLevel == "")
            {
                UnlockedLevel = 0;
            }
            else
            {
                UnlockedLevel = int.Parse(temUnlockedLevel);
            }


            // The column is read under this exact spelling, so the CSV header must match it.
            string temCoolTIme= rValueSet["CoolTIme"];
            if (temCoolTIme == "")
            {
                CoolTIme = 0;
            }
            else
            {
                CoolTIme = int.Parse(temCoolTIme);
            }
    }
}
