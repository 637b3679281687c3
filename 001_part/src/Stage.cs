/*
 * Serializable stage record, ordered by ID, with four five-element arrays that the constructor
 * resets slot by slot, so each slot starts with audience -1, rate 0, least fire count 0 and no
 * next map.
 */
using UnityEngine;
using System;
	 [System.Serializable]
	public class Stage:IComparable<Stage>
	{
		public int ID;
		public string Name;
		public string LocalizeKey;
		public string ResourcePath;
		public string IconPrefabPath;
		public int MasterAppearRate;
		public int NextMapID;
		public int RareAudienceAppear;
		public int SatisfactionPoint;
		public int Turn;
		
		public int[] ApeearAudience = new int[5];
		public int[] AppearRate = new int[5];
		public int[] AppearLeastFireCount = new int[5];
		public bool[] NextMapAppear = new bool[5];

		public Stage()
		{
			ID=0;
			Name = string.Empty;
			LocalizeKey = string.Empty;
			ResourcePath = string.Empty;
			IconPrefabPath = string.Empty;
			// The bound 5 must match the array sizes above: growing an array leaves its extra
			// slots at their defaults, and shrinking one throws IndexOutOfRangeException.
			for(int i = 0 ; i < 5 ; ++i)
			{
				ApeearAudience [i] = -1;
				AppearRate [i] = 0;
				NextMapAppear [i] = false;
				AppearLeastFireCount[i] = 0;
			}
			NextMapID = -1;
			RareAudienceAppear=0;
		}
		
		public int CompareTo(Stage other)
		{
			return ID.CompareTo(other.ID);
		}

	};
