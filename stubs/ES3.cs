// Stand-in for Easy Save 3: each save file is a JSON object of key to value, kept under
// Application.persistentDataPath.
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES3
{
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    static string FullPath(string filePath) => Path.Combine(Application.persistentDataPath, filePath);

    static JsonObject Read(string filePath)
    {
        var path = FullPath(filePath);
        return File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)) as JsonObject ?? new JsonObject() : new JsonObject();
    }

    public static void Save<T>(string key, T value, string filePath)
    {
        var file = Read(filePath);
        file[key] = JsonSerializer.SerializeToNode(value, options);
        var path = FullPath(filePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, file.ToJsonString(options));
    }

    public static T Load<T>(string key, string filePath)
    {
        var file = Read(filePath);
        if (!file.ContainsKey(key)) throw new System.Collections.Generic.KeyNotFoundException($"Key \"{key}\" was not found in file \"{filePath}\"");
        return file[key].Deserialize<T>(options);
    }

    public static bool KeyExists(string key, string filePath) => Read(filePath).ContainsKey(key);
}
