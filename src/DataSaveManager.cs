/*
 * Keeps one cached copy each of the player and daily-reward data. The first read of a property
 * loads it from a JSON file named after the type, or makes a new object if no file exists. Changes
 * stay in memory until a Save call writes the cached copy back. Setting a property to null makes
 * the next read load from disk again.
 */
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Saved data, kept as JSON under Application.persistentDataPath and read from there on first use.
/// </summary>
public static class DataSaveManager
{
    private static PlayerSaveData m_playerSaveData;
    private static DailyRewardData m_dailyRewardData;

    public static PlayerSaveData playerSaveData
    {
        get { return m_playerSaveData ??= Load<PlayerSaveData>(); }
        set { m_playerSaveData = value; }
    }

    public static DailyRewardData dailyRewardData
    {
        get { return m_dailyRewardData ??= Load<DailyRewardData>(); }
        set { m_dailyRewardData = value; }
    }

    public static void SavePlayerData()
    {
        Save(playerSaveData);
    }

    public static void SaveDailyRewardData()
    {
        Save(dailyRewardData);
    }

    static string PathOf<T>()
    {
        // PlayerSaveData maps to PlayerSaveData.json in the persistent data folder.
        return Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json");
    }

    static T Load<T>() where T : new()
    {
        return File.Exists(PathOf<T>()) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(PathOf<T>())) : new T();
    }

    static void Save<T>(T data)
    {
        // The folder is created first because File.WriteAllText does not create missing
        // directories.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(PathOf<T>(), JsonConvert.SerializeObject(data));
    }
}

public class PlayerSaveData
{
    public int m_coin;
    public int idChosen_skinhole;
}

public class DailyRewardData
{
    public int m_EventClaim;
}
