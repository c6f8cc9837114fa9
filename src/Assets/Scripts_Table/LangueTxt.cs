/*
 * Reads the "LangueTxt" table into LangueTxt records keyed by ID. Lookup loads it on demand, Load
 * parses a count and then each record's ID followed by eight string-and-float pairs, and GetAllKey
 * copies the loaded IDs. Each string is read right before its float, in the fixed order CN, EN,
 * ES, PT, DE, FR, JP, KR.
 */
using System.Collections.Generic;
using System.IO;

public class LangueTxt
{
    public int ID { get; set; }
    public string CN { get; set; }
    public float CNsize { get; set; }
    public string EN { get; set; }
    public float ENsize { get; set; }
    public string ES { get; set; }
    public float ESsize { get; set; }
    public string PT { get; set; }
    public float PTsize { get; set; }
    public string DE { get; set; }
    public float Desize { get; set; }
    public string FR { get; set; }
    public float Frsize { get; set; }
    public string JP { get; set; }
    public float Jpsize { get; set; }
    public string KR { get; set; }
    public float Krsize { get; set; }
}

public class LangueTxtReader
{
    public static int dataCount;
    static Dictionary<int, LangueTxt> m_data;

    public static LangueTxt Lookup(int key)
    {
        if (null == m_data && !Load())
            return null;

        LangueTxt v = null;
        m_data.TryGetValue(key, out v);
        return v;
    }

    public static bool Load()
    {
        var bytes = TableBytesLoader.Load("LangueTxt");
        if (bytes == null)
            return false;

        using (var stream = new MemoryStream(bytes))
        {
            using (var reader = new BinaryReader(stream))
            {
                m_data = new Dictionary<int, LangueTxt>();
                dataCount = reader.ReadInt32();
                for (int i = 0; i < dataCount; ++i)
                {
                    // Record size is 4 bytes for ID plus, for each of the eight pairs, a
                    // length-prefixed string and a 4-byte float. For example, with every string
                    // "hi" in UTF-8, a record takes 4 + 8 × (3 + 4) = 60 bytes.
                    LangueTxt t = new LangueTxt();
                    t.ID = reader.ReadInt32();
                    t.CN = reader.ReadString();
                    t.CNsize = reader.ReadSingle();
                    t.EN = reader.ReadString();
                    t.ENsize = reader.ReadSingle();
                    t.ES = reader.ReadString();
                    t.ESsize = reader.ReadSingle();
                    t.PT = reader.ReadString();
                    t.PTsize = reader.ReadSingle();
                    t.DE = reader.ReadString();
                    t.Desize = reader.ReadSingle();
                    t.FR = reader.ReadString();
                    t.Frsize = reader.ReadSingle();
                    t.JP = reader.ReadString();
                    t.Jpsize = reader.ReadSingle();
                    t.KR = reader.ReadString();
                    t.Krsize = reader.ReadSingle();
                    // A repeated ID throws here.
                    m_data.Add(t.ID, t);
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Needs a prior load.
    /// </summary>
    public static List<int> GetAllKey() { return new List<int>(m_data.Keys); }
}
