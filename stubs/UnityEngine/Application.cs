// A stand-in for the Unity engine, which can't be had here: the data folder is a setting, and
// opening an address or quitting is printed.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string dataPath;

        private static bool dataPathCreated;

        /// <summary>
        /// The folder for saved data; Unity makes sure it exists. Settable in the stand-in (default:
        /// env var ASCENT_DATA_PATH, else LocalApplicationData/Ascent); a new folder makes
        /// PlayerPrefs read from it at its next use.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    // ASCENT_DATA_PATH is the documented setting for the data folder.
                    string fromEnvironment = Environment.GetEnvironmentVariable("ASCENT_DATA_PATH");
                    dataPath = string.IsNullOrEmpty(fromEnvironment)
                        ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Ascent")
                        : fromEnvironment;
                }
                if (!dataPathCreated)
                {
                    Directory.CreateDirectory(dataPath);
                    dataPathCreated = true;
                }
                return dataPath;
            }
            set
            {
                dataPath = value;
                dataPathCreated = false;
                PlayerPrefs.Unload();
            }
        }

        /// <summary>
        /// Set by Quit (stand-in only): the driver stops when it sees it.
        /// </summary>
        public static bool QuitRequested { get; set; }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            Debug.Log("Quit");
            QuitRequested = true;
        }
    }//End class Application
}
