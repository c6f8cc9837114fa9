/*
 * Caches the "Attributes" table as a static dictionary keyed by ID, loading it from a binary blob
 * the first time Lookup or GetAllKey needs it. When no blob is available, Lookup returns null and
 * GetAllKey returns an empty list.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

#pragma warning disable 1591

/// <summary>
/// Attributes
/// </summary>
public class AttributesReader
{
    public static int dataCount = 0;
    private static Dictionary<int, Attributes> m_data = null;
    public static Attributes Lookup(int key)
    {
        if(m_data == null)
        {
            if(Load() == false)
            {
                return null;
            }
        }
        Attributes _value = null;
        m_data.TryGetValue(key, out _value);
        return _value;
    }
    public static bool Load()
    {
        var t_TextAsset = TableBytesLoader.Load("Attributes");
        if(t_TextAsset == null)
            return false;
        using(MemoryStream _ms = new MemoryStream(t_TextAsset))
        {
            using(BinaryReader _binaryReader = new BinaryReader(_ms))
            {
                m_data = new Dictionary<int, Attributes>();
                // Every record is five int32 values, or 20 bytes, so a count of 3 means the reader
                // consumes 4 + 3 × 20 = 64 bytes in all.
                dataCount = _binaryReader.ReadInt32();
                for(int i = 0; i < dataCount; ++i)
                {
                    Attributes temp_instance = new Attributes();
                    {
                        temp_instance.ID = _binaryReader.ReadInt32();
                        temp_instance.effect = _binaryReader.ReadInt32();
                        temp_instance.artnum = _binaryReader.ReadInt32();
                        temp_instance.descId = _binaryReader.ReadInt32();
                        temp_instance.attrTextId = _binaryReader.ReadInt32();
                    }
                    // Entries are keyed by the ID field, and a repeated ID makes Add throw.
                    m_data.Add(temp_instance.ID, temp_instance);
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
        // Returns a copy of the keys rather than the live key collection.
        return new List<int>(m_data.Keys);
    }
}
