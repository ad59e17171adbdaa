/*
 * Holds one row of a slot cost table: an index, three diamond amounts and a description, all
 * parsed from cells keyed by column name.
 */
using UnityEngine;
using System.Collections.Generic;

public class Static_CockSlot_t
{
	public int index;
	public int CockDimond;
	public int TrainDimond;
	public int MatingDimond;
	public string Description;

	/// <summary>
	/// Each column must be present, or the dictionary indexer throws KeyNotFoundException. Empty
	/// numeric cells become 0, and Description is kept as given, empty or not.
	/// </summary>
	public Static_CockSlot_t(ref Dictionary<string,string> rValueSet ) 
	{
		string index_str = rValueSet["index"];
		if (index_str == ""){this.index = 0;}
		else {this.index = int.Parse(index_str);}

		string CockDimond_str = rValueSet["CockDimond"];
		if (CockDimond_str == ""){this.CockDimond = 0;}
		else {this.CockDimond = int.Parse(CockDimond_str);}

		string TrainDimond_str = rValueSet["TrainDimond"];
		if (TrainDimond_str == ""){this.TrainDimond = 0;}
		else {this.TrainDimond = int.Parse(TrainDimond_str);}

		string MatingDimond_str = rValueSet["MatingDimond"];
		if (MatingDimond_str == ""){this.MatingDimond = 0;}
		else {this.MatingDimond = int.Parse(MatingDimond_str);}

		string Description_str = rValueSet["Description"];
		this.Description = Description_str;
	}
}
