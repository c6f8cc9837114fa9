/*
 * Parses the "Prosperity" table into records keyed by Id. Lookup loads the table the first time,
 * Load reads a count and then four Int32s per record, and GetAllKey returns the loaded keys.
 */
using System.Collections.Generic;
using System.IO;

public class Prosperity
{
    public int Id { get; set; }
    public int Num { get; set; }
    public int awardType { get; set; }
    public int awardNum { get; set; }
}

public class ProsperityReader
{
    public static int dataCount;
    static Dictionary<int, Prosperity> m_data;

    public static Prosperity Lookup(int key)
    {
        if (null == m_data && !Load())
            return null;

        Prosperity v = null;
        m_data.TryGetValue(key, out v);
        return v;
    }

    public static bool Load()
    {
        var bytes = TableBytesLoader.Load("Prosperity");
        if (bytes == null)
            return false;

        using (var stream = new MemoryStream(bytes))
        {
            using (var reader = new BinaryReader(stream))
            {
                m_data = new Dictionary<int, Prosperity>();
                dataCount = reader.ReadInt32();
                for (int i = 0; i < dataCount; ++i)
                {
                    // Each record is exactly 16 bytes, so N records take 4 + 16N bytes. For
                    // example, 10 records take 164 bytes.
                    Prosperity t = new Prosperity();
                    t.Id = reader.ReadInt32();
                    t.Num = reader.ReadInt32();
                    t.awardType = reader.ReadInt32();
                    t.awardNum = reader.ReadInt32();
                    // Duplicate Ids throw from Add.
                    m_data.Add(t.Id, t);
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Throws if the table has not been loaded.
    /// </summary>
    public static List<int> GetAllKey() { return new List<int>(m_data.Keys); }
}
