/*
 * Holds one daily task reward row for an account level. Gold, Diamond and PhysicalePower parse to
 * ints, while the point, prop id and prop count cells stay as text.
 */
using UnityEngine;
using System.Collections.Generic;

public class Static_DailyTaskReward_t
{
	public int AccountLevel;
	public string PointNumber;
	public int Gold;
	public int Diamond;
	public string PropsIds;
	public string PropsNumber;
	public int PhysicalePower;

	public Static_DailyTaskReward_t(ref Dictionary<string,string> rValueSet ) 
	{
		string AccountLevel_str = rValueSet["AccountLevel"];
		if (AccountLevel_str == ""){this.AccountLevel = 0;}
		else {this.AccountLevel = int.Parse(AccountLevel_str);}

		string PointNumber_str = rValueSet["PointNumber"];
		this.PointNumber = PointNumber_str;

		string Gold_str = rValueSet["Gold"];
		if (Gold_str == ""){this.Gold = 0;}
		else {this.Gold = int.Parse(Gold_str);}

		string Diamond_str = rValueSet["Diamond"];
		if (Diamond_str == ""){this.Diamond = 0;}
		else {this.Diamond = int.Parse(Diamond_str);}

		// PropsIds and PropsNumber are separate raw strings. Nothing here splits them or checks
		// that they hold the same number of entries.
		string PropsIds_str = rValueSet["PropsIds"];
		this.PropsIds = PropsIds_str;

		string PropsNumber_str = rValueSet["PropsNumber"];
		this.PropsNumber = PropsNumber_str;

		string PhysicalePower_str = rValueSet["PhysicalePower"];
		if (PhysicalePower_str == ""){this.PhysicalePower = 0;}
		else {this.PhysicalePower = int.Parse(PhysicalePower_str);}
	}
}
