/*
 * Holds one egg definition row. ID, Model and Weight parse to ints, while the Cock,
 * UnlockCatchLevel and Probabilitys cells and the bookkeeping text stay as strings.
 */
using UnityEngine;
using System.Collections.Generic;

public class Static_Egg_t
{
	public int ID;
	public int Model;
	public string Cock;
	public int Weight;
	public string UnlockCatchLevel;
	public string Probabilitys;
	public string Remark;
	public string Version;

	public Static_Egg_t(ref Dictionary<string,string> rValueSet ) 
	{
		string ID_str = rValueSet["ID"];
		if (ID_str == ""){this.ID = 0;}
		else {this.ID = int.Parse(ID_str);}

		string Model_str = rValueSet["Model"];
		if (Model_str == ""){this.Model = 0;}
		else {this.Model = int.Parse(Model_str);}

		string Cock_str = rValueSet["Cock"];
		this.Cock = Cock_str;

		// Weight must be a whole number; a fractional cell such as 2.5 makes int.Parse throw
		// FormatException.
		string Weight_str = rValueSet["Weight"];
		if (Weight_str == ""){this.Weight = 0;}
		else {this.Weight = int.Parse(Weight_str);}

		string UnlockCatchLevel_str = rValueSet["UnlockCatchLevel"];
		this.UnlockCatchLevel = UnlockCatchLevel_str;

		// Probabilitys stays as one string, and nothing here splits or validates it.
		string Probabilitys_str = rValueSet["Probabilitys"];
		this.Probabilitys = Probabilitys_str;

		string Remark_str = rValueSet["Remark"];
		this.Remark = Remark_str;

		string Version_str = rValueSet["Version"];
		this.Version = Version_str;
	}
}
