/*
 * Keeps persistent settings and progress as a string-to-string dictionary. The dictionary is
 * loaded from Common.dat when the object is constructed, and written back only after something
 * changed. Typed getters and setters take a save spec, use its Id as the key, and store values as
 * ToString text that is parsed again on read. Reading a missing key stores the spec's default
 * first, so defaults become saved values on the next SaveToDisk. Loading goes through a binder
 * that only admits dictionary, string and string-comparer types; anything else fails that load
 * attempt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class BaseSaveData
    {
        /// <summary>
        /// Never null after construction, since LoadFromDisk ends with either the loaded dictionary
        /// or a new empty one.
        /// </summary>
        protected Dictionary<string, string> data;
        /// <summary>
        /// Dirty flag: Set raises it on any insert or changed value, and SaveToDisk clears it.
        /// </summary>
        public bool markForSave;

        /// <summary>
        /// Loading happens here, so every new instance rereads Common.dat and starts with
        /// markForSave false.
        /// </summary>
        public BaseSaveData()
        {
            LoadFromDisk();
        }

        /// <summary>
        /// Storing the same text again leaves markForSave untouched, so repeated identical sets
        /// cause no disk write. Returns s so that getters can return the default they just stored.
        /// </summary>
        public virtual string Set(string id, string s)
        {
            if (data.ContainsKey(id))
            {
                if (data[id] != s)
                {
                    data[id] = s;
                    markForSave = true;
                }
            }
            else
            {
                data.Add(id, s);
                markForSave = true;
            }
            return s;
        }

        public virtual bool SetBool(BaseSaveBoolSpec saveElement, bool b)
        {
            // bool.ToString produces "True" or "False", which bool.Parse in GetBool reads back.
            Set(saveElement.Id, b.ToString());
            return b;
        }

        public virtual string SetString(BaseSaveStringSpec saveElement, string s)
        {
            Set(saveElement.Id, s);
            return s;
        }

        public virtual int SetInt(BaseSaveIntSpec saveElement, int i)
        {
            Set(saveElement.Id, i.ToString());
            return i;
        }

        public virtual float SetFloat(BaseSaveFloatSpec saveElement, float f)
        {
            // The text is written here and parsed in GetFloat using the current culture's number
            // format.
            Set(saveElement.Id, f.ToString());
            return f;
        }

        /// <summary>
        /// The first read of an unknown id inserts defaultValue and marks the data dirty. For
        /// example, Get("x", "0") on empty data returns "0" and makes the next SaveToDisk write.
        /// </summary>
        public virtual string Get(string saveId, string defaultValue)
        {
            if (!data.ContainsKey(saveId))
            {
                return Set(saveId, defaultValue);
            }
            return data[saveId];
        }

        public virtual bool GetBool(BaseSaveBoolSpec saveElement)
        {
            if (!data.ContainsKey(saveElement.Id))
            {
                return SetBool(saveElement, saveElement.DefaultValue);
            }
            return bool.Parse(data[saveElement.Id]);
        }

        public virtual string GetString(BaseSaveStringSpec saveElement)
        {
            if (!data.ContainsKey(saveElement.Id))
            {
                return SetString(saveElement, saveElement.DefaultValue);
            }
            return data[saveElement.Id];
        }

        public virtual int GetInt(BaseSaveIntSpec saveElement)
        {
            if (!data.ContainsKey(saveElement.Id))
            {
                return SetInt(saveElement, saveElement.DefaultValue);
            }
            // int.Parse throws if the stored text is not an integer, for example when the same id
            // was last written as a float.
            return int.Parse(data[saveElement.Id]);
        }

        public virtual float GetFloat(BaseSaveFloatSpec saveElement)
        {
            if (!data.ContainsKey(saveElement.Id))
            {
                return SetFloat(saveElement, saveElement.DefaultValue);
            }
            return float.Parse(data[saveElement.Id]);
        }

        public virtual bool Contains(string id)
        {
            return data.ContainsKey(id);
        }

        /// <summary>
        /// Does nothing unless markForSave is set. The flag is cleared before the attempts, so if
        /// all three fail it stays false until another change raises it again.
        /// </summary>
        public virtual void SaveToDisk()
        {
            if (markForSave)
            {
                markForSave = false;
                bool success = false;
                int attempts = 3;
                while (!success && attempts > 0)
                {
                    try
                    {
                        BinaryFormatter bf = new BinaryFormatter();
                        // Only the dictionary is serialized, not this object, and File.Create
                        // overwrites the whole file.
                        FileStream file = File.Create(Path.Combine(Application.persistentDataPath, "Common.dat"));
                        bf.Serialize(file, data);
                        file.Close();
                        success = true;
                    }
                    catch (Exception e)
                    {
                        Debug.Log("Error saving Common Data");
                        Debug.Log(e.Message);
                        Debug.Log(e.StackTrace);
                    }
                    attempts--;
                }
            }
        }


        protected virtual void LoadFromDisk()
        {
            bool success = false;
            int attempts = 3;
            while (!success && attempts > 0)
            {
                try
                {
                    if (File.Exists(Path.Combine(Application.persistentDataPath, "Common.dat")))
                    {
                        FileStream file = null;
                        try
                        {
                            BinaryFormatter bf = new BinaryFormatter();
                            // The binder limits which types the stream may name. A rejected type
                            // throws inside this try and counts as one failed attempt.
                            bf.Binder = new SaveDataBinder();
                            file = File.Open(Path.Combine(Application.persistentDataPath, "Common.dat"), FileMode.Open);
                            Dictionary<string, string> d = (Dictionary<string, string>)bf.Deserialize(file);
                            data = d;
                            file.Close();
                            success = true;
                        }
                        catch (Exception e)
                        {
                            Debug.Log("Error loading Common Data");
                            Debug.Log(e.Message);
                            Debug.Log(e.StackTrace);
                            if (file != null)
                                file.Close();
                        }
                    }
                    else
                    {
                        // No file means nothing was saved yet, so the data starts empty and this
                        // counts as success.
                        data = new Dictionary<string, string>();
                        success = true;
                    }
                }
                catch (Exception e)
                {
                    Debug.Log("Cannot search for Common Data file");
                    Debug.Log(e.Message);
                    Debug.Log(e.StackTrace);
                }
                attempts--;
            }
            // After three failed attempts the data is reset to empty, so the getters keep working
            // and fall back to spec defaults.
            if (!success)
            {
                data = new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// Used only by LoadFromDisk. It admits the dictionary, its key-value pair entries and
        /// arrays of them, strings, and any IEqualityComparer&lt;string&gt; implementation the
        /// dictionary was built with.
        /// </summary>
        private sealed class SaveDataBinder : SerializationBinder
        {
            private static readonly Type[] allowed =
            {
                typeof(Dictionary<string, string>),
                typeof(KeyValuePair<string, string>),
                typeof(KeyValuePair<string, string>[]),
                typeof(string)
            };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Names are resolved, not compared, as they carry the writing runtime's assembly
                // names; the dictionary's comparer may be any string comparer.
                Type type = Type.GetType(typeName);
                // When Type.GetType cannot resolve the name it returns null, which matches neither
                // test, so the attempt fails with a SerializationException.
                if (Array.IndexOf(allowed, type) >= 0 || typeof(IEqualityComparer<string>).IsAssignableFrom(type))
                    return type;
                throw new SerializationException("Unexpected type in save data: " + typeName);
            }
        }
    }
}
