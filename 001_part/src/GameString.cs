/*
 * Holds localized strings, each an ID with one slot per language, and serves them by ID for the
 * current language index. Initialize copies the inspector array into static fields, builds the ID
 * lookup, takes the starting index from Property.LanguageIndex and disables the component.
 * SetIndex changes the language for later lookups.
 */
using UnityEngine;

public class GameString : EL_Singleton< GameString >
{
	[System.Serializable]
	public class LocalStrings : EL_IDMapValue< string >, System.IComparable<GameString.LocalStrings> {
		public string ID;
		public string[] Strings = new string[ 4 ];
		
		public LocalStrings()
		{
			ID = string.Empty;
			for( int i = 0; i < 4; i++ ) {
				Strings[ i ] = string.Empty;
			}
		}
		
		public string GetID() {
			return ID;
		}
		
		public int CompareTo (LocalStrings other)
        {
            return ID.CompareTo (other.ID);
        }
	}
	
	public float[] characterSpacings;
	public float[] lineSpacings;
	
	public LocalStrings[] Strings;
	
	static private LocalStrings[] sStrings = null;
	static private EL_IDMap< string, LocalStrings > sStringMap;
	static private int sIndex = 0;
	
	public static void SetIndex( int iIndex )
	{
		sIndex = iIndex;
	}
	
	public static int GetIndex()
	{
		return sIndex;
	}

    /// <summary>
    /// Returns null for an unknown ID, or when the index is past the entry's array, for example
    /// index 4 with the default four slots.
    /// </summary>
    public static string GetString( string iID )
    {
		if( !sStringMap.ContainsKey( iID ) ) {
			return null;
		}
		
		LocalStrings entry = sStringMap[ iID ];
		
		if ( sIndex >= entry.Strings.Length ) {
			return null;
		}
		
		return entry.Strings[ sIndex ];
	}
	
  	protected override void Initialize()
	{
		sStrings = Strings;
		sStringMap = new EL_IDMap< string, LocalStrings >( sStrings, string.Empty );
		sIndex = Property.LanguageIndex;

		enabled = false;
	}
}
