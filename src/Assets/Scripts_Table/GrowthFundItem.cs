/*
 * Parses the "GrowthFundItem" table into records keyed by ID and exposes them through static
 * lookups. Lookup loads lazily, Load reads a count and then ten Int32 fields per record, and
 * GetAllKey copies the key set.
 */
using System.Collections.Generic;
using System.IO;

public class GrowthFundItem
{
    public int ID { get; set; }
    public int Phase { get; set; }
    public int Type { get; set; }
    public int Level { get; set; }
    public int FreeTypeOne { get; set; }
    public int FreeNumOne { get; set; }
    public int FreeTypeTwo { get; set; }
    public int FreeNumTwo { get; set; }
    public int FreeTypeThree { get; set; }
    public int FreeNumThree { get; set; }
}

public class GrowthFundItemReader
{
    public static int dataCount;
    static Dictionary<int, GrowthFundItem> m_data;

    public static GrowthFundItem Lookup(int key)
    {
        if (null == m_data && !Load())
            return null;

        GrowthFundItem v = null;
        m_data.TryGetValue(key, out v);
        return v;
    }

    public static bool Load()
    {
        var bytes = TableBytesLoader.Load("GrowthFundItem");
        if (bytes == null)
            return false;

        using (var stream = new MemoryStream(bytes))
        {
            using (var reader = new BinaryReader(stream))
            {
                m_data = new Dictionary<int, GrowthFundItem>();
                dataCount = reader.ReadInt32();
                for (int i = 0; i < dataCount; ++i)
                {
                    // Every field is an Int32, so a record is exactly 40 bytes and a table of N
                    // records is 4 + 40N bytes. For example, 5 records take 204 bytes.
                    GrowthFundItem t = new GrowthFundItem();
                    t.ID = reader.ReadInt32();
                    t.Phase = reader.ReadInt32();
                    t.Type = reader.ReadInt32();
                    t.Level = reader.ReadInt32();
                    // The three free rewards are read as type/number pairs: type first, then
                    // number.
                    t.FreeTypeOne = reader.ReadInt32();
                    t.FreeNumOne = reader.ReadInt32();
                    t.FreeTypeTwo = reader.ReadInt32();
                    t.FreeNumTwo = reader.ReadInt32();
                    t.FreeTypeThree = reader.ReadInt32();
                    t.FreeNumThree = reader.ReadInt32();
                    // A repeated ID throws here.
                    m_data.Add(t.ID, t);
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Does not load the table.
    /// </summary>
    public static List<int> GetAllKey() { return new List<int>(m_data.Keys); }
}
