/*
 * Holds one guide step row, with each field read by column name. GuideID is a string; ID, Index
 * and the requirement and skip fields are ints; IsBegin is a boolean; Remark and Tip are text.
 */
using UnityEngine;
using System.Collections.Generic;

public class Static_Guide_t
{
	public string GuideID;
	public int ID;
	public int Index;
	public bool IsBegin;
	public string Remark;
	public string Tip;
	public int RequireLevel;
	public int RequireStage;
	public int RequireGuideGroupID;
	public int SkipGuideGroupID;

	public Static_Guide_t(ref Dictionary<string,string> rValueSet ) 
	{
		string GuideID_str = rValueSet["GuideID"];
		this.GuideID = GuideID_str;

		string ID_str = rValueSet["ID"];
		if (ID_str == ""){this.ID = 0;}
		else {this.ID = int.Parse(ID_str);}

		string Index_str = rValueSet["Index"];
		if (Index_str == ""){this.Index = 0;}
		else {this.Index = int.Parse(Index_str);}

		// IsBegin is true only for the text TRUE in any letter case, such as true or True. An
		// empty cell, 1, yes or a padded value like " true" all give false.
		if (rValueSet["IsBegin"].ToUpper() == "TRUE") {this.IsBegin = true;}
		else {this.IsBegin = false;}

		string Remark_str = rValueSet["Remark"];
		this.Remark = Remark_str;

		string Tip_str = rValueSet["Tip"];
		this.Tip = Tip_str;

		string RequireLevel_str = rValueSet["RequireLevel"];
		if (RequireLevel_str == ""){this.RequireLevel = 0;}
		else {this.RequireLevel = int.Parse(RequireLevel_str);}

		string RequireStage_str = rValueSet["RequireStage"];
		if (RequireStage_str == ""){this.RequireStage = 0;}
		else {this.RequireStage = int.Parse(RequireStage_str);}

		// An empty cell becomes 0 here, as in every int column of this row.
		string RequireGuideGroupID_str = rValueSet["RequireGuideGroupID"];
		if (RequireGuideGroupID_str == ""){this.RequireGuideGroupID = 0;}
		else {this.RequireGuideGroupID = int.Parse(RequireGuideGroupID_str);}

		string SkipGuideGroupID_str = rValueSet["SkipGuideGroupID"];
		if (SkipGuideGroupID_str == ""){this.SkipGuideGroupID = 0;}
		else {this.SkipGuideGroupID = int.Parse(SkipGuideGroupID_str);}
	}
}
