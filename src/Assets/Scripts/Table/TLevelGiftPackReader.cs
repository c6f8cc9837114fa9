/*
 * Loads the "TLevelGiftPack" table into a static dictionary keyed by ID, filled on the first
 * Lookup. Each record reads three ints, a float, a string, five ints and a final string, so the
 * field order here must match the writer exactly.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class TLevelGiftPackReader
{

    public static  int  dataCount;

    private static Dictionary<int, TLevelGiftPack> m_data;
    public static TLevelGiftPack Lookup(int key)
    {
        // Null means no load has succeeded yet. A null byte buffer keeps it null, so a later call
        // retries.
        if(m_data == null)
        {
            if (!Load())
            {
                return null;
            }
        }

        TLevelGiftPack  temp = null;

        // An unknown ID leaves temp null.
        m_data.TryGetValue(key, out temp);

        return temp;
    }

    public static bool Load()
    {
        byte[] bytes = TableBytesLoader.Load("TLevelGiftPack");
        if (bytes == null)
        {
            return false;
        }
        using (MemoryStream msstream = new MemoryStream(bytes))
        using (BinaryReader reader = new BinaryReader(msstream))
        {
            m_data = new Dictionary<int, TLevelGiftPack>();

            dataCount = reader.ReadInt32();
            for (int index = 0; index < dataCount; index++)
            {
                TLevelGiftPack tlevelgiftpack = new TLevelGiftPack();
                tlevelgiftpack.ID = reader.ReadInt32();
                tlevelgiftpack.CommodityID = reader.ReadInt32();
                tlevelgiftpack.Level = reader.ReadInt32();
                tlevelgiftpack.Price = reader.ReadSingle();
                // ArticleTypes and ArticleNumber6 are length-prefixed strings, unlike
                // ArticleNumber1 to 5, so records vary in length.
                tlevelgiftpack.ArticleTypes = reader.ReadString();
                tlevelgiftpack.ArticleNumber1 = reader.ReadInt32();
                tlevelgiftpack.ArticleNumber2 = reader.ReadInt32();
                tlevelgiftpack.ArticleNumber3 = reader.ReadInt32();
                tlevelgiftpack.ArticleNumber4 = reader.ReadInt32();
                tlevelgiftpack.ArticleNumber5 = reader.ReadInt32();
                tlevelgiftpack.ArticleNumber6 = reader.ReadString();

                m_data.Add(tlevelgiftpack.ID, tlevelgiftpack);
            }
        }
        return true;
    }

    /// <summary>
    /// Needs a loaded table and copies the keys into a new list.
    /// </summary>
    public static List<int> GetAllKey()
    {
        List<int> keys = new List<int>(m_data.Keys); return keys;
    }
}
