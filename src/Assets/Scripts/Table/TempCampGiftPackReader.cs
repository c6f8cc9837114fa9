/*
 * Loads the "TempCampGiftPack" table into a static dictionary keyed by ID and returns records by
 * ID, loading on the first Lookup. Each record is three ints, a float Price, a string ArticleTypes
 * and then twelve int ArticleNumber fields. The reads must follow this order because the data
 * carries nothing but the values themselves.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class TempCampGiftPackReader
{

    public static  int  dataCount;

    private static Dictionary<int, TempCampGiftPack> m_data;
    /// <summary>
    /// Returns null if the table bytes are unavailable or if no record has the ID.
    /// </summary>
    public static TempCampGiftPack Lookup(int key)
    {
        if(m_data == null)
        {
            if (!Load())
            {
                return null;
            }
        }

        TempCampGiftPack  temp = null;

        m_data.TryGetValue(key, out temp);

        return temp;
    }

    public static bool Load()
    {
        byte[] bytes = TableBytesLoader.Load("TempCampGiftPack");
        if (bytes == null)
        {
            return false;
        }
        using (MemoryStream msstream = new MemoryStream(bytes))
        using (BinaryReader reader = new BinaryReader(msstream))
        {
            m_data = new Dictionary<int, TempCampGiftPack>();

            // After the 4-byte count, each record is 16 fixed bytes, then the length-prefixed
            // ArticleTypes string, then 48 bytes of ints.
            dataCount = reader.ReadInt32();
            for (int index = 0; index < dataCount; index++)
            {
                TempCampGiftPack tempcampgiftpack = new TempCampGiftPack();
                tempcampgiftpack.ID = reader.ReadInt32();
                tempcampgiftpack.CommodityID = reader.ReadInt32();
                tempcampgiftpack.Level = reader.ReadInt32();
                tempcampgiftpack.Price = reader.ReadSingle();
                // The string's length prefix decides where ArticleNumber1 starts, so the prefix
                // must match the string's real length or every later field is read from the wrong
                // position.
                tempcampgiftpack.ArticleTypes = reader.ReadString();
                tempcampgiftpack.ArticleNumber1 = reader.ReadInt32();
                tempcampgiftpack.ArticleNumber2 = reader.ReadInt32();
                tempcampgiftpack.ArticleNumber3 = reader.ReadInt32();
                tempcampgiftpack.ArticleNumber4 = reader.ReadInt32();
                tempcampgiftpack.ArticleNumber5 = reader.ReadInt32();
                tempcampgiftpack.ArticleNumber6 = reader.ReadInt32();
                tempcampgiftpack.ArticleNumber7 = reader.ReadInt32();
                tempcampgiftpack.ArticleNumber8 = reader.ReadInt32();
                tempcampgiftpack.ArticleNumber9 = reader.ReadInt32();
                tempcampgiftpack.ArticleNumber10 = reader.ReadInt32();
                tempcampgiftpack.ArticleNumber11 = reader.ReadInt32();
                tempcampgiftpack.ArticleNumber12 = reader.ReadInt32();

                m_data.Add(tempcampgiftpack.ID, tempcampgiftpack);
            }
        }
        return true;
    }

    /// <summary>
    /// Returns a separate copy of the keys.
    /// </summary>
    public static List<int> GetAllKey()
    {
        List<int> keys = new List<int>(m_data.Keys); return keys;
    }
}
