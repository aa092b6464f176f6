/*
 * Holds one cache record as JsonUtility reads and writes it. The private serialized fields carry
 * the JSON names, and the getters convert data_type to DlDataType and last_mod to a long on every
 * read.
 */
using System;
using UnityEngine;

namespace Localization.Data
{
    /// <summary>
    /// This class stores loaded data at that moment
    /// </summary>
    [Serializable]
    public class DataEntry
    {
        // DataEntry gets built from json
        [SerializeField]int id;
        [SerializeField]string key;
        [SerializeField]string value;
        [SerializeField]string data_type;
        [SerializeField]string last_mod;


        public DataEntry() { }
        public DataEntry(int _id, string _key, string _value, string _type, string _lastMod)
        {
            id = _id;
            key = _key;
            value = _value;
            data_type = _type;
            last_mod = _lastMod;
        }

        public int ID {
            get { 
                return id; 
            } 
        }
        public string Key {
            get { 
                return key;
            }
        }
        public string Value {
            get { 
                return value; 
            }
        }
        public DlDataType Type {
            get {
                // Parsed on each access; a data_type that names no DlDataType member makes
                // Enum.Parse throw.
                return (DlDataType) Enum.Parse(typeof(DlDataType), data_type);
            }
        }
        public long TimeStamp {
            get{
                // long.Parse throws when last_mod is not a whole number, so writers must store a
                // numeric string.
                return long.Parse(last_mod);
            }
        }
    }

}
