// Stand-in for the Unity engine's runtime services: the log is the console, PlayerPrefs are kept in
// a file beside the program, Resources are read from the Resources folder beside it, and no browser
// opens here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class PlayerPrefs
    {
        static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static readonly Dictionary<string, string> values = File.Exists(path)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var value) ? int.Parse(value) : defaultValue;

        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            values[key] = value;
            // The whole file is written on every set; Unity keeps changes in memory until Save or
            // quit.
            Save();
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        public static void Save() => File.WriteAllText(path, JsonSerializer.Serialize(values));
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Application
    {
        public static void OpenURL(string url) => Debug.Log("[Application] OpenURL " + url);
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            // A path with no matching file throws here, where Unity returns null; any T other than
            // TextAsset gives null.
            var file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*")[0];
            return new TextAsset { name = path, text = File.ReadAllText(file) } as T;
        }
    }
}
