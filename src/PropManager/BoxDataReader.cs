/*
 * Loads the "BoxData" table from a binary blob into a static dictionary keyed by Id and answers
 * lookups from it. Lookup and GetAllKey both load on first use, so callers need not call Load
 * themselves. If the blob is missing, the cache stays null and the next call tries again. Load
 * reads a record count and then that many fixed-layout records.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

#pragma warning disable 1591

/// <summary>
/// BoxData
/// </summary>
public class BoxDataReader
{
    /// <summary>
    /// Holds the record count from the most recent Load; each load overwrites it.
    /// </summary>
    public static int dataCount = 0;
    private static Dictionary<int, BoxData> m_data = null;
    public static BoxData Lookup(int key)
    {
        if(m_data == null)
        {
            if(Load() == false)
            {
                return null;
            }
        }
        BoxData _value = null;
        m_data.TryGetValue(key, out _value);
        return _value;
    }
    public static bool Load()
    {
        var t_TextAsset = TableBytesLoader.Load("BoxData");
        if(t_TextAsset == null)
            return false;
        using(MemoryStream _ms = new MemoryStream(t_TextAsset))
        {
            using(BinaryReader _binaryReader = new BinaryReader(_ms))
            {
                // The dictionary is created before any record is read, so a second Load call drops
                // earlier entries and rebuilds from scratch.
                m_data = new Dictionary<int, BoxData>();
                // A count of zero or less skips the loop, leaving the dictionary empty while Load
                // still returns true.
                dataCount = _binaryReader.ReadInt32();
                for(int i = 0; i < dataCount; ++i)
                {
                    BoxData temp_instance = new BoxData();
                    {
                        // Fields are read in exactly the order the blob was written. Each record
                        // is four int32 values, then five groups of two length-prefixed strings
                        // and one int32, so its fixed part is 36 bytes plus ten strings.
                        temp_instance.Id = _binaryReader.ReadInt32();
                        temp_instance.boxtype = _binaryReader.ReadInt32();
                        temp_instance.unlocktime = _binaryReader.ReadInt32();
                        temp_instance.money = _binaryReader.ReadInt32();
                        temp_instance.reward1 = _binaryReader.ReadString();
                        temp_instance.re1_num = _binaryReader.ReadString();
                        temp_instance.quantity1 = _binaryReader.ReadInt32();
                        temp_instance.reward2 = _binaryReader.ReadString();
                        temp_instance.re2_num = _binaryReader.ReadString();
                        temp_instance.quantity2 = _binaryReader.ReadInt32();
                        temp_instance.reward3 = _binaryReader.ReadString();
                        temp_instance.re3_num = _binaryReader.ReadString();
                        temp_instance.quantity3 = _binaryReader.ReadInt32();
                        temp_instance.reward4 = _binaryReader.ReadString();
                        temp_instance.re4_num = _binaryReader.ReadString();
                        temp_instance.quantity4 = _binaryReader.ReadInt32();
                        temp_instance.reward5 = _binaryReader.ReadString();
                        temp_instance.re5_num = _binaryReader.ReadString();
                        temp_instance.quantity5 = _binaryReader.ReadInt32();
                    }
                    // Add throws on a repeated Id, so every Id in the blob must be unique.
                    m_data.Add(temp_instance.Id, temp_instance);
                }
            }
        }
        
        return true;
    }

    public static List<int> GetAllKey()
    {
        if(m_data == null)
        {
            if(Load() == false)
            {
                return new List<int>();
            }
        }
        // Returns a new list, so callers may change it without touching the cache.
        return new List<int>(m_data.Keys);
    }
}
