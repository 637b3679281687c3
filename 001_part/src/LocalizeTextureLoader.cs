/*
 * Swaps the main texture of listed materials to a per-language resource path. Initialize builds
 * the ID lookup and reads Property.LanguageIndex once, so a later GameString.SetIndex does not
 * change which path loads. LoadTexture loads the entry's path into its material. UnloadTexture
 * clears the material's texture and asks Resources to free unused assets.
 */
using UnityEngine;

public class LocalizeTextureLoader : EL_Singleton< LocalizeTextureLoader >
{
	[System.Serializable]
	public class LocalizeTextureKeyValuePair : EL_IDMapValue<string>, System.IComparable<LocalizeTextureKeyValuePair> {
		public string ID;
		public Material materialObject;
		public string[] paths = new string[4];
		public LocalizeTextureKeyValuePair()
		{
			ID = string.Empty;
			for(int i = 0;i < 4;i++)paths[i] = string.Empty;
			materialObject = null;
		}
		public string GetID() {
			return ID;
		}
		public int CompareTo (LocalizeTextureKeyValuePair other)
        {
            return ID.CompareTo (other.ID);
        }
	}

	public LocalizeTextureKeyValuePair[] LocalizeMaterialsList;
	static private LocalizeTextureKeyValuePair[] sList = null;
	static private EL_IDMap<string, LocalizeTextureKeyValuePair> sMap;
	static private int sIndex = 0;
	
  	protected override void Initialize()
	{
		sList = LocalizeMaterialsList;
		sMap = new EL_IDMap<string, LocalizeTextureKeyValuePair>(sList, string.Empty);

		sIndex = Property.LanguageIndex;

	}
	
	public static void LoadTexture(string key)
	{
		// An unknown key, an index past the paths array, or a missing material leaves the material
		// unchanged.
		if(!sMap.ContainsKey(key))return;
		LocalizeTextureKeyValuePair entry = sMap[key];
		if(sIndex >= entry.paths.Length) return;
		string path = entry.paths[sIndex];
		if(entry.materialObject){
			// If nothing loads from the path, the cast of null sets mainTexture to null.
			entry.materialObject.mainTexture = (Texture2D)Resources.Load(path,typeof(Texture2D));
		}
	}
	public static void UnloadTexture(string key)
	{
		if(!sMap.ContainsKey(key))return;
		LocalizeTextureKeyValuePair entry = sMap[key];
		if(entry.materialObject){
			entry.materialObject.mainTexture = null;
		}
		Resources.UnloadUnusedAssets();
	}
}
