using UnityEngine;

/// <summary>
/// The save data's keys, kept in PlayerPrefs, so PlayerPrefs.DeleteAll wipes them too.
/// </summary>
public class PlayerPrefsEx
{
	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static string GetString(string key)
	{
		return PlayerPrefs.GetString(key);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}
}
