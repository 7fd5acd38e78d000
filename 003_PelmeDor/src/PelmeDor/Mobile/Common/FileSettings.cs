/*
 * Keeps key/value settings in a static dictionary backed by a text file of key=value lines. Every
 * accessor loads the file on first use, Set changes only memory, and nothing reaches disk until
 * Save writes the whole dictionary back.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;

namespace PelmeDor.Mobile.Common
{
    public class FileSettings
    {
        private static Dictionary<string, string> settingsDictionary = new Dictionary<string, string>();
        private static bool loaded = false;
        /// <summary>
        /// Public and read by Load and Save, so a different path must be set before the first
        /// access.
        /// </summary>
        public static string SettingsFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\settings.txt";

        public static string Get(string key)
        {
            if (!loaded)
            {
                Load();
            }

            // TryGetValue sets value to null for a missing key, so Get returns null, not an empty
            // string; GetValueOrDefault gives a fallback instead.
            string value = "";
            settingsDictionary.TryGetValue(key, out value);

            return value;
        }

        public static string GetValueOrDefault(string key, string defaultValue)
        {
            if (!loaded)
            {
                Load();
            }

            string value;
            if (!settingsDictionary.TryGetValue(key, out value))
            {
                value = defaultValue;
            }

            return value;
        }

        public static void Set(string key, string value)
        {
            if (!loaded)
            {
                Load();
            }
            settingsDictionary[key] = value;  
        }

		public void Remove(string key)
		{
			if (!loaded)
			{
				Load();
			}
            settingsDictionary.Remove(key);
		}

        /// <summary>
        /// Replaces the dictionary outright, so calling Load again drops values Set since the last
        /// Save; a missing file gives an empty set.
        /// </summary>
        public static void Load()
        {
            if (File.Exists(SettingsFilePath))
            {
                settingsDictionary = LoadFromFile(SettingsFilePath);
                loaded = true;
            }
            else
            {
                settingsDictionary = new Dictionary<string, string>();
                loaded = true;
            }
        }

        public static void Save()
        {
            if (!loaded)
            {
                Load();
            }

            SaveToFile(settingsDictionary, SettingsFilePath);
        }

        public static Dictionary<string, string> LoadFromFile(string path)
        {
            Dictionary<string, string> loadedSettings = new Dictionary<string, string>();

            using (StreamReader sr = new StreamReader(path))
            {
                while (!sr.EndOfStream)
                {
                    string setting = sr.ReadLine();
                    // The key ends at the first '=', so "a=b=c" gives key "a" and value "b=c";
                    // lines without '=' or starting with it are skipped. A key that itself
                    // contains '=' therefore does not read back as saved.
                    int equals = setting.IndexOf('=');
                    if (equals > 0 && equals < setting.Length)
                    {
                        string key = setting.Substring(0, equals);
                        string value = setting.Substring(equals + 1);
                        // A repeated key takes the value of its last line.
                        loadedSettings[key] = value;
                    }
                }
            }

            return loadedSettings;
        }

        public static void SaveToFile(Dictionary<string, string> dictionary, string path)
        {
            // Overwrites the file with one line per entry, in the dictionary's enumeration order.
            using (StreamWriter sw = new StreamWriter(path))
            {
                foreach (KeyValuePair<string, string> pair in dictionary)
                {
                    sw.WriteLine(pair.Key + "=" + pair.Value);
                }
            }
        }
    }
}
