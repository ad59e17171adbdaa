/*
 * Holds one egg event row. Only ID is parsed, to an int, while Multiple, DiamondCount, OtherReward
 * and RewardLevel stay as raw strings.
 */
using UnityEngine;
using System.Collections.Generic;

public class Static_EggEvent_t
{
	public int ID;
	public string Name;
	public string Multiple;
	public string DiamondCount;
	public string OtherReward;
	public string RewardLevel;

	public Static_EggEvent_t(ref Dictionary<string,string> rValueSet ) 
	{
		string ID_str = rValueSet["ID"];
		if (ID_str == ""){this.ID = 0;}
		else {this.ID = int.Parse(ID_str);}

		string Name_str = rValueSet["Name"];
		this.Name = Name_str;

		string Multiple_str = rValueSet["Multiple"];
		this.Multiple = Multiple_str;

		// DiamondCount is text, not a number, so an empty cell stays an empty string and a
		// malformed value raises no error here.
		string DiamondCount_str = rValueSet["DiamondCount"];
		this.DiamondCount = DiamondCount_str;

		string OtherReward_str = rValueSet["OtherReward"];
		this.OtherReward = OtherReward_str;

		string RewardLevel_str = rValueSet["RewardLevel"];
		this.RewardLevel = RewardLevel_str;
	}
}
