/*
 * Holds one mating row for a Level and Star. It carries talent chance and inheritance fractions, a
 * talent count cap, a grow-up range, a gold cost, prop costs and bookkeeping text.
 */
using UnityEngine;
using System.Collections.Generic;

public class Static_Mating_t
{
	public int Level;
	public int Star;
	public float TalentUpStarProbability;
	public float TalentInherit;
	public int MaxTelentCount;
	public int MinGrowUp;
	public int MaxGrowUp;
	public int CostGold;
	public string CostProps;
	public string CostPropsCount;
	public string Remark;
	public string Version;

	public Static_Mating_t(ref Dictionary<string,string> rValueSet ) 
	{
		string Level_str = rValueSet["Level"];
		if (Level_str == ""){this.Level = 0;}
		else {this.Level = int.Parse(Level_str);}

		string Star_str = rValueSet["Star"];
		if (Star_str == ""){this.Star = 0;}
		else {this.Star = int.Parse(Star_str);}

		// TalentUpStarProbability and TalentInherit use the invariant culture, so 0.25 parses to
		// 0.25f on any device. No range check, such as staying within 0 to 1, is done here.
		string TalentUpStarProbability_str = rValueSet["TalentUpStarProbability"];
		if (TalentUpStarProbability_str == ""){this.TalentUpStarProbability = 0f;}
		else {this.TalentUpStarProbability = float.Parse(TalentUpStarProbability_str, System.Globalization.CultureInfo.InvariantCulture);}

		string TalentInherit_str = rValueSet["TalentInherit"];
		if (TalentInherit_str == ""){this.TalentInherit = 0f;}
		else {this.TalentInherit = float.Parse(TalentInherit_str, System.Globalization.CultureInfo.InvariantCulture);}

		string MaxTelentCount_str = rValueSet["MaxTelentCount"];
		if (MaxTelentCount_str == ""){this.MaxTelentCount = 0;}
		else {this.MaxTelentCount = int.Parse(MaxTelentCount_str);}

		// MinGrowUp and MaxGrowUp are parsed independently, so a row with Min 8 and Max 5 loads
		// without complaint. Both default to 0 when empty.
		string MinGrowUp_str = rValueSet["MinGrowUp"];
		if (MinGrowUp_str == ""){this.MinGrowUp = 0;}
		else {this.MinGrowUp = int.Parse(MinGrowUp_str);}

		string MaxGrowUp_str = rValueSet["MaxGrowUp"];
		if (MaxGrowUp_str == ""){this.MaxGrowUp = 0;}
		else {this.MaxGrowUp = int.Parse(MaxGrowUp_str);}

		string CostGold_str = rValueSet["CostGold"];
		if (CostGold_str == ""){this.CostGold = 0;}
		else {this.CostGold = int.Parse(CostGold_str);}

		// CostProps and CostPropsCount stay as two raw strings; nothing here splits them or
		// matches their entries.
		string CostProps_str = rValueSet["CostProps"];
		this.CostProps = CostProps_str;

		string CostPropsCount_str = rValueSet["CostPropsCount"];
		this.CostPropsCount = CostPropsCount_str;

		string Remark_str = rValueSet["Remark"];
		this.Remark = Remark_str;

		string Version_str = rValueSet["Version"];
		this.Version = Version_str;
	}
}
