/*
 * Turns the "CampDate" binary table into a static, Id-keyed cache of CampDate records. Lookup or
 * GetAllKey loads it lazily the first time either is called. Reading is strictly sequential: a
 * count, then each record's fields in a fixed mix of int32, float and string values. Any change to
 * the layout must therefore be matched on both the writing and the reading side.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

#pragma warning disable 1591

/// <summary>
/// CampDate
/// </summary>
public class CampDateReader
{
    public static int dataCount = 0;
    private static Dictionary<int, CampDate> m_data = null;
    public static CampDate Lookup(int key)
    {
        if(m_data == null)
        {
            if(Load() == false)
            {
                return null;
            }
        }
        // A missing key leaves _value null, and that null is what the caller gets back.
        CampDate _value = null;
        m_data.TryGetValue(key, out _value);
        return _value;
    }
    public static bool Load()
    {
        var t_TextAsset = TableBytesLoader.Load("CampDate");
        // Returning false here keeps m_data null, so a later call retries the load.
        if(t_TextAsset == null)
            return false;
        using(MemoryStream _ms = new MemoryStream(t_TextAsset))
        {
            using(BinaryReader _binaryReader = new BinaryReader(_ms))
            {
                m_data = new Dictionary<int, CampDate>();
                dataCount = _binaryReader.ReadInt32();
                for(int i = 0; i < dataCount; ++i)
                {
                    CampDate temp_instance = new CampDate();
                    {
                        temp_instance.Id = _binaryReader.ReadInt32();
                        temp_instance.DayManID = _binaryReader.ReadString();
                        temp_instance.NightManID = _binaryReader.ReadString();
                        temp_instance.DayNightManID = _binaryReader.ReadString();
                        temp_instance.CleanOrder = _binaryReader.ReadString();
                        temp_instance.BindingFac = _binaryReader.ReadString();
                        temp_instance.LargestFac = _binaryReader.ReadString();
                        temp_instance.MaxGetEat = _binaryReader.ReadInt32();
                        // ReadSingle takes a four-byte float. One record is Id, six strings,
                        // MaxGetEat, CleanStartTime, a string, DiningFeed and five strings, which
                        // comes to 16 fixed bytes plus twelve strings.
                        temp_instance.CleanStartTime = _binaryReader.ReadSingle();
                        temp_instance.DiningBinding = _binaryReader.ReadString();
                        temp_instance.DiningFeed = _binaryReader.ReadSingle();
                        temp_instance.Asylum = _binaryReader.ReadString();
                        temp_instance.Patrol = _binaryReader.ReadString();
                        temp_instance.Initializer = _binaryReader.ReadString();
                        temp_instance.RepairTime = _binaryReader.ReadString();
                        temp_instance.Dogfreetime = _binaryReader.ReadString();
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
        // The && short-circuits, so Load runs only while the cache is still null.
        if(m_data == null && Load() == false)
        {
            return new List<int>();
        }
        return new List<int>(m_data.Keys);
    }
}
