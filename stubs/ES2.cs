// Stands in for Easy Save 2: each key is saved as a JSON file in a default folder under Application.persistentDataPath.
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES2
{
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    static string Folder => Path.Combine(Application.persistentDataPath, "ES2");

    public static bool Exists(string key)
    {
        return File.Exists(Path.Combine(Folder, key));
    }

    public static void Save<T>(T value, string key)
    {
        Directory.CreateDirectory(Folder);
        File.WriteAllText(Path.Combine(Folder, key), JsonSerializer.Serialize(value, options));
    }

    public static void Save<T>(T[] values, string key)
    {
        Save<T[]>(values, key);
    }

    public static T Load<T>(string key)
    {
        return JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(Folder, key)), options);
    }

    public static T[] LoadArray<T>(string key)
    {
        return Load<T[]>(key);
    }

    public static void DeleteDefaultFolder()
    {
        if (Directory.Exists(Folder))
        {
            Directory.Delete(Folder, true);
        }
    }
}
