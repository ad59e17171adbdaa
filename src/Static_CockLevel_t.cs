/*
 * Holds one row of a level and experience table, built from a dictionary of cell strings keyed by
 * column name, where an empty cell becomes 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class Static_CockLevel_t
{
	public int Level;
	public int Exp;

	public Static_CockLevel_t(ref Dictionary<string,string> rValueSet ) 
	{
		string Level_str = rValueSet["Level"];
		if (Level_str == ""){this.Level = 0;}
		else {this.Level = int.Parse(Level_str);}

		string Exp_str = rValueSet["Exp"];
		if (Exp_str == ""){this.Exp = 0;}
		else {this.Exp = int.Parse(Exp_str);}
	}
}
