// Stand-in for the Unity engine: UnityEngine.PlayerPrefs, as this project calls it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    // Kept in memory and written to PlayerPrefs.json under Application.persistentDataPath on every Set and
    // on Save; read from that folder on first use, and again whenever persistentDataPath changes.
    public class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";

        private static readonly object s_Lock = new object();

        private static Dictionary<string, object> s_Values;

        private static string s_Folder;

        public static int GetInt(string key, int defaultValue)
        {
            lock (s_Lock)
            {
                object value;
                return Values().TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
            }
        }

        public static void SetInt(string key, int value)
        {
            lock (s_Lock)
            {
                Values()[key] = value;
                // Writes the file on every SetInt and SetString, unlike Unity, which writes
                // PlayerPrefs to disk only on Save or when the application quits.
                Write();
            }
        }

        public static string GetString(string key, string defaultValue)
        {
            lock (s_Lock)
            {
                object value;
                return Values().TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
            }
        }

        public static void SetString(string key, string value)
        {
            lock (s_Lock)
            {
                Values()[key] = value ?? "";
                Write();
            }
        }

        public static bool HasKey(string key)
        {
            lock (s_Lock)
            {
                return Values().ContainsKey(key);
            }
        }

        public static void Save()
        {
            lock (s_Lock)
            {
                Values();
                Write();
            }
        }

        internal static void ResetCache()
        {
            lock (s_Lock)
            {
                s_Values = null;
                s_Folder = null;
            }
        }

        private static Dictionary<string, object> Values()
        {
            string folder = Application.persistentDataPath;
            if (s_Values == null || s_Folder != folder)
            {
                s_Values = Read(Path.Combine(folder, FileName));
                s_Folder = folder;
            }
            return s_Values;
        }

        private static Dictionary<string, object> Read(string path)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            if (!File.Exists(path))
            {
                return values;
            }
            try
            {
                using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    foreach (JsonProperty property in document.RootElement.EnumerateObject())
                    {
                        if (property.Value.ValueKind == JsonValueKind.Number)
                        {
                            values[property.Name] = property.Value.GetInt32();
                        }
                        else if (property.Value.ValueKind == JsonValueKind.String)
                        {
                            values[property.Name] = property.Value.GetString();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Print("PlayerPrefs: cannot read " + path + ": " + e.Message);
            }
            return values;
        }

        private static void Write()
        {
            string path = Path.Combine(s_Folder, FileName);
            try
            {
                Directory.CreateDirectory(s_Folder);
                string temporary = path + ".tmp";
                File.WriteAllText(temporary, JsonSerializer.Serialize(s_Values, new JsonSerializerOptions { WriteIndented = true }));
                File.Move(temporary, path, true);
            }
            catch (Exception e)
            {
                Debug.Print("PlayerPrefs: cannot write " + path + ": " + e.Message);
            }
        }
    }
}
