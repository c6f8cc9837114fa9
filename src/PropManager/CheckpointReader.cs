/*
 * Reads the Checkpoint table into a static dictionary keyed by ID the first time Lookup is called,
 * then hands out records by ID. The layout is an int32 record count, then for each record sixteen
 * 4-byte numbers and three length-prefixed strings (Property, Award1, Award2), in exactly the
 * order read below. Because the strings vary in length, records can only be read one after
 * another, never by offset.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

#pragma warning disable 1591

/// <summary>
/// CheckPoint
/// </summary>
public class CheckpointReader
{
    /// <summary>
    /// Set from the header before any record is read.
    /// </summary>
    public static int dataCount = 0;
    private static Dictionary<int, Checkpoint> m_data = null;
    public static Checkpoint Lookup(int key)
    {
        if(m_data == null)
        {
            if(Load() == false)
            {
                // Null means the table could not be loaded; a missing ID also yields null.
                return null;
            }
        }
        Checkpoint _value = null;
        m_data.TryGetValue(key, out _value);
        return _value;
    }
    public static bool Load()
    {
        var t_TextAsset = TableBytesLoader.Load("Checkpoint");
        if(t_TextAsset == null)
            return false;
        using(MemoryStream _ms = new MemoryStream(t_TextAsset))
        {
            using(BinaryReader _binaryReader = new BinaryReader(_ms))
            {
                // A fresh dictionary on every Load, so a second call reloads rather than appends.
                m_data = new Dictionary<int, Checkpoint>();
                dataCount = _binaryReader.ReadInt32();
                for(int i = 0; i < dataCount; ++i)
                {
                    Checkpoint temp_instance = new Checkpoint();
                    {
                        temp_instance.ID = _binaryReader.ReadInt32();
                        temp_instance.Customs = _binaryReader.ReadInt32();
                        temp_instance.Property = _binaryReader.ReadString();
                        temp_instance.Target = _binaryReader.ReadInt32();
                        // TargetNum is a 4-byte single, the only non-integer number in the record.
                        temp_instance.TargetNum = _binaryReader.ReadSingle();
                        temp_instance.Scenario = _binaryReader.ReadInt32();
                        temp_instance.CardNum = _binaryReader.ReadInt32();
                        temp_instance.TurretNum = _binaryReader.ReadInt32();
                        temp_instance.AwardType1 = _binaryReader.ReadInt32();
                        temp_instance.Award1 = _binaryReader.ReadString();
                        temp_instance.AwardType2 = _binaryReader.ReadInt32();
                        temp_instance.Award2 = _binaryReader.ReadString();
                        temp_instance.StartID = _binaryReader.ReadInt32();
                        temp_instance.EndID = _binaryReader.ReadInt32();
                        temp_instance.ClickID = _binaryReader.ReadInt32();
                        temp_instance.BackgroundID = _binaryReader.ReadInt32();
                        temp_instance.ISBoos = _binaryReader.ReadInt32();
                        temp_instance.UnlockFacilityID = _binaryReader.ReadInt32();
                        temp_instance.UnlockFacilityRoomID = _binaryReader.ReadInt32();
                    }
                    // Add throws ArgumentException when two records share an ID.
                    m_data.Add(temp_instance.ID, temp_instance);
                }
            }
        }
        
        return true;
    }

    public static List<int> GetAllKey()
    {
        // Copies the current keys; throws if no load has happened yet.
        return new List<int>(m_data.Keys);
    }
}
