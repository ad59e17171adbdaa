/*
 * Holds one row of the cock table: combat stats, crit and cooldown values, talent and skill
 * references, price, model and bookkeeping text. The constructor reads every field's column by
 * name from one dictionary of cell strings, in declaration order, so a missing column throws
 * KeyNotFoundException at that field and no object is produced.
 */
using UnityEngine;
using System.Collections.Generic;

public class Static_Cock_t
{
	public int ID;
	public string Name;
	public int Quality;
	public int Attack;
	public int Defense;
	public int Hp;
	public int Momentum;
	public float CritProbability;
	public float CritDamage;
	public int Speed;
	public float CoolTime;
	public int Attack1;
	public int Attack2;
	public string Skill;
	public string TalentID;
	public int TalentRequireLevel;
	public int Price;
	public string Model;
	public int GainType;
	public int Conceal;
	public string Remark;
	public string Version;

	/// <summary>
	/// Numeric cells that are exactly empty become 0; any other text goes to int.Parse or
	/// float.Parse, which throw on whitespace or non-numeric text; decimals take a point whatever
	/// the device's culture.
	/// </summary>
	public Static_Cock_t(ref Dictionary<string,string> rValueSet ) 
	{
		// ID and the other integer columns take digits with an optional sign. A value beyond the
		// int range, such as 3000000000, throws OverflowException instead of wrapping.
		string ID_str = rValueSet["ID"];
		if (ID_str == ""){this.ID = 0;}
		else {this.ID = int.Parse(ID_str);}

		string Name_str = rValueSet["Name"];
		this.Name = Name_str;

		string Quality_str = rValueSet["Quality"];
		if (Quality_str == ""){this.Quality = 0;}
		else {this.Quality = int.Parse(Quality_str);}

		string Attack_str = rValueSet["Attack"];
		if (Attack_str == ""){this.Attack = 0;}
		else {this.Attack = int.Parse(Attack_str);}

		string Defense_str = rValueSet["Defense"];
		if (Defense_str == ""){this.Defense = 0;}
		else {this.Defense = int.Parse(Defense_str);}

		string Hp_str = rValueSet["Hp"];
		if (Hp_str == ""){this.Hp = 0;}
		else {this.Hp = int.Parse(Hp_str);}

		string Momentum_str = rValueSet["Momentum"];
		if (Momentum_str == ""){this.Momentum = 0;}
		else {this.Momentum = int.Parse(Momentum_str);}

		// CritProbability, CritDamage and CoolTime are the only fractional columns in this table;
		// a cell of 1.5 becomes 1.5f on any device.
		string CritProbability_str = rValueSet["CritProbability"];
		if (CritProbability_str == ""){this.CritProbability = 0f;}
		else {this.CritProbability = float.Parse(CritProbability_str, System.Globalization.CultureInfo.InvariantCulture);}

		string CritDamage_str = rValueSet["CritDamage"];
		if (CritDamage_str == ""){this.CritDamage = 0f;}
		else {this.CritDamage = float.Parse(CritDamage_str, System.Globalization.CultureInfo.InvariantCulture);}

		string Speed_str = rValueSet["Speed"];
		if (Speed_str == ""){this.Speed = 0;}
		else {this.Speed = int.Parse(Speed_str);}

		string CoolTime_str = rValueSet["CoolTime"];
		if (CoolTime_str == ""){this.CoolTime = 0f;}
		else {this.CoolTime = float.Parse(CoolTime_str, System.Globalization.CultureInfo.InvariantCulture);}

		string Attack1_str = rValueSet["Attack1"];
		if (Attack1_str == ""){this.Attack1 = 0;}
		else {this.Attack1 = int.Parse(Attack1_str);}

		string Attack2_str = rValueSet["Attack2"];
		if (Attack2_str == ""){this.Attack2 = 0;}
		else {this.Attack2 = int.Parse(Attack2_str);}

		// Skill and TalentID stay as raw strings, the same type as the ID fields of Static_Skill_t
		// and Static_Talent_t. Nothing here splits or checks them.
		string Skill_str = rValueSet["Skill"];
		this.Skill = Skill_str;

		string TalentID_str = rValueSet["TalentID"];
		this.TalentID = TalentID_str;

		string TalentRequireLevel_str = rValueSet["TalentRequireLevel"];
		if (TalentRequireLevel_str == ""){this.TalentRequireLevel = 0;}
		else {this.TalentRequireLevel = int.Parse(TalentRequireLevel_str);}

		string Price_str = rValueSet["Price"];
		if (Price_str == ""){this.Price = 0;}
		else {this.Price = int.Parse(Price_str);}

		string Model_str = rValueSet["Model"];
		this.Model = Model_str;

		string GainType_str = rValueSet["GainType"];
		if (GainType_str == ""){this.GainType = 0;}
		else {this.GainType = int.Parse(GainType_str);}

		string Conceal_str = rValueSet["Conceal"];
		if (Conceal_str == ""){this.Conceal = 0;}
		else {this.Conceal = int.Parse(Conceal_str);}

		// Remark and Version are copied verbatim, so an empty cell stays an empty string rather
		// than becoming null.
		string Remark_str = rValueSet["Remark"];
		this.Remark = Remark_str;

		string Version_str = rValueSet["Version"];
		this.Version = Version_str;
	}
}
