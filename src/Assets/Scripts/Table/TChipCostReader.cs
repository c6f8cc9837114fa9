/*
 * Loads the "TChipCost" table of fixed-size integer records into a static dictionary keyed by ID.
 * Lookup loads it on first use and returns null for unknown IDs or when no bytes are available.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class TChipCostReader
{

    public static  int  dataCount;

    private static Dictionary<int, TChipCost> m_data;
    public static TChipCost Lookup(int key)
    {
        if(m_data == null)
        {
            if (!Load())
            {
                return null;
            }
        }

        TChipCost  temp = null;

        m_data.TryGetValue(key, out temp);

        return temp;
    }

    public static bool Load()
    {
        byte[] bytes = TableBytesLoader.Load("TChipCost");
        if (bytes == null)
        {
            return false;
        }
        using (MemoryStream msstream = new MemoryStream(bytes))
        using (BinaryReader reader = new BinaryReader(msstream))
        {
            m_data = new Dictionary<int, TChipCost>();

            // Each record is seven 4-byte ints, or 28 bytes, so a count of 3 needs 4 + 84 = 88
            // bytes; a shorter buffer makes the reader throw.
            dataCount = reader.ReadInt32();
            for (int index = 0; index < dataCount; index++)
            {
                TChipCost tchipcost = new TChipCost();
                tchipcost.ID = reader.ReadInt32();
                tchipcost.SS = reader.ReadInt32();
                tchipcost.SSUp = reader.ReadInt32();
                tchipcost.SR = reader.ReadInt32();
                tchipcost.SRUp = reader.ReadInt32();
                tchipcost.SSR = reader.ReadInt32();
                tchipcost.SSRUp = reader.ReadInt32();

                m_data.Add(tchipcost.ID, tchipcost);
            }
        }
        return true;
    }

    /// <summary>
    /// Copies the keys into a new list, so the caller can change the list without touching the
    /// table.
    /// </summary>
    public static List<int> GetAllKey()
    {
        List<int> keys = new List<int>(m_data.Keys); return keys;
    }
}
