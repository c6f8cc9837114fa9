/*
 * Loads the "TempcampCommandPoint" table into a static dictionary keyed by ID, filled by the first
 * Lookup. Each record is an int ID followed by five floats (Forward, CD, Expend, Range,
 * EffectNum), 24 bytes in all.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class TempcampCommandPointReader
{

    public static  int  dataCount;

    private static Dictionary<int, TempcampCommandPoint> m_data;
    public static TempcampCommandPoint Lookup(int key)
    {
        // Load runs only while the dictionary is null; once it succeeds, later calls reuse the
        // same dictionary.
        if(m_data == null)
        {
            if (!Load())
            {
                return null;
            }
        }

        TempcampCommandPoint  temp = null;

        m_data.TryGetValue(key, out temp);

        return temp;
    }

    public static bool Load()
    {
        byte[] bytes = TableBytesLoader.Load("TempcampCommandPoint");
        if (bytes == null)
        {
            return false;
        }
        using (MemoryStream msstream = new MemoryStream(bytes))
        using (BinaryReader reader = new BinaryReader(msstream))
        {
            m_data = new Dictionary<int, TempcampCommandPoint>();

            // A count of 4 consumes 4 + 4 × 24 = 100 bytes; too few bytes makes the reader throw
            // at end of stream.
            dataCount = reader.ReadInt32();
            for (int index = 0; index < dataCount; index++)
            {
                TempcampCommandPoint tempcampcommandpoint = new TempcampCommandPoint();
                tempcampcommandpoint.ID = reader.ReadInt32();
                tempcampcommandpoint.Forward = reader.ReadSingle();
                tempcampcommandpoint.CD = reader.ReadSingle();
                tempcampcommandpoint.Expend = reader.ReadSingle();
                tempcampcommandpoint.Range = reader.ReadSingle();
                tempcampcommandpoint.EffectNum = reader.ReadSingle();

                m_data.Add(tempcampcommandpoint.ID, tempcampcommandpoint);
            }
        }
        return true;
    }

    /// <summary>
    /// Copies the keys into a new list and requires a loaded table.
    /// </summary>
    public static List<int> GetAllKey()
    {
        List<int> keys = new List<int>(m_data.Keys); return keys;
    }
}
