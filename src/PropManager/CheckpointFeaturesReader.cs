/*
 * Lazily loads the CheckpointFeatures table into a static dictionary keyed by Id and returns
 * records by key. After an int32 count, each record is a fixed 12 bytes (int32 Id, single Effect,
 * int32 Describe), so three records take 4 + 36 = 40 bytes.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

#pragma warning disable 1591

/// <summary>
/// CheckpointFeatures
/// </summary>
public class CheckpointFeaturesReader
{
    public static int dataCount = 0;
    /// <summary>
    /// Null until the first successful Load; Lookup uses that to load on demand.
    /// </summary>
    private static Dictionary<int, CheckpointFeatures> m_data = null;
    public static CheckpointFeatures Lookup(int key)
    {
        if(m_data == null)
        {
            if(Load() == false)
            {
                return null;
            }
        }
        CheckpointFeatures _value = null;
        m_data.TryGetValue(key, out _value);
        return _value;
    }
    public static bool Load()
    {
        var t_TextAsset = TableBytesLoader.Load("CheckpointFeatures");
        if(t_TextAsset == null)
            return false;
        using(MemoryStream _ms = new MemoryStream(t_TextAsset))
        {
            using(BinaryReader _binaryReader = new BinaryReader(_ms))
            {
                m_data = new Dictionary<int, CheckpointFeatures>();
                // Fields must be read in exactly the written order and width; a short buffer makes
                // BinaryReader throw EndOfStreamException.
                dataCount = _binaryReader.ReadInt32();
                for(int i = 0; i < dataCount; ++i)
                {
                    CheckpointFeatures temp_instance = new CheckpointFeatures();
                    {
                        temp_instance.Id = _binaryReader.ReadInt32();
                        temp_instance.Effect = _binaryReader.ReadSingle();
                        temp_instance.Describe = _binaryReader.ReadInt32();
                    }
                    // A duplicate Id makes Add throw.
                    m_data.Add(temp_instance.Id, temp_instance);
                }
            }
        }
        
        return true;
    }

    public static List<int> GetAllKey()
    {
        // Call only after a load, since m_data is null before one.
        return new List<int>(m_data.Keys);
    }

}
