// Stand-in for the EncryptedPlayerPrefs plug-in: the values are kept in PlayerPrefs under the same
// keys, as they are (no cipher).
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	public static void SetString(string a_key, string a_value) { PlayerPrefs.SetString(a_key, a_value); }
	public static string GetString(string a_key, string a_default) { return PlayerPrefs.GetString(a_key, a_default); }
	public static void SetInt(string a_key, int a_value) { PlayerPrefs.SetInt(a_key, a_value); }
	public static int GetInt(string a_key, int a_default) { return PlayerPrefs.GetInt(a_key, a_default); }
}
