using System.Text;

using UnityEngine;

namespace PixelEngine
{
    /// <summary>
    /// A thin layer over Unity PlayerPrefs. Values stay in memory until Save is called.
    /// </summary>
    public static class PixSaveState
    {
        public static void SetInt(string prefName, int value)
        {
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
            PlayerPrefs.SetInt(prefName, value ? 1 : 0);
        }

        public static void SetFloat(string prefName, float value) 
        {
            PlayerPrefs.SetFloat(prefName, value);
        }

        public static float GetFloat(string prefName)
        {
            return PlayerPrefs.GetFloat(prefName);
        }

        public static void SetString(string prefName, string value)
        {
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
        }

        public static void Load()
        {

        }//End method Load

        //write data to the file
        public static void Save()
        {
            // Writes to disk. Without this call, changes may be lost if the app stops
            // unexpectedly.
            PlayerPrefs.Save();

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
