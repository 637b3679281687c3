using System.Collections.Generic;

/// <summary>
/// An entry that can be looked up by its ID.
/// </summary>
public interface EL_IDMapValue<TKey>
{
	TKey GetID();
}

/// <summary>
/// Looks up the entries of an array by ID; entries whose ID is the empty key are left out.
/// </summary>
public class EL_IDMap<TKey, TValue> : Dictionary<TKey, TValue> where TValue : EL_IDMapValue<TKey>
{
	public EL_IDMap(TValue[] values, TKey emptyKey)
	{
		foreach (TValue value in values) {
			if (!value.GetID().Equals(emptyKey)) {
				this[value.GetID()] = value;
			}
		}
	}
}
