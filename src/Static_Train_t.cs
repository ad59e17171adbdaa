/*
 * Holds one training row for a Level and Star. It carries the experience added, a cock level cap,
 * a gold cost, prop ids and counts kept as raw strings, and bookkeeping text.
 */
using UnityEngine;
using System.Collections.Generic;

public class Static_Train_t
{
	public int Level;
	public int Star;
	public int AddExp;
	public int CockMaxLevel;
	public int CostGold;
	public string CostPropsIDs;
	public string CostPropsCount;
	public string Remark;
	public string Version;

	public Static_Train_t(ref Dictionary<string,string> rValueSet ) 
	{
		string Level_str = rValueSet["Level"];
		if (Level_str == ""){this.Level = 0;}
		else {this.Level = int.Parse(Level_str);}

		string Star_str = rValueSet["Star"];
		if (Star_str == ""){this.Star = 0;}
		else {this.Star = int.Parse(Star_str);}

		string AddExp_str = rValueSet["AddExp"];
		if (AddExp_str == ""){this.AddExp = 0;}
		else {this.AddExp = int.Parse(AddExp_str);}

		// CockMaxLevel is only parsed here; nothing in the constructor compares it with Level or
		// AddExp.
		string CockMaxLevel_str = rValueSet["CockMaxLevel"];
		if (CockMaxLevel_str == ""){this.CockMaxLevel = 0;}
		else {this.CockMaxLevel = int.Parse(CockMaxLevel_str);}

		string CostGold_str = rValueSet["CostGold"];
		if (CostGold_str == ""){this.CostGold = 0;}
		else {this.CostGold = int.Parse(CostGold_str);}

		// CostPropsIDs and CostPropsCount are independent strings, and their entries are not split
		// or paired here.
		string CostPropsIDs_str = rValueSet["CostPropsIDs"];
		this.CostPropsIDs = CostPropsIDs_str;

		string CostPropsCount_str = rValueSet["CostPropsCount"];
		this.CostPropsCount = CostPropsCount_str;

		string Remark_str = rValueSet["Remark"];
		this.Remark = Remark_str;

		string Version_str = rValueSet["Version"];
		this.Version = Version_str;
	}
}
