/*
 * Serializable holders for named settings: each pref carries int, float and string fields, and
 * prefArray groups prefs under one name with a value-type tag.
 */
using UnityEngine;

[System.Serializable]
public class pref
{
	public string name;
	public int Int;
	public float Float;
	public string _String;
	
}

[System.Serializable]
public class prefArray
{
	public string name;
	public enum valueTypes
	{
		integer,
		floatingPoint,
		textString
	}
	public valueTypes valueType;
	

	public pref[] prefs;
}
