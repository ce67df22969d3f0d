using System.IO;
using Microsoft.Xna.Framework;
using UnityEngine;
namespace PixelEngine
{
    public class StorageManager
    {

        bool isDisabled = false;
        /// <summary>
        /// Starts out as resolved; Reset clears it until the next Update.
        /// </summary>
        bool isResolved = true;

        /// <summary>
        /// Determines whether storage is available for this game
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                // Always reports storage as available, whatever the value of isDisabled.
                return true;
            }
        }

        /// <summary>
        /// Checks to see if storage location/device has been resolved
        /// </summary>
        public bool IsResolved
        {
            get
            {
                return isResolved;
            }
        }

        /// <summary>
        /// Checks to see if a file exists with the specified filename
        /// </summary>
        /// <param name="filename">The file in question</param>
        /// <returns>Whether the file exists or not</returns>
        public bool FileExists(string filename)
        {
            // Every file name is taken relative to Unity's persistentDataPath; a rooted filename
            // replaces that base in Path.Combine.
            return File.Exists(Path.Combine(Application.persistentDataPath, filename));
        }

        /// <summary>
        /// Deletes the specified file
        /// </summary>
        /// <param name="filename">The file to delete</param>
        public void DeleteFile(string filename)
        {
            File.Delete(Path.Combine(Application.persistentDataPath, filename));
        }

        /// <summary>
        /// Read or save a file.
        /// </summary>
        /// <param name="filename">The file to look for</param>
        /// <param name="readOnly">Opens the existing file for reading only</param>
        /// <param name="truncate">Creates/overwrites the file if writing</param>
        /// <returns>The opened file stream</returns>
        public Stream OpenSaveFile(string filename, bool readOnly, bool truncate)
        {
            if (readOnly)
            {
                // FileMode.Open throws FileNotFoundException when the file is missing, so callers
                // should check FileExists first.
                return File.Open(Path.Combine(Application.persistentDataPath, filename), FileMode.Open, FileAccess.Read);
            }
            else
            {
                if (truncate)
                {
                    // FileMode.Create truncates any existing file to zero length.
                    return File.Open(Path.Combine(Application.persistentDataPath, filename), FileMode.Create);
                }
                else
                {
                    // OpenOrCreate keeps existing bytes; writing fewer bytes than before leaves
                    // the old tail in the file.
                    return File.Open(Path.Combine(Application.persistentDataPath, filename), FileMode.OpenOrCreate);
                }
            }
        }

        /// <summary>
        /// Resets device detection
        /// </summary>
        public void Reset()
        {
            // The next Update resolves the storage location again.
            isResolved = false;
        }

        public void Update(float secondsElapsed)
        {
            if (isDisabled)
                return;

            // Unity's persistentDataPath is always there, so detection resolves at once.
            isResolved = true;
        }
    }
}
