/*
 * Reads the "Help" table into Help records keyed by ID. Lookup loads it lazily, Load parses a
 * count and then four fields per record, and GetAllKey copies the loaded IDs.
 */
using System.Collections.Generic;
using System.IO;

public class Help
{
    public int ID { get; set; }
    public int RoomDescId { get; set; }
    public string attrIconId { get; set; }
    public string attrDescId { get; set; }
}

public class HelpReader
{
    public static int dataCount;
    static Dictionary<int, Help> m_data;

    public static Help Lookup(int key)
    {
        if (null == m_data && !Load())
            return null;

        Help v = null;
        m_data.TryGetValue(key, out v);
        return v;
    }

    public static bool Load()
    {
        var bytes = TableBytesLoader.Load("Help");
        if (bytes == null)
            return false;

        using (var stream = new MemoryStream(bytes))
        {
            using (var reader = new BinaryReader(stream))
            {
                m_data = new Dictionary<int, Help>();
                dataCount = reader.ReadInt32();
                for (int i = 0; i < dataCount; ++i)
                {
                    Help t = new Help();
                    t.ID = reader.ReadInt32();
                    t.RoomDescId = reader.ReadInt32();
                    // The two trailing strings are length-prefixed, so record sizes vary.
                    t.attrIconId = reader.ReadString();
                    t.attrDescId = reader.ReadString();
                    // A repeated ID throws from Add.
                    m_data.Add(t.ID, t);
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Throws if called before any load.
    /// </summary>
    public static List<int> GetAllKey() { return new List<int>(m_data.Keys); }
}
