/*
 * Holds one prop row. ID, Type, Quality, Parameter and Price parse to ints, and Name, Icon,
 * Descriotion, Remark and Version are copied as strings.
 */
using UnityEngine;
using System.Collections.Generic;

public class Static_Props_t
{
	public int ID;
	public string Name;
	public int Type;
	public int Quality;
	public int Parameter;
	public int Price;
	public string Icon;
	public string Descriotion;
	public string Remark;
	public string Version;

	public Static_Props_t(ref Dictionary<string,string> rValueSet ) 
	{
		string ID_str = rValueSet["ID"];
		if (ID_str == ""){this.ID = 0;}
		else {this.ID = int.Parse(ID_str);}

		string Name_str = rValueSet["Name"];
		this.Name = Name_str;

		string Type_str = rValueSet["Type"];
		if (Type_str == ""){this.Type = 0;}
		else {this.Type = int.Parse(Type_str);}

		string Quality_str = rValueSet["Quality"];
		if (Quality_str == ""){this.Quality = 0;}
		else {this.Quality = int.Parse(Quality_str);}

		// Parameter is a single int with no meaning attached here; a cell of 50 gives 50 and an
		// empty cell gives 0.
		string Parameter_str = rValueSet["Parameter"];
		if (Parameter_str == ""){this.Parameter = 0;}
		else {this.Parameter = int.Parse(Parameter_str);}

		string Price_str = rValueSet["Price"];
		if (Price_str == ""){this.Price = 0;}
		else {this.Price = int.Parse(Price_str);}

		string Icon_str = rValueSet["Icon"];
		this.Icon = Icon_str;

		// The lookup key must match the column header spelled Descriotion exactly. A header
		// spelled any other way makes the indexer throw KeyNotFoundException.
		string Descriotion_str = rValueSet["Descriotion"];
		this.Descriotion = Descriotion_str;

		string Remark_str = rValueSet["Remark"];
		this.Remark = Remark_str;

		string Version_str = rValueSet["Version"];
		this.Version = Version_str;
	}
}
