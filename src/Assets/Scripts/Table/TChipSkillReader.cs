/*
 * Loads the "TChipSkill" table into a static dictionary keyed by ID, and Lookup loads it on the
 * first call. Each record holds five ints, a string and two floats, read in the written order
 * using the BinaryReader's little-endian and length-prefixed encodings.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class TChipSkillReader
{

    public static  int  dataCount;

    private static Dictionary<int, TChipSkill> m_data;
    public static TChipSkill Lookup(int key)
    {
        if(m_data == null)
        {
            if (!Load())
            {
                return null;
            }
        }

        TChipSkill  temp = null;

        m_data.TryGetValue(key, out temp);

        return temp;
    }

    public static bool Load()
    {
        byte[] bytes = TableBytesLoader.Load("TChipSkill");
        if (bytes == null)
        {
            return false;
        }
        using (MemoryStream msstream = new MemoryStream(bytes))
        using (BinaryReader reader = new BinaryReader(msstream))
        {
            m_data = new Dictionary<int, TChipSkill>();

            // Because Effect is a length-prefixed string, records vary in size and can only be
            // read in sequence; the leading int gives how many records to read.
            dataCount = reader.ReadInt32();
            for (int index = 0; index < dataCount; index++)
            {
                TChipSkill tchipskill = new TChipSkill();
                tchipskill.ID = reader.ReadInt32();
                tchipskill.Name = reader.ReadInt32();
                tchipskill.Introduce = reader.ReadInt32();
                tchipskill.Icon = reader.ReadInt32();
                tchipskill.Rarity = reader.ReadInt32();
                tchipskill.Effect = reader.ReadString();
                tchipskill.EffectNum = reader.ReadSingle();
                tchipskill.SkillUp = reader.ReadSingle();

                // Add throws on a duplicate ID, which aborts the load.
                m_data.Add(tchipskill.ID, tchipskill);
            }
        }
        return true;
    }

    public static List<int> GetAllKey()
    {
        List<int> keys = new List<int>(m_data.Keys); return keys;
    }
}
