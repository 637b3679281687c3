/*
 * Serializable daily mission record, ordered by ID, that turns its LocalizeKey into display text
 * through GameString and tests a reported State against its ChainThreshold.
 */
using UnityEngine;
using System;

/// <summary>
/// デイリーミッションのデータ.
/// </summary>
/// 

[System.Serializable]
public class Mission:IComparable<Mission>
{	
	public class State
	{
		public int	BlockType;
		public int	Chain;
	}
	
	public enum MissionType
	{
		EraseColor,
		EraseChain,
	};
	
	public int ID;
	public string Name;
	public MissionType MissionTypeID;
	public string LocalizeKey;
	public int BlockType;
	public int ChainThreshold;
	
	public Mission()
	{
		ID = 0;
		Name = string.Empty;
	}
	
	public int CompareTo(Mission other)
	{
		return ID.CompareTo(other.ID);
	}

	public string GetMissionString()
	{
		return GameString.GetString(LocalizeKey);
	}
	
	public bool IsMissionCompleted(State state)
	{
		bool ret = false;
		
		switch (MissionTypeID)
		{
		case MissionType.EraseChain:
			ret = CheckEraseChain(state);
			break;
		}
		
		return ret;
	}
	
	private bool CheckEraseChain(State state)
	{
		// The threshold is inclusive: with ChainThreshold 5, a Chain of 5 completes the mission
		// and a Chain of 4 does not.
		if(state.Chain >= ChainThreshold)
		{
			return true;
		}
		
		return false;
	}
};
