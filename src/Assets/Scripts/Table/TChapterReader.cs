/*
 * Reads the "TChapter" table into a static dictionary keyed by ID, loaded lazily by the first
 * Lookup. Records mix ints, floats and length-prefixed strings, so fields must be read in exactly
 * the order they were written; reordering any read shifts every later field and record.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class TChapterReader
{

    public static  int  dataCount;

    private static Dictionary<int, TChapter> m_data;
    public static TChapter Lookup(int key)
    {
        // A null dictionary means no load has succeeded yet. A failed load leaves it null, so the
        // next call tries again.
        if(m_data == null)
        {
            if (!Load())
            {
                return null;
            }
        }

        TChapter  temp = null;

        // TryGetValue sets temp to null for an unknown key, so callers get null rather than an
        // exception.
        m_data.TryGetValue(key, out temp);

        return temp;
    }

    public static bool Load()
    {
        byte[] bytes = TableBytesLoader.Load("TChapter");
        if (bytes == null)
        {
            return false;
        }
        using (MemoryStream msstream = new MemoryStream(bytes))
        using (BinaryReader reader = new BinaryReader(msstream))
        {
            m_data = new Dictionary<int, TChapter>();

            dataCount = reader.ReadInt32();
            for (int index = 0; index < dataCount; index++)
            {
                TChapter tchapter = new TChapter();
                tchapter.ID = reader.ReadInt32();
                tchapter.ChapterID = reader.ReadInt32();
                tchapter.FeaturesID = reader.ReadInt32();
                tchapter.FeaturesNum = reader.ReadSingle();
                tchapter.Target = reader.ReadInt32();
                tchapter.TargetNum = reader.ReadSingle();
                tchapter.Time = reader.ReadSingle();
                tchapter.RefreshDot = reader.ReadInt32();
                tchapter.ZombieID = reader.ReadInt32();
                tchapter.Strength = reader.ReadSingle();
                tchapter.Award1 = reader.ReadInt32();
                tchapter.AwardNum1 = reader.ReadString();
                tchapter.Award2 = reader.ReadInt32();
                tchapter.AwardNum2 = reader.ReadString();

                // Add throws on a repeated ID, so the table must hold unique IDs.
                m_data.Add(tchapter.ID, tchapter);
            }
        }
        return true;
    }

    public static List<int> GetAllKey()
    {
        List<int> keys = new List<int>(m_data.Keys); return keys;
    }
}
