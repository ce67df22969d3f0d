using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

namespace PixelEngine
{
    /// <summary>
    /// A thin layer over Unity PlayerPrefs. Values stay in memory until Save is called.
    /// </summary>
    public static class PixSaveState
    {
        /// <summary>
        /// PlayerPrefs can't list its keys, so the keys set through here are kept, each after a
        /// letter for its type, under one more key. Save keeps a copy of the stored values, which
        /// Load puts back, e.g. after DeleteAll.
        /// </summary>
        private const string KeyListName = "PixSaveState.Keys";
        private static Dictionary<string, object> stored;
        /// <summary>
        /// The entries of the key list, read from PlayerPrefs on first use.
        /// </summary>
        private static HashSet<string> knownEntries;

        public static void SetInt(string prefName, int value)
        {
            Remember(prefName, 'i');
            PlayerPrefs.SetInt(prefName, value);
        }

        public static int GetInt(string prefName)
        {
            return PlayerPrefs.GetInt(prefName);
        }

        public static bool GetBool(string prefName)
        {
            // Only a stored 1 reads as true; any other int, or a missing key, reads as false.
            return PlayerPrefs.GetInt(prefName) == 1;
        }

        public static void SetBool(string prefName, bool value)
        {
            Remember(prefName, 'i');
            PlayerPrefs.SetInt(prefName, value ? 1 : 0);
        }

        public static void SetFloat(string prefName, float value) 
        {
            Remember(prefName, 'f');
            PlayerPrefs.SetFloat(prefName, value);
        }

        public static float GetFloat(string prefName)
        {
            return PlayerPrefs.GetFloat(prefName);
        }

        public static void SetString(string prefName, string value)
        {
            Remember(prefName, 's');
            PlayerPrefs.SetString(prefName, value);
        }

        public static string GetString(string prefName)
        {
            return PlayerPrefs.GetString(prefName);
        }

        public static bool HasKey(string prefName)
        {
            return PlayerPrefs.HasKey(prefName);
        }

        public static void DeleteKey(string prefName)
        {
            PlayerPrefs.DeleteKey(prefName);
        }

        public static void DeleteAll()
        {
            PlayerPrefs.DeleteAll();
            // The key list went with the rest.
            knownEntries = null;
        }

        /// <summary>
        /// The first load finds the values Unity has already read; later loads put back what the
        /// last Save stored.
        /// </summary>
        public static void Load()
        {
            if (stored == null)
            {
                stored = ReadStored();
                return;
            }

            foreach (KeyValuePair<string, object> entry in stored)
            {
                string prefName = entry.Key.Substring(1);
                if (entry.Value is int) SetInt(prefName, (int)entry.Value);
                else if (entry.Value is float) SetFloat(prefName, (float)entry.Value);
                else SetString(prefName, (string)entry.Value);
            }
        }//End method Load

        private static Dictionary<string, object> ReadStored()
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            foreach (string entry in PlayerPrefs.GetString(KeyListName).Split('\n'))
            {
                string prefName = entry.Length > 1 ? entry.Substring(1) : null;
                if (prefName == null || !PlayerPrefs.HasKey(prefName)) continue;

                if (entry[0] == 'i') values[entry] = PlayerPrefs.GetInt(prefName);
                else if (entry[0] == 'f') values[entry] = PlayerPrefs.GetFloat(prefName);
                else values[entry] = PlayerPrefs.GetString(prefName);
            }

            return values;
        }//End method ReadStored

        private static void Remember(string prefName, char type)
        {
            if (knownEntries == null)
            {
                knownEntries = new HashSet<string>(PlayerPrefs.GetString(KeyListName).Split('\n'));
            }

            string entry = type + prefName;
            if (knownEntries.Add(entry))
            {
                string keys = PlayerPrefs.GetString(KeyListName);
                PlayerPrefs.SetString(KeyListName, keys.Length == 0 ? entry : keys + "\n" + entry);
            }
        }//End method Remember

        //write data to the file
        public static void Save()
        {
            // Writes to disk. Without this call, changes may be lost if the app stops
            // unexpectedly.
            PlayerPrefs.Save();
            stored = ReadStored();
        }//End method Save

        /// <summary>
        /// Leaves value as it was when the key is missing, so callers can set a default beforehand.
        /// </summary>
        public static bool TryGetBool(string key, ref bool value)
        {
            if (!HasKey(key)) return false;

            value = GetBool(key);
            return true;
        }

        public static bool TryGetInt(string key, ref int value)
        {
            if (!HasKey(key)) return false;

            value = GetInt(key);
            return true;
        }

        public static bool TryGetFloat(string key, ref float value)
        {
            if (!HasKey(key)) return false;

            value = GetFloat(key);
            return true;
        }

        public static bool TryGetString(string key, ref string value)
        {
            if (!HasKey(key)) return false;

            value = GetString(key);
            return true;
        }
    }//End class PixSaveState
}//End namespace PixelEngine
