using UnityEngine;

/// <summary>
/// The store for money, wrenches and cars, kept apart from the old PlayerPrefs keys by a prefix.
/// </summary>
public static class DataLibraryPreferences
{
	const string keyPrefix = "DataLibrary_";
	
	public static int GetInt(string key, int defaultValue = 0)
	{
		return PlayerPrefs.GetInt(keyPrefix + key, defaultValue);
	}
	
	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(keyPrefix + key, value);
	}
}
