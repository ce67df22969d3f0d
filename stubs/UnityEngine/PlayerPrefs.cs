// A stand-in for the Unity engine, which can't be had here: preferences are kept in memory,
// written by Save() to a file under Application.persistentDataPath and read back at first use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";

        // Values are int, float or string, as Unity keeps them; a key has one type at a time.
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static bool loaded;

        public static void SetInt(string key, int value)
        {
            Load();
            values[key] = value;
        }

        public static int GetInt(string key)
        {
            Load();
            object value;
            return values.TryGetValue(key, out value) && value is int ? (int)value : 0;
        }

        public static void SetFloat(string key, float value)
        {
            Load();
            values[key] = value;
        }

        public static float GetFloat(string key)
        {
            Load();
            object value;
            return values.TryGetValue(key, out value) && value is float ? (float)value : 0f;
        }

        public static void SetString(string key, string value)
        {
            Load();
            values[key] = value;
        }

        public static string GetString(string key)
        {
            Load();
            object value;
            return values.TryGetValue(key, out value) && value is string ? (string)value : "";
        }

        public static bool HasKey(string key)
        {
            Load();
            return values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Load();
            values.Remove(key);
        }

        /// <summary>
        /// Forgets every key; the file is rewritten at the next Save.
        /// </summary>
        public static void DeleteAll()
        {
            values.Clear();
            loaded = true;
        }

        /// <summary>
        /// Writes PlayerPrefs.txt: one key a line, "i|f|s TAB key TAB value", with backslash,
        /// tab and line breaks escaped.
        /// </summary>
        public static void Save()
        {
            Load();
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string type;
                string value;
                if (pair.Value is int)
                {
                    type = "i";
                    value = ((int)pair.Value).ToString(CultureInfo.InvariantCulture);
                }
                else if (pair.Value is float)
                {
                    type = "f";
                    value = ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture);
                }
                else
                {
                    type = "s";
                    value = (string)pair.Value;
                }
                text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            File.WriteAllText(Path.Combine(Application.persistentDataPath, FileName), text.ToString(), new UTF8Encoding(false));
        }//End method Save

        /// <summary>
        /// Forgets what was read, so the next use reads the file again, e.g. from a new
        /// Application.persistentDataPath (stand-in only).
        /// </summary>
        internal static void Unload()
        {
            values.Clear();
            loaded = false;
        }

        private static void Load()
        {
            if (loaded) return;
            loaded = true;
            values.Clear();

            string file = Path.Combine(Application.persistentDataPath, FileName);
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllText(file, Encoding.UTF8).Split('\n'))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]);
                string value = Unescape(parts[2]);
                if (parts[0] == "i") values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                else if (parts[0] == "f") values[key] = float.Parse(value, CultureInfo.InvariantCulture);
                else values[key] = value;
            }
        }//End method Load

        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        private static string Unescape(string text)
        {
            if (text.IndexOf('\\') < 0) return text;
            StringBuilder result = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    i++;
                    c = text[i];
                    if (c == 't') c = '\t';
                    else if (c == 'r') c = '\r';
                    else if (c == 'n') c = '\n';
                }
                result.Append(c);
            }
            return result.ToString();
        }//End method Unescape
    }//End class PlayerPrefs
}
