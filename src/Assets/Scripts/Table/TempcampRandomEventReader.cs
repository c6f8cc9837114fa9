/*
 * Loads the "TempcampRandomEvent" table into a static dictionary keyed by ID, filled on the first
 * Lookup. Each record reads nine ints (ID, mainDescId, three choice description ids, three choice
 * end ids, rewardType), then rewardLevel as a string and weight as a float.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class TempcampRandomEventReader
{

    public static  int  dataCount;

    private static Dictionary<int, TempcampRandomEvent> m_data;
    /// <summary>
    /// Returns null when the table cannot be loaded or the ID is missing; a failed load is retried
    /// on the next call.
    /// </summary>
    public static TempcampRandomEvent Lookup(int key)
    {
        if(m_data == null)
        {
            if (!Load())
            {
                return null;
            }
        }

        TempcampRandomEvent  temp = null;

        m_data.TryGetValue(key, out temp);

        return temp;
    }

    public static bool Load()
    {
        byte[] bytes = TableBytesLoader.Load("TempcampRandomEvent");
        if (bytes == null)
        {
            return false;
        }
        using (MemoryStream msstream = new MemoryStream(bytes))
        using (BinaryReader reader = new BinaryReader(msstream))
        {
            m_data = new Dictionary<int, TempcampRandomEvent>();

            dataCount = reader.ReadInt32();
            for (int index = 0; index < dataCount; index++)
            {
                TempcampRandomEvent tempcamprandomevent = new TempcampRandomEvent();
                tempcamprandomevent.ID = reader.ReadInt32();
                tempcamprandomevent.mainDescId = reader.ReadInt32();
                tempcamprandomevent.choice1_DescId = reader.ReadInt32();
                tempcamprandomevent.choice2_DescId = reader.ReadInt32();
                tempcamprandomevent.choice3_DescId = reader.ReadInt32();
                tempcamprandomevent.choice1_EndDescId = reader.ReadInt32();
                tempcamprandomevent.choice2_EndDescId = reader.ReadInt32();
                tempcamprandomevent.choice3_EndDescId = reader.ReadInt32();
                tempcamprandomevent.rewardType = reader.ReadInt32();
                // The length-prefixed rewardLevel string sits between two fixed-size fields, so
                // where weight is read depends on that string's length.
                tempcamprandomevent.rewardLevel = reader.ReadString();
                tempcamprandomevent.weight = reader.ReadSingle();

                // A repeated ID makes Add throw.
                m_data.Add(tempcamprandomevent.ID, tempcamprandomevent);
            }
        }
        return true;
    }

    /// <summary>
    /// Copies the keys; GetAllKey does not load the table.
    /// </summary>
    public static List<int> GetAllKey()
    {
        List<int> keys = new List<int>(m_data.Keys); return keys;
    }
}
