/*
 * Holds one daily task definition. ID, TaskType, FinishCondition and RewardPoint are parsed as
 * ints, and Des is kept as text.
 */
using UnityEngine;
using System.Collections.Generic;

public class Static_DailyTask_t
{
	public int ID;
	public int TaskType;
	public int FinishCondition;
	public string Des;
	public int RewardPoint;

	public Static_DailyTask_t(ref Dictionary<string,string> rValueSet ) 
	{
		string ID_str = rValueSet["ID"];
		if (ID_str == ""){this.ID = 0;}
		else {this.ID = int.Parse(ID_str);}

		string TaskType_str = rValueSet["TaskType"];
		if (TaskType_str == ""){this.TaskType = 0;}
		else {this.TaskType = int.Parse(TaskType_str);}

		// An empty FinishCondition cell becomes 0, the same value as a real zero, so the two
		// cannot be told apart afterwards.
		string FinishCondition_str = rValueSet["FinishCondition"];
		if (FinishCondition_str == ""){this.FinishCondition = 0;}
		else {this.FinishCondition = int.Parse(FinishCondition_str);}

		string Des_str = rValueSet["Des"];
		this.Des = Des_str;

		string RewardPoint_str = rValueSet["RewardPoint"];
		if (RewardPoint_str == ""){this.RewardPoint = 0;}
		else {this.RewardPoint = int.Parse(RewardPoint_str);}
	}
}
