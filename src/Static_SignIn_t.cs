/*
 * Holds one sign-in day row: DayIndex, a gold amount, one prop id and count, and a cock id. All
 * are ints, and an empty cell reads as 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class Static_SignIn_t
{
	public int DayIndex;
	public int Gold;
	public int PropsID;
	public int PropsCount;
	public int CockID;

	public Static_SignIn_t(ref Dictionary<string,string> rValueSet ) 
	{
		string DayIndex_str = rValueSet["DayIndex"];
		if (DayIndex_str == ""){this.DayIndex = 0;}
		else {this.DayIndex = int.Parse(DayIndex_str);}

		string Gold_str = rValueSet["Gold"];
		if (Gold_str == ""){this.Gold = 0;}
		else {this.Gold = int.Parse(Gold_str);}

		// A day with no prop or cock leaves PropsID or CockID at 0, the same value an empty cell
		// produces.
		string PropsID_str = rValueSet["PropsID"];
		if (PropsID_str == ""){this.PropsID = 0;}
		else {this.PropsID = int.Parse(PropsID_str);}

		string PropsCount_str = rValueSet["PropsCount"];
		if (PropsCount_str == ""){this.PropsCount = 0;}
		else {this.PropsCount = int.Parse(PropsCount_str);}

		string CockID_str = rValueSet["CockID"];
		if (CockID_str == ""){this.CockID = 0;}
		else {this.CockID = int.Parse(CockID_str);}
	}
}
