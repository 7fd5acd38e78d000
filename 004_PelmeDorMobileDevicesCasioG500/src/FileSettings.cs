/*
 * Keeps key=value settings in a static dictionary backed by settings.txt in the executing
 * assembly's folder, shared by the whole process. The first Get, GetValueOrDefault, Set, Remove or
 * Save loads the file, or starts empty when there is none. Set and Remove change only memory until
 * Save rewrites the whole file. Calling Load directly replaces the dictionary and drops unsaved
 * changes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;


namespace PelmeDor.Mobile.Devices.Casio.G500
{
    public class FileSettings
    {
        static Dictionary<string, string> settingsDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Stays false until the first Load, which sets it whether or not the file exists, so a
        /// missing file is not checked again.
        /// </summary>
        static bool loaded = false;

        public static string SettingsFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\settings.txt";

        public static string Get(string key)
        {
            if (!loaded)
                Load();

            string value = "";
            // When the key is absent, TryGetValue sets value to null, so Get returns null rather
            // than the empty string it started with.
            settingsDictionary.TryGetValue(key, out value);

            return value;
        }
        public static string GetValueOrDefault(string key, string defaultValue)
        {
            if (!loaded)
                Load();

            string value;
            if (!settingsDictionary.TryGetValue(key, out value))
                value = defaultValue;

            return value;
        }

        public static void Set(string key, string value)
        {
            if (!loaded)
                Load();
            
            settingsDictionary[key] = value;
        }

        public void Remove(string key)
        {
            if (!loaded)
                Load();

            settingsDictionary.Remove(key);
        }

        /// <summary>
        /// Replaces the dictionary instead of merging, so values Set but not yet saved are lost.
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
                Load();

            SaveToFile(settingsDictionary, SettingsFilePath);
        }



        public static Dictionary<string, string> LoadFromFile(string path)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            using (StreamReader fileReader = new StreamReader(path))
            {
                while (!fileReader.EndOfStream)
                {
                    string line = fileReader.ReadLine();
                    int separatorIndex = line.IndexOf('=');

                    // Lines with no '=' or with '=' as their first character are skipped. The
                    // split is at the first '=', so "NetworkName=A=B" gives the value "A=B".
                    // Nothing is trimmed, so "Key = x" stores the key "Key " with a trailing
                    // space.
                    if (separatorIndex > 0 && separatorIndex < line.Length)
                    {
                        string key = line.Substring(0, separatorIndex);
                        string value = line.Substring(separatorIndex + 1);
                        // A repeated key takes the value of its last line.
                        dictionary[key] = value;
                    }
                }
            }
            return dictionary;
        }

        public static void SaveToFile(Dictionary<string, string> dictionary, string path)
        {
            // Overwrites the file and writes one line for each entry, in the dictionary's
            // enumeration order.
            using (StreamWriter fileWriter = new StreamWriter(path))
            {
                foreach (KeyValuePair<string, string> keyValuePair in dictionary)
                {
                    fileWriter.WriteLine(keyValuePair.Key + "=" + keyValuePair.Value);
                }
            }
        }
    }
}
