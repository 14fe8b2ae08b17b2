// Stand-in for the Unity engine: saved settings, kept in the file that the PLAYERPREFS setting
// names (playerprefs.txt when unset), so that they outlast the program as on a phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, object> prefs;

        static Dictionary<string, object> Prefs
        {
            get
            {
                string file = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
                if (file != path)
                {
                    path = file;
                    prefs = new Dictionary<string, object>();
                    foreach (var line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
                    {
                        string[] p = line.Split('\t');
                        prefs[p[0]] = p[1] == "i" ? int.Parse(p[2]) : (object)p[2];
                    }
                }
                return prefs;
            }
        }

        static void Set(string key, object value)
        {
            Prefs[key] = value;
            // Every set rewrites the whole file here, whereas Unity keeps changes in memory until
            // Save or a normal quit.
            Save();
        }

        public static void Save()
        {
            var all = Prefs;
            File.WriteAllLines(path, all.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "s") + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }
    }
}
