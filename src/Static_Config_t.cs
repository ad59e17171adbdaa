/*
 * Holds one key and value row of a configuration table, keeping the Key, Value and Description
 * cells as unparsed strings taken by column name.
 */
using UnityEngine;
using System.Collections.Generic;

public class Static_Config_t
{
	public string Key;
	public string Value;
	public string Description;

	public Static_Config_t(ref Dictionary<string,string> rValueSet ) 
	{
		string Key_str = rValueSet["Key"];
		this.Key = Key_str;

		string Value_str = rValueSet["Value"];
		this.Value = Value_str;

		string Description_str = rValueSet["Description"];
		this.Description = Description_str;
	}
}
