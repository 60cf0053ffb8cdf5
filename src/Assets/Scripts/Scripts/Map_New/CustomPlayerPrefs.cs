using System;
using UnityEngine;

public static class CustomPlayerPrefs
{
	public static int GetInt(string key, int defaultValue = 0)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value, bool serverBackup = false)
	{
		PlayerPrefs.SetInt(key, value);
		if (serverBackup)
		{
			Save();
		}
	}

	public static string GetString(string key, string defaultValue = "")
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value, bool serverBackup = false)
	{
		PlayerPrefs.SetString(key, value);
		if (serverBackup)
		{
			Save();
		}
	}

	public static bool GetBool(string key, bool defaultValue = false)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	public static void SetBool(string key, bool value, bool immediately = false)
	{
		SetInt(key, value ? 1 : 0, immediately);
	}

	public static T GetEnumValue<T>(string key, T defaultValue) where T : struct, IConvertible
	{
		return (T)Enum.ToObject(typeof(T), GetInt(key, Convert.ToInt32(defaultValue)));
	}

	public static void SetEnumValue<T>(string key, T value, bool immediately = false) where T : struct, IConvertible
	{
		SetInt(key, Convert.ToInt32(value), immediately);
	}

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}
}
