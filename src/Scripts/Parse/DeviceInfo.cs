using System;
using UnityEngine;

public static class DeviceInfo
{
    public enum DeviceClass
    {
        Low,
        Mid,
        High
    }

    private const string UUID_KEY = "DeviceUUID";

    // generated once per installation and kept in the prefs
    public static string UUID
    {
        get
        {
            string uuid = PlayerPrefs.GetString(UUID_KEY);
            if (string.IsNullOrEmpty(uuid))
            {
                uuid = Guid.NewGuid().ToString();
                PlayerPrefs.SetString(UUID_KEY, uuid);
                PlayerPrefs.Save();
            }
            return uuid;
        }
    }

    public static DeviceClass CurrentClass
    {
        get
        {
            int processors = Environment.ProcessorCount;
            return processors <= 2 ? DeviceClass.Low : processors <= 4 ? DeviceClass.Mid : DeviceClass.High;
        }
    }
}
