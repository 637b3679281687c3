/*
 * Serializable special-audience record, ordered by ID; the constructor starts FavoriteFireID at -1
 * and the other int fields at zero.
 */
using UnityEngine;
using System;
	 [System.Serializable]
	public class SpecialAudience:IComparable<SpecialAudience>
	{
		public int ID;
		public string Name;
		public string LocalizeKey;
		public string DescriptionKey;
		public bool IsRare;
		public int SatisfactionPoint;
		public int FavoriteFireID;
		public int Bonus;
		public int HardModeSatisfactionPoint;
		public int HardModeBonus;

		public SpecialAudience()
		{
			ID=0;
			Name = string.Empty;
			LocalizeKey = string.Empty;
			DescriptionKey = string.Empty;
			SatisfactionPoint=0;
			FavoriteFireID = -1;
			IsRare = false;
			Bonus = 0;
			HardModeSatisfactionPoint=0;
			HardModeBonus=0;
		}		
		
		/// <summary>
		/// Sorting with this comparison puts lower IDs first; a null other throws, because other.ID
		/// is read directly.
		/// </summary>
		public int CompareTo(SpecialAudience other)
		{
			return ID.CompareTo(other.ID);
		}
	};
