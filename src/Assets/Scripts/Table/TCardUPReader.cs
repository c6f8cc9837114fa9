/*
 * Loads the "TCardUP" binary table into a static dictionary keyed by ID and serves lookups from
 * it. Lookup triggers Load on first use, but GetAllKey reads the dictionary directly, so Load or a
 * Lookup must have succeeded before GetAllKey is called.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class TCardUPReader
{

    public static  int  dataCount;

    private static Dictionary<int, TCardUP> m_data;
    public static TCardUP Lookup(int key)
    {
        if(m_data == null)
        {
            if (!Load())
            {
                return null;
            }
        }

        TCardUP  temp = null;

        m_data.TryGetValue(key, out temp);

        return temp;
    }

    public static bool Load()
    {
        byte[] bytes = TableBytesLoader.Load("TCardUP");
        if (bytes == null)
        {
            return false;
        }
        using (MemoryStream msstream = new MemoryStream(bytes))
        using (BinaryReader reader = new BinaryReader(msstream))
        {
            m_data = new Dictionary<int, TCardUP>();

            // The header is a 4-byte record count, and each record is then 12 bytes (int ID, float
            // HP, float Atk), so a table with two records is 28 bytes.
            dataCount = reader.ReadInt32();
            for (int index = 0; index < dataCount; index++)
            {
                TCardUP tcardup = new TCardUP();
                tcardup.ID = reader.ReadInt32();
                tcardup.HP = reader.ReadSingle();
                tcardup.Atk = reader.ReadSingle();

                m_data.Add(tcardup.ID, tcardup);
            }
        }
        return true;
    }

    public static List<int> GetAllKey()
    {
        List<int> keys = new List<int>(m_data.Keys); return keys;
    }
}
