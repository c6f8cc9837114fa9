/*
 * Lazily loads the CheckpointZombieman table into a static dictionary keyed by ID and looks
 * records up by key. After an int32 count, each record is seven 4-byte values: ID, Level, Time
 * (single), Point, ZombiemanID, Strength (single) and Drop (single). So n records take 4 + 28n
 * bytes.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

#pragma warning disable 1591

/// <summary>
/// CheckpointZombieman
/// </summary>
public class CheckpointZombiemanReader
{
    public static int dataCount = 0;
    /// <summary>
    /// Stays null until a load succeeds, which makes Lookup load on first use.
    /// </summary>
    private static Dictionary<int, CheckpointZombieman> m_data = null;
    public static CheckpointZombieman Lookup(int key)
    {
        if(m_data == null)
        {
            if(Load() == false)
            {
                return null;
            }
        }
        CheckpointZombieman _value = null;
        m_data.TryGetValue(key, out _value);
        return _value;
    }
    public static bool Load()
    {
        var t_TextAsset = TableBytesLoader.Load("CheckpointZombieman");
        // With no table bytes, Load reports false and leaves m_data as it was.
        if(t_TextAsset == null)
            return false;
        using(MemoryStream _ms = new MemoryStream(t_TextAsset))
        {
            using(BinaryReader _binaryReader = new BinaryReader(_ms))
            {
                m_data = new Dictionary<int, CheckpointZombieman>();
                dataCount = _binaryReader.ReadInt32();
                for(int i = 0; i < dataCount; ++i)
                {
                    CheckpointZombieman temp_instance = new CheckpointZombieman();
                    {
                        temp_instance.ID = _binaryReader.ReadInt32();
                        temp_instance.Level = _binaryReader.ReadInt32();
                        temp_instance.Time = _binaryReader.ReadSingle();
                        temp_instance.Point = _binaryReader.ReadInt32();
                        temp_instance.ZombiemanID = _binaryReader.ReadInt32();
                        temp_instance.Strength = _binaryReader.ReadSingle();
                        temp_instance.Drop = _binaryReader.ReadSingle();
                    }
                    // Duplicate IDs make Add throw.
                    m_data.Add(temp_instance.ID, temp_instance);
                }
            }
        }
        
        return true;
    }

    public static List<int> GetAllKey()
    {
        // Needs a prior load; the returned list is a copy, so changing it leaves the table
        // untouched.
        return new List<int>(m_data.Keys);
    }
}
