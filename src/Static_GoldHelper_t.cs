/*
 * Holds one row pairing a GameGroup with a Gold amount, both parsed as ints, with an empty cell
 * read as 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class Static_GoldHelper_t
{
	public int GameGroup;
	public int Gold;

	public Static_GoldHelper_t(ref Dictionary<string,string> rValueSet ) 
	{
		string GameGroup_str = rValueSet["GameGroup"];
		if (GameGroup_str == ""){this.GameGroup = 0;}
		else {this.GameGroup = int.Parse(GameGroup_str);}

		string Gold_str = rValueSet["Gold"];
		if (Gold_str == ""){this.Gold = 0;}
		else {this.Gold = int.Parse(Gold_str);}
	}
}
