/*
 * Reads the "GrowthFundShopInfo" table into records keyed by ID. Lookup loads it on first use,
 * Load parses a count and then the records, and GetAllKey lists the loaded IDs.
 */
using System.Collections.Generic;
using System.IO;

public class GrowthFundShopInfo
{
    public int ID { get; set; }
    public int ShopIDOne { get; set; }
    public float ShopPriceOne { get; set; }
    public int ShopIDTwo { get; set; }
    public float ShopPriceTwo { get; set; }
    public int StartID { get; set; }
    public int EndID { get; set; }
}

public class GrowthFundShopInfoReader
{
    public static int dataCount;
    static Dictionary<int, GrowthFundShopInfo> m_data;

    public static GrowthFundShopInfo Lookup(int key)
    {
        if (null == m_data && !Load())
            return null;

        GrowthFundShopInfo v = null;
        m_data.TryGetValue(key, out v);
        return v;
    }

    public static bool Load()
    {
        var bytes = TableBytesLoader.Load("GrowthFundShopInfo");
        if (bytes == null)
            return false;

        using (var stream = new MemoryStream(bytes))
        {
            using (var reader = new BinaryReader(stream))
            {
                m_data = new Dictionary<int, GrowthFundShopInfo>();
                dataCount = reader.ReadInt32();
                for (int i = 0; i < dataCount; ++i)
                {
                    // A record is fixed at 28 bytes: five Int32s and two floats. For example, 2
                    // records make a 60-byte table including the 4-byte count.
                    GrowthFundShopInfo t = new GrowthFundShopInfo();
                    t.ID = reader.ReadInt32();
                    t.ShopIDOne = reader.ReadInt32();
                    // Each shop price is a float read right after its Int32 shop ID. The two pairs
                    // alternate Int32 and float, so the read order matters.
                    t.ShopPriceOne = reader.ReadSingle();
                    t.ShopIDTwo = reader.ReadInt32();
                    t.ShopPriceTwo = reader.ReadSingle();
                    t.StartID = reader.ReadInt32();
                    t.EndID = reader.ReadInt32();
                    // Duplicate IDs throw from Add.
                    m_data.Add(t.ID, t);
                }
            }
        }

        return true;
    }

    public static List<int> GetAllKey() { return new List<int>(m_data.Keys); }
}
