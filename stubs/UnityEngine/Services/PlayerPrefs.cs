// Stand-in for the Unity engine: PlayerPrefs, the small key/value store the game keeps between runs. It is
// kept in a JSON file: the path in the UNITY_PLAYERPREFS environment variable if set, else
// Application.persistentDataPath + "/playerprefs.json". Every change is written through to the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly object gate = new object();
        static Dictionary<string, JsonElement> values;
        static string filePath;

        public static string GetString(string key) => GetString(key, string.Empty);

        public static string GetString(string key, string defaultValue)
        {
            lock (gate)
            {
                if (Values().TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String)
                    return v.GetString();
                return defaultValue;
            }
        }

        public static void SetString(string key, string value)
        {
            Set(key, JsonSerializer.SerializeToElement(value ?? string.Empty));
        }

        public static int GetInt(string key) => GetInt(key, 0);

        public static int GetInt(string key, int defaultValue)
        {
            lock (gate)
            {
                if (Values().TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i))
                    return i;
                return defaultValue;
            }
        }

        public static void SetInt(string key, int value)
        {
            Set(key, JsonSerializer.SerializeToElement(value));
        }

        public static void DeleteKey(string key)
        {
            lock (gate)
            {
                if (Values().Remove(key)) Flush();
            }
        }

        static void Set(string key, JsonElement value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            lock (gate)
            {
                Values()[key] = value;
                Flush();
            }
        }

        static string FilePath()
        {
            string env = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
            return string.IsNullOrEmpty(env) ? Path.Combine(Application.persistentDataPath, "playerprefs.json") : env;
        }

        static Dictionary<string, JsonElement> Values()
        {
            string path = FilePath();
            // Unlike Unity, whose store has one fixed place per game, this one follows
            // UNITY_PLAYERPREFS on every call. If the variable changes between calls, the loaded
            // values are dropped and the new file is read, or the store starts empty when that
            // file is missing.
            if (values == null || path != filePath)
            {
                filePath = path;
                values = new Dictionary<string, JsonElement>();
                if (File.Exists(path))
                {
                    try
                    {
                        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                        {
                            if (doc.RootElement.ValueKind == JsonValueKind.Object)
                                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                                    values[p.Name] = p.Value.Clone();
                        }
                    }
                    catch (JsonException e)
                    {
                        Debug.LogWarning("PlayerPrefs: " + path + " is not valid JSON and is ignored (" + e.Message + ")");
                    }
                }
            }
            return values;
        }

        static void Flush()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            string tmp = filePath + ".tmp";
            File.WriteAllText(tmp, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
            File.Move(tmp, filePath, true);
        }
    }
}
