/*
 * Configs are parsed from TextAssets under Resources. Saves add ".bjs" to the given name and sit
 * in the persistent data folder, so ReadJsonFromFile and WriteJsonToFile pair up by name. File
 * errors from System.IO are not caught here.
 */
using System;
using System.IO;
using UnityEngine;
using MiniJson;

// File and JSON helpers: configs from Resources, saved data as "<name>.bjs" under persistentDataPath.
public static class HTUtility
{
    private const string SAVE_EXT = ".bjs";

    public static JsonValue LoadJsonConfig(string path)
    {
        TextAsset asset = Resources.Load(path) as TextAsset;
        // A missing asset passes null to the parser instead of failing at this point.
        return JsonUtility.ToObject(asset == null ? null : asset.text);
    }

    public static string GetWritablePath(string path)
    {
        return Path.Combine(Application.persistentDataPath, path);
    }

    public static JsonValue ReadJsonFromFile(string path)
    {
        string file = GetWritablePath(path + SAVE_EXT);
        // A missing save file gives null rather than an exception.
        return File.Exists(file) ? JsonUtility.ToObject(ReadFile(file)) : null;
    }

    public static void WriteJsonToFile(JsonValue json, string path)
    {
        WriteFile(GetWritablePath(path + SAVE_EXT), JsonUtility.ToString(json));
    }

    public static string ReadFile(string path)
    {
        return File.ReadAllText(path);
    }

    public static void WriteFile(string path, string content)
    {
        File.WriteAllText(path, content);
    }

    public static void RemoveFile(string path)
    {
        File.Delete(path);
    }

    public static string SubString(string str, int len, string tail)
    {
        // Cuts to len characters and appends tail only when the string is longer than len. For
        // example ("abcdef", 3, "...") gives "abc..."; null and shorter strings come back
        // unchanged.
        return (str == null || str.Length <= len) ? str : str.Substring(0, len) + tail;
    }

    public static long DateTimeToUnixTime(DateTime time)
    {
        // Local times are converted to UTC first, and the cast drops fractional seconds, so 90.7
        // seconds past the epoch gives 90.
        return (long)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }
}
