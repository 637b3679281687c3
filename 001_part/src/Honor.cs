/*
 * Serializable title record, sorted by ID through CompareTo; the constructor starts all three
 * string fields as empty strings rather than null.
 */
using UnityEngine;
using System;

/// <summary>
/// 称号のデータ
/// </summary>

[System.Serializable]
public class Honor:IComparable<Honor>
{
	
	public int ID;
	public string Name;
	public string LocalizeKey;
	public string MessageKey;
	public int UnlockCondition;
	
	public Honor()
	{
		ID = 0;
		Name = string.Empty;
		LocalizeKey = string.Empty;
		MessageKey = string.Empty;
		UnlockCondition = 0;
	}
	
	public int CompareTo(Honor other)
	{
		return ID.CompareTo(other.ID);
	}
};
