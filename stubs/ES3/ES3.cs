// Stand-in for the Easy Save 3 library (ES3): the calls the game's scripts make. One JSON file,
// SaveFile.es3, under Application.persistentDataPath; each value keeps its type. Written from the
// callers; not the library's code.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES3
{
    static string FilePath => Path.Combine(Application.persistentDataPath, "SaveFile.es3");

    static JsonObject Read() =>
        File.Exists(FilePath) ? JsonNode.Parse(File.ReadAllText(FilePath)).AsObject() : new JsonObject();

    static void Write(JsonObject file)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, file.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
    }

    public static void Save<T>(string key, T value)
    {
        var file = Read();
        file[key] = new JsonObject { ["__type"] = typeof(T).FullName, ["value"] = JsonSerializer.SerializeToNode(value) };
        Write(file);
    }

    /// <summary>A missing key throws KeyNotFoundException.</summary>
    public static T Load<T>(string key)
    {
        if (!Read().TryGetPropertyValue(key, out var entry)) throw new KeyNotFoundException($"Key \"{key}\" was not found in file \"SaveFile.es3\"");
        return entry["value"].Deserialize<T>();
    }

    public static T Load<T>(string key, T defaultValue) =>
        Read().TryGetPropertyValue(key, out var entry) ? entry["value"].Deserialize<T>() : defaultValue;
    public static string LoadString(string key) => Load<string>(key);
    public static bool KeyExists(string key) => Read().ContainsKey(key);

    public static void DeleteKey(string key)
    {
        var file = Read();
        if (file.Remove(key)) Write(file);
    }

    public static void DeleteFile()
    {
        if (File.Exists(FilePath)) File.Delete(FilePath);
    }
}
