/*
 * Loads the "TempcampIndex" table into a static dictionary keyed by ID, with Lookup loading it on
 * first use. Each record is 16 bytes: ID, StartID and EndID as ints, then WinTime as a float.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class TempcampIndexReader
{

    public static  int  dataCount;

    private static Dictionary<int, TempcampIndex> m_data;
    public static TempcampIndex Lookup(int key)
    {
        if(m_data == null)
        {
            if (!Load())
            {
                return null;
            }
        }

        TempcampIndex  temp = null;

        // An unknown ID leaves temp null, and that null is returned.
        m_data.TryGetValue(key, out temp);

        return temp;
    }

    public static bool Load()
    {
        byte[] bytes = TableBytesLoader.Load("TempcampIndex");
        if (bytes == null)
        {
            return false;
        }
        using (MemoryStream msstream = new MemoryStream(bytes))
        using (BinaryReader reader = new BinaryReader(msstream))
        {
            m_data = new Dictionary<int, TempcampIndex>();

            // A count of 2 reads 4 + 32 = 36 bytes from the buffer.
            dataCount = reader.ReadInt32();
            for (int index = 0; index < dataCount; index++)
            {
                TempcampIndex tempcampindex = new TempcampIndex();
                tempcampindex.ID = reader.ReadInt32();
                tempcampindex.StartID = reader.ReadInt32();
                tempcampindex.EndID = reader.ReadInt32();
                tempcampindex.WinTime = reader.ReadSingle();

                // Add throws on duplicate IDs.
                m_data.Add(tempcampindex.ID, tempcampindex);
            }
        }
        return true;
    }

    /// <summary>
    /// Needs the table to be loaded first.
    /// </summary>
    public static List<int> GetAllKey()
    {
        List<int> keys = new List<int>(m_data.Keys); return keys;
    }
}
