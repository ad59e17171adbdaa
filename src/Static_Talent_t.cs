/*
 * Holds one talent row: a string ID and Name, integer TalentType, GainType and RequireLevel, and
 * Description and Remark text.
 */
using UnityEngine;
using System.Collections.Generic;

public class Static_Talent_t
{
	public string ID;
	public string Name;
	public int TalentType;
	public int GainType;
	public int RequireLevel;
	public string Description;
	public string Remark;

	public Static_Talent_t(ref Dictionary<string,string> rValueSet ) 
	{
		// ID stays a string, so a value like 012 keeps its leading zero and is compared as text,
		// unlike the int IDs of other tables.
		string ID_str = rValueSet["ID"];
		this.ID = ID_str;

		string Name_str = rValueSet["Name"];
		this.Name = Name_str;

		string TalentType_str = rValueSet["TalentType"];
		if (TalentType_str == ""){this.TalentType = 0;}
		else {this.TalentType = int.Parse(TalentType_str);}

		string GainType_str = rValueSet["GainType"];
		if (GainType_str == ""){this.GainType = 0;}
		else {this.GainType = int.Parse(GainType_str);}

		string RequireLevel_str = rValueSet["RequireLevel"];
		if (RequireLevel_str == ""){this.RequireLevel = 0;}
		else {this.RequireLevel = int.Parse(RequireLevel_str);}

		string Description_str = rValueSet["Description"];
		this.Description = Description_str;

		string Remark_str = rValueSet["Remark"];
		this.Remark = Remark_str;
	}
}
