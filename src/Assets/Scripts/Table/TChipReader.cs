/*
 * Reads the "TChip" table, seven int fields per record, into a static ID-keyed dictionary that
 * Lookup fills on first use. GetAllKey does not load anything itself and needs a prior successful
 * Load.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class TChipReader
{

    public static  int  dataCount;

    private static Dictionary<int, TChip> m_data;
    /// <summary>
    /// Returns null either when the table bytes cannot be obtained or when the ID is absent.
    /// </summary>
    public static TChip Lookup(int key)
    {
        if(m_data == null)
        {
            if (!Load())
            {
                return null;
            }
        }

        TChip  temp = null;

        m_data.TryGetValue(key, out temp);

        return temp;
    }

    public static bool Load()
    {
        byte[] bytes = TableBytesLoader.Load("TChip");
        if (bytes == null)
        {
            return false;
        }
        using (MemoryStream msstream = new MemoryStream(bytes))
        using (BinaryReader reader = new BinaryReader(msstream))
        {
            // Load creates a fresh dictionary on every call, so reloading replaces the earlier
            // records instead of merging with them.
            m_data = new Dictionary<int, TChip>();

            dataCount = reader.ReadInt32();
            for (int index = 0; index < dataCount; index++)
            {
                TChip tchip = new TChip();
                tchip.ID = reader.ReadInt32();
                tchip.Name = reader.ReadInt32();
                tchip.Introduce = reader.ReadInt32();
                tchip.Rarity = reader.ReadInt32();
                tchip.Skill1 = reader.ReadInt32();
                tchip.Skill2 = reader.ReadInt32();
                tchip.Skill3 = reader.ReadInt32();

                m_data.Add(tchip.ID, tchip);
            }
        }
        return true;
    }

    public static List<int> GetAllKey()
    {
        List<int> keys = new List<int>(m_data.Keys); return keys;
    }
}
