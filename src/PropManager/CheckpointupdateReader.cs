/*
 * Loads the Checkpointupdate table into a static ID-keyed dictionary on the first Lookup. The
 * bytes hold an int32 count and then fixed 28-byte records: int32 ID, int32 Attr1, single
 * Attr1Value, int32 Attr2, single Attr2Value, single AttrBasicPrice and single PriceAdd. Two
 * records therefore span 4 + 56 = 60 bytes.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

#pragma warning disable 1591

/// <summary>
/// Checkpointupdate
/// </summary>
public class CheckpointupdateReader
{
    /// <summary>
    /// Header count from the most recent Load.
    /// </summary>
    public static int dataCount = 0;
    private static Dictionary<int, Checkpointupdate> m_data = null;
    public static Checkpointupdate Lookup(int key)
    {
        if(m_data == null)
        {
            if(Load() == false)
            {
                return null;
            }
        }
        Checkpointupdate _value = null;
        m_data.TryGetValue(key, out _value);
        // Null when loading failed or the ID is absent.
        return _value;
    }
    public static bool Load()
    {
        var t_TextAsset = TableBytesLoader.Load("Checkpointupdate");
        if(t_TextAsset == null)
            return false;
        using(MemoryStream _ms = new MemoryStream(t_TextAsset))
        {
            using(BinaryReader _binaryReader = new BinaryReader(_ms))
            {
                // Replaced on every Load.
                m_data = new Dictionary<int, Checkpointupdate>();
                dataCount = _binaryReader.ReadInt32();
                for(int i = 0; i < dataCount; ++i)
                {
                    Checkpointupdate temp_instance = new Checkpointupdate();
                    {
                        temp_instance.ID = _binaryReader.ReadInt32();
                        temp_instance.Attr1 = _binaryReader.ReadInt32();
                        temp_instance.Attr1Value = _binaryReader.ReadSingle();
                        temp_instance.Attr2 = _binaryReader.ReadInt32();
                        temp_instance.Attr2Value = _binaryReader.ReadSingle();
                        temp_instance.AttrBasicPrice = _binaryReader.ReadSingle();
                        temp_instance.PriceAdd = _binaryReader.ReadSingle();
                    }
                    // Throws on a repeated ID.
                    m_data.Add(temp_instance.ID, temp_instance);
                }
            }
        }
        
        return true;
    }

    public static List<int> GetAllKey()
    {
        // Call after loading; m_data is null before then.
        return new List<int>(m_data.Keys);
    }
}
