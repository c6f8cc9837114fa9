/*
 * Loads the Boardcast table from binary bytes into a static ID-keyed dictionary on the first
 * Lookup, then serves records from it. The bytes are an int32 count followed by that many records,
 * each holding four int32s (ID, Text, Iptnum, Time) and then a length-prefixed Icon string.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

#pragma warning disable 1591

/// <summary>
/// Boardcast
/// </summary>
public class BoardcastReader
{
    /// <summary>
    /// Record count from the table header; it stays 0 until a Load reads it.
    /// </summary>
    public static int dataCount = 0;
    private static Dictionary<int, Boardcast> m_data = null;
    public static Boardcast Lookup(int key)
    {
        if(m_data == null)
        {
            if(Load() == false)
            {
                // A failed load gives null, the same as an unknown key, and the next Lookup tries
                // to load again.
                return null;
            }
        }
        Boardcast _value = null;
        m_data.TryGetValue(key, out _value);
        return _value;
    }
    public static bool Load()
    {
        var t_TextAsset = TableBytesLoader.Load("Boardcast");
        if(t_TextAsset == null)
            return false;
        using(MemoryStream _ms = new MemoryStream(t_TextAsset))
        {
            using(BinaryReader _binaryReader = new BinaryReader(_ms))
            {
                // Each Load builds a new dictionary, so calling it again reloads the table.
                m_data = new Dictionary<int, Boardcast>();
                dataCount = _binaryReader.ReadInt32();
                for(int i = 0; i < dataCount; ++i)
                {
                    Boardcast temp_instance = new Boardcast();
                    {
                        temp_instance.ID = _binaryReader.ReadInt32();
                        temp_instance.Text = _binaryReader.ReadInt32();
                        temp_instance.Iptnum = _binaryReader.ReadInt32();
                        temp_instance.Time = _binaryReader.ReadInt32();
                        temp_instance.Icon = _binaryReader.ReadString();
                    }
                    // Add throws on a duplicate ID.
                    m_data.Add(temp_instance.ID, temp_instance);
                }
            }
        }
        
        return true;
    }

    public static List<int> GetAllKey()
    {
        // Needs Load or Lookup to have run first; while m_data is null this throws.
        return new List<int>(m_data.Keys);
    }
}
