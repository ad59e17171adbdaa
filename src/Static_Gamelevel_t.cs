/*
 * Holds one stage row identified by GroupID and LevelID, with its physical cost, Cocks, Grow and
 * CocksLevel values, six talent and level pairs, and rewards. The constructor pulls each column by
 * name from one dictionary of cell strings. Integer columns go through int.Parse with an empty
 * cell meaning 0, DropProbability goes through float.Parse with the invariant culture, and text
 * columns are copied unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class Static_Gamelevel_t
{
	public int GroupID;
	public int LevelID;
	public string Name;
	public int OpenModule;
	public int CostPhysical;
	public int Cocks;
	public int Grow;
	public int CocksLevel;
	public string Talent1;
	public int Talent1Level;
	public string Talent2;
	public int Talent2Level;
	public string Talent3;
	public int Talent3Level;
	public string Talent4;
	public int Talent4Level;
	public string Talent5;
	public int Talent5Level;
	public string Talent6;
	public int Talent6Level;
	public int RewardGold;
	public string RewardProps;
	public string RewardPropsCount;
	public float DropProbability;
	public string Remark;
	public string Version;

	public Static_Gamelevel_t(ref Dictionary<string,string> rValueSet ) 
	{
		// GroupID and LevelID are two separate ints; nothing here combines them into one key or
		// checks that they are unique.
		string GroupID_str = rValueSet["GroupID"];
		if (GroupID_str == ""){this.GroupID = 0;}
		else {this.GroupID = int.Parse(GroupID_str);}

		string LevelID_str = rValueSet["LevelID"];
		if (LevelID_str == ""){this.LevelID = 0;}
		else {this.LevelID = int.Parse(LevelID_str);}

		string Name_str = rValueSet["Name"];
		this.Name = Name_str;

		string OpenModule_str = rValueSet["OpenModule"];
		if (OpenModule_str == ""){this.OpenModule = 0;}
		else {this.OpenModule = int.Parse(OpenModule_str);}

		// A cell such as 12 gives 12, and int.Parse accepts spaces around the digits. A value past
		// the int range throws OverflowException.
		string CostPhysical_str = rValueSet["CostPhysical"];
		if (CostPhysical_str == ""){this.CostPhysical = 0;}
		else {this.CostPhysical = int.Parse(CostPhysical_str);}

		string Cocks_str = rValueSet["Cocks"];
		if (Cocks_str == ""){this.Cocks = 0;}
		else {this.Cocks = int.Parse(Cocks_str);}

		string Grow_str = rValueSet["Grow"];
		if (Grow_str == ""){this.Grow = 0;}
		else {this.Grow = int.Parse(Grow_str);}

		string CocksLevel_str = rValueSet["CocksLevel"];
		if (CocksLevel_str == ""){this.CocksLevel = 0;}
		else {this.CocksLevel = int.Parse(CocksLevel_str);}

		// Each talent slot is a string with its own level int. An empty Talent3 cell stays an
		// empty string while an empty Talent3Level becomes 0, so an unused slot reads as empty
		// text with level 0.
		string Talent1_str = rValueSet["Talent1"];
		this.Talent1 = Talent1_str;

		string Talent1Level_str = rValueSet["Talent1Level"];
		if (Talent1Level_str == ""){this.Talent1Level = 0;}
		else {this.Talent1Level = int.Parse(Talent1Level_str);}

		string Talent2_str = rValueSet["Talent2"];
		this.Talent2 = Talent2_str;

		string Talent2Level_str = rValueSet["Talent2Level"];
		if (Talent2Level_str == ""){this.Talent2Level = 0;}
		else {this.Talent2Level = int.Parse(Talent2Level_str);}

		string Talent3_str = rValueSet["Talent3"];
		this.Talent3 = Talent3_str;

		string Talent3Level_str = rValueSet["Talent3Level"];
		if (Talent3Level_str == ""){this.Talent3Level = 0;}
		else {this.Talent3Level = int.Parse(Talent3Level_str);}

		string Talent4_str = rValueSet["Talent4"];
		this.Talent4 = Talent4_str;

		string Talent4Level_str = rValueSet["Talent4Level"];
		if (Talent4Level_str == ""){this.Talent4Level = 0;}
		else {this.Talent4Level = int.Parse(Talent4Level_str);}

		string Talent5_str = rValueSet["Talent5"];
		this.Talent5 = Talent5_str;

		string Talent5Level_str = rValueSet["Talent5Level"];
		if (Talent5Level_str == ""){this.Talent5Level = 0;}
		else {this.Talent5Level = int.Parse(Talent5Level_str);}

		string Talent6_str = rValueSet["Talent6"];
		this.Talent6 = Talent6_str;

		string Talent6Level_str = rValueSet["Talent6Level"];
		if (Talent6Level_str == ""){this.Talent6Level = 0;}
		else {this.Talent6Level = int.Parse(Talent6Level_str);}

		string RewardGold_str = rValueSet["RewardGold"];
		if (RewardGold_str == ""){this.RewardGold = 0;}
		else {this.RewardGold = int.Parse(RewardGold_str);}

		// RewardProps and RewardPropsCount are kept as two raw strings, and their entries are not
		// paired here.
		string RewardProps_str = rValueSet["RewardProps"];
		this.RewardProps = RewardProps_str;

		string RewardPropsCount_str = rValueSet["RewardPropsCount"];
		this.RewardPropsCount = RewardPropsCount_str;

		// Parsed with the invariant culture, so 0.35 reads as 0.35f whatever the device's locale.
		// A cell holding only spaces is not empty and makes float.Parse throw.
		string DropProbability_str = rValueSet["DropProbability"];
		if (DropProbability_str == ""){this.DropProbability = 0f;}
		else {this.DropProbability = float.Parse(DropProbability_str, System.Globalization.CultureInfo.InvariantCulture);}

		string Remark_str = rValueSet["Remark"];
		this.Remark = Remark_str;

		string Version_str = rValueSet["Version"];
		this.Version = Version_str;
	}
}
