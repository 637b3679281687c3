/*
 * Serializable firework record whose CompareTo orders instances by ID alone.
 */
using UnityEngine;
using System;
	 [System.Serializable]
	public class Fire:IComparable<Fire>
	{
		public int ID;
		public string Name;
		public string LocalizeKey;
		public string ResourcePath;
		public int IgnitionScore;
		public int AudiencePoint;
		public int UnlockPoint;
		public int HandLength;
		public int[] Hand;

		/// <summary>
		/// Hand and HandLength are not set here, so Hand stays null until serialization or a caller
		/// assigns it.
		/// </summary>
		public Fire()
		{
			ID=0;
			Name = string.Empty;
			LocalizeKey = string.Empty;
			ResourcePath = string.Empty;
			IgnitionScore=0;
			AudiencePoint=0;
			UnlockPoint=0;
		}
		
		public int CompareTo(Fire other)
		{
			return ID.CompareTo(other.ID);
		}
	};
