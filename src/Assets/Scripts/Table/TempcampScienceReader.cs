/*
 * Reads the "TempcampScience" table into a static dictionary keyed by ID, with Lookup loading it
 * on demand. Each record is 16 bytes: int ID, int EffectID, then the floats UpBasic and UpNum.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class TempcampScienceReader
{

    public static  int  dataCount;

    private static Dictionary<int, TempcampScience> m_data;
    public static TempcampScience Lookup(int key)
    {
        if(m_data == null)
        {
            if (!Load())
            {
                return null;
            }
        }

        TempcampScience  temp = null;

        m_data.TryGetValue(key, out temp);

        return temp;
    }

    public static bool Load()
    {
        byte[] bytes = TableBytesLoader.Load("TempcampScience");
        if (bytes == null)
        {
            return false;
        }
        using (MemoryStream msstream = new MemoryStream(bytes))
        using (BinaryReader reader = new BinaryReader(msstream))
        {
            // Load builds a new dictionary each time, so a reload replaces the old records.
            m_data = new Dictionary<int, TempcampScience>();

            // A count of 6 consumes 4 + 96 = 100 bytes; bytes after the last record are not read.
            dataCount = reader.ReadInt32();
            for (int index = 0; index < dataCount; index++)
            {
                TempcampScience tempcampscience = new TempcampScience();
                tempcampscience.ID = reader.ReadInt32();
                tempcampscience.EffectID = reader.ReadInt32();
                tempcampscience.UpBasic = reader.ReadSingle();
                tempcampscience.UpNum = reader.ReadSingle();

                m_data.Add(tempcampscience.ID, tempcampscience);
            }
        }
        return true;
    }

    /// <summary>
    /// Needs a prior successful load.
    /// </summary>
    public static List<int> GetAllKey()
    {
        List<int> keys = new List<int>(m_data.Keys); return keys;
    }
}
