/*
 * Converts one row of the catch table into a record of per-level settings. Integer columns such as
 * Star, EnergyLimit, the grow-up and level ranges, and CostGold become 0 when their cell is
 * exactly empty and are otherwise parsed with int.Parse. UnlockEggID, PropsID, PropsCount, Remark
 * and Version are kept as raw strings.
 */
using System;
using System.Collections.Generic;

public class Static_Catch_t
{
    public int Level;
    public int Star;
    public string UnlockEggID;
    public int EnergyLimit;
    public int MinGrowUp;
    public int MaxGrowUp;
    public int MinLevel;
    public int MaxLevel;
    public int CostGold;
    public string PropsID;
    public string PropsCount;

    public string Remark;

    public string Version;

    public Static_Catch_t(ref System.Collections.Generic.Dictionary<string,string> rValueSet)    {

            // Every column named here must exist in the row, including the Remark and Version text
            // columns, because the dictionary indexer throws KeyNotFoundException for a missing
            // one.
            string temLevel= rValueSet["Level"];
            if (temLevel == "")
            {
                Level = 0;
            }
            else
            {
                Level = int.Parse(temLevel);
            }

           
            string temStar = rValueSet["Star"];
           
            if (temStar == "")
            {
                Star = 0;
            }
            else
            {
                Star = int.Parse(temStar);
            }


            // Stored unparsed; turning this text into egg IDs is left to the code that reads the
            // record.
            string temUnlockEggID= rValueSet["UnlockEggID"];
            UnlockEggID = temUnlockEggID;


            string temEnergyLimit= rValueSet["EnergyLimit"];
            
            if (temEnergyLimit == "")
            {
                EnergyLimit = 0;
            }
            else
            {
                EnergyLimit = int.Parse(temEnergyLimit);
            }


            // Min and max values are parsed independently, and nothing here checks that a minimum
            // stays at or below its maximum.
            string temMinGrowUp= rValueSet["MinGrowUp"];
            if (temMinGrowUp == "")
            {
                MinGrowUp = 0;
            }
            else
            {
                MinGrowUp = int.Parse(temMinGrowUp);
            }


            string temMaxGrowUp= rValueSet["MaxGrowUp"];
            if (temMaxGrowUp == "")
            {
                MaxGrowUp = 0;
            }
            else
            {
                MaxGrowUp = int.Parse(temMaxGrowUp);
            }


            string temMinLevel= rValueSet["MinLevel"];
            if (temMinLevel == "")
            {
                MinLevel = 0;
            }
            else
            {
                MinLevel = int.Parse(temMinLevel);
            }


            string temMaxLevel= rValueSet["MaxLevel"];
            if (temMaxLevel == "")
            {
                MaxLevel = 0;
            }
            else
            {
                MaxLevel = int.Parse(temMaxLevel);
            }


            string temCostGold= rValueSet["CostGold"];
            if (temCostGold == "")
            {
                CostGold = 0;
            }
            else
            {
                CostGold = int.Parse(temCostGold);
            }


            // PropsID and PropsCount are separate strings, so pairing each prop with its count is
            // up to the reader of this record.
            string temPropsID= rValueSet["PropsID"];
            PropsID = temPropsID;


            string temPropsCount= rValueSet["PropsCount"];
            PropsCount = temPropsCount;

            string temRemark= rValueSet["Remark"];
            Remark = temRemark;

            string temVersion = rValueSet["Version"];
            Version = temVersion;
    }
}
