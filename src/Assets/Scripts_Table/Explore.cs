/*
 * Turns the "Explore" table bytes into Explore records keyed by ID. Lookup loads on demand, Load
 * parses a count followed by the records in field order, and GetAllKey lists the loaded IDs.
 */
using System.Collections.Generic;
using System.IO;

public class Explore
{
    public int ID { get; set; }
    public int Strength { get; set; }
    public string type1 { get; set; }
    public string value1 { get; set; }
    public string MoppingType { get; set; }
    public string MoppingValue { get; set; }
    public int Rare { get; set; }
}

public class ExploreReader
{
    public static int dataCount;
    static Dictionary<int, Explore> m_data;

    public static Explore Lookup(int key)
    {
        if (null == m_data && !Load())
            return null;

        Explore v = null;
        m_data.TryGetValue(key, out v);
        return v;
    }

    public static bool Load()
    {
        var bytes = TableBytesLoader.Load("Explore");
        if (bytes == null)
            return false;

        using (var stream = new MemoryStream(bytes))
        {
            using (var reader = new BinaryReader(stream))
            {
                m_data = new Dictionary<int, Explore>();
                dataCount = reader.ReadInt32();
                for (int i = 0; i < dataCount; ++i)
                {
                    Explore t = new Explore();
                    t.ID = reader.ReadInt32();
                    t.Strength = reader.ReadInt32();
                    // Four length-prefixed strings sit between the two leading Int32s and the
                    // trailing Rare, so Rare's offset depends on their lengths.
                    t.type1 = reader.ReadString();
                    t.value1 = reader.ReadString();
                    t.MoppingType = reader.ReadString();
                    t.MoppingValue = reader.ReadString();
                    t.Rare = reader.ReadInt32();
                    // Duplicate IDs make Add throw, ending the load.
                    m_data.Add(t.ID, t);
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Needs a prior Lookup or Load; it never loads the table itself.
    /// </summary>
    public static List<int> GetAllKey() { return new List<int>(m_data.Keys); }
}
