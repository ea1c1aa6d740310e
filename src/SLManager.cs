using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Save slots kept in a file of that name in persistentDataPath, one JSON line a slot; an empty
/// line is an empty slot.
/// </summary>
public static class SLManager<T> where T : SaveDataBase
{
    private static Dictionary<string, List<string>> files = new Dictionary<string, List<string>>();

    private static string GetPath(string fileName)
    {
        return Path.Combine(Application.persistentDataPath, fileName);
    }

    public static void LoadAll(string fileName)
    {
        string path = GetPath(fileName);
        files[fileName] = File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
    }

    public static bool Load(string fileName, int line, out T data)
    {
        if (!files.ContainsKey(fileName))
            LoadAll(fileName);

        List<string> lines = files[fileName];
        if (line < 0 || line >= lines.Count || string.IsNullOrEmpty(lines[line]))
        {
            data = null;
            return false;
        }

        data = JsonUtility.FromJson<T>(lines[line]);
        return true;
    }

    /// <summary>
    /// Stamps the save date; null empties the slot.
    /// </summary>
    public static void Save(T data, string fileName, int line)
    {
        if (!files.ContainsKey(fileName))
            LoadAll(fileName);

        List<string> lines = files[fileName];
        while (lines.Count <= line)
            lines.Add(string.Empty);

        if (data == null)
        {
            lines[line] = string.Empty;
        }
        else
        {
            data.saveDate = new SaveDataBase.Date(DateTime.Now);
            lines[line] = JsonUtility.ToJson(data);
        }

        File.WriteAllLines(GetPath(fileName), lines);
    }
}
