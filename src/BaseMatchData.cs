/*
 * Persists a single match value of type T to Match.dat in Unity's persistent data folder using
 * BinaryFormatter, and can read or delete it again. Each operation makes up to three attempts,
 * stops at the first that succeeds, and logs the message and stack trace of every failure. T must
 * be serializable by BinaryFormatter; otherwise every save attempt fails and nothing is stored.
 * Loading yields default(T) when the file is absent or cannot be read.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Holds no state; every instance and every T share the same Match.dat path.
    /// </summary>
    public class BaseMatchData<T>
    {
        public virtual void SaveToDisk(T data)
        {
            bool success = false;
            int attempts = 3;
            while (!success && attempts > 0)
            {
                FileStream file = null;
                try
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    // File.Create replaces any existing Match.dat, so the previous match is
                    // overwritten rather than appended to.
                    file = File.Create(Path.Combine(Application.persistentDataPath, "Match.dat"));
                    bf.Serialize(file, data);
                    file.Close();
                    success = true;
                }
                catch (Exception e)
                {
                    Debug.Log("Error saving Match Data");
                    Debug.Log(e.Message);
                    Debug.Log(e.StackTrace);
                    // The stream is closed on failure so that the next attempt can open the same
                    // file again.
                    if (file != null)
                        file.Close();
                }
                attempts--;
            }
        }

        public virtual T LoadFromDisk()
        {
            T data = default(T);
            {
                bool success = false;
                int attempts = 3;
                while (!success && attempts > 0)
                {
                    try
                    {
                        // A missing file is not an error: it counts as success with default(T), so
                        // no further attempts are spent.
                        if (File.Exists(Path.Combine(Application.persistentDataPath, "Match.dat")))
                        {
                            FileStream file = null;
                            try
                            {
                                BinaryFormatter bf = new BinaryFormatter();
                                file = File.Open(Path.Combine(Application.persistentDataPath, "Match.dat"), FileMode.Open);
                                data = (T)bf.Deserialize(file);
                                file.Close();
                                success = true;
                            }
                            catch (Exception e)
                            {
                                Debug.Log("Error loading Match Data");
                                Debug.Log(e.Message);
                                Debug.Log(e.StackTrace);
                                if (file != null)
                                    file.Close();
                                // A failed read resets to default(T), so after three failures the
                                // caller gets default(T) and never a partly read value.
                                data = default(T);
                            }
                        }
                        else
                        {
                            data = default(T);
                            success = true;
                        }
                    }
                    catch (Exception e)
                    {
                        // This outer handler covers failures of the existence check itself; such a
                        // failure still uses up one attempt.
                        Debug.Log("Cannot find Match Data");
                        Debug.Log(e.Message);
                        Debug.Log(e.StackTrace);
                    }
                    attempts--;
                }
            }
            return data;
        }
        public virtual void ClearFromDisk()
        {
            bool success = false;
            int attempts = 3;
            while (!success && attempts > 0)
            {
                try
                {
                    // File.Delete does not throw when the file is absent, so clearing an
                    // already-cleared match succeeds on the first attempt.
                    File.Delete(Path.Combine(Application.persistentDataPath, "Match.dat"));
                    success = true;
                }
                catch (Exception e)
                {
                    Debug.Log("Error deleting Match Data");
                    Debug.Log(e.Message);
                    Debug.Log(e.StackTrace);
                }
                attempts--;
            }
        }
    }
}
