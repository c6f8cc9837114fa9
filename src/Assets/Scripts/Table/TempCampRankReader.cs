/*
 * Reads the "TempCampRank" table into a static ID-keyed dictionary; each record is an int ID plus
 * the strings IdList and AwardList. Lookup loads the table on first use, while GetAllKey assumes
 * it is already loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class TempCampRankReader
{

    public static  int  dataCount;

    private static Dictionary<int, TempCampRank> m_data;
    public static TempCampRank Lookup(int key)
    {
        if(m_data == null)
        {
            if (!Load())
            {
                return null;
            }
        }

        TempCampRank  temp = null;

        m_data.TryGetValue(key, out temp);

        return temp;
    }

    public static bool Load()
    {
        byte[] bytes = TableBytesLoader.Load("TempCampRank");
        if (bytes == null)
        {
            return false;
        }
        using (MemoryStream msstream = new MemoryStream(bytes))
        using (BinaryReader reader = new BinaryReader(msstream))
        {
            m_data = new Dictionary<int, TempCampRank>();

            // Records vary in length because both strings carry their own length prefix, so they
            // must be read one after another starting from the count.
            dataCount = reader.ReadInt32();
            for (int index = 0; index < dataCount; index++)
            {
                TempCampRank tempcamprank = new TempCampRank();
                tempcamprank.ID = reader.ReadInt32();
                tempcamprank.IdList = reader.ReadString();
                tempcamprank.AwardList = reader.ReadString();

                // Duplicate IDs make Add throw.
                m_data.Add(tempcamprank.ID, tempcamprank);
            }
        }
        return true;
    }

    public static List<int> GetAllKey()
    {
        List<int> keys = new List<int>(m_data.Keys); return keys;
    }
}
