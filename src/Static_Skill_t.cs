/*
 * Holds one skill row entirely as text. ID, Name, Icon, Description and Remark are copied by
 * column name with no parsing, so only a missing column can make it throw.
 */
using UnityEngine;
using System.Collections.Generic;

public class Static_Skill_t
{
	public string ID;
	public string Name;
	public string Icon;
	public string Description;
	public string Remark;

	public Static_Skill_t(ref Dictionary<string,string> rValueSet ) 
	{
		string ID_str = rValueSet["ID"];
		this.ID = ID_str;

		string Name_str = rValueSet["Name"];
		this.Name = Name_str;

		string Icon_str = rValueSet["Icon"];
		this.Icon = Icon_str;

		string Description_str = rValueSet["Description"];
		this.Description = Description_str;

		string Remark_str = rValueSet["Remark"];
		this.Remark = Remark_str;
	}
}
