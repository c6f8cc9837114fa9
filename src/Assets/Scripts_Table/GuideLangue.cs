/*
 * Parses the "GuideLangue" table into records keyed by ID. Lookup loads on demand, Load reads a
 * count and then each record's five fields, and GetAllKey lists the keys.
 */
using System.Collections.Generic;
using System.IO;

public class GuideLangue
{
    public int ID { get; set; }
    public string ShowImg { get; set; }
    public int ImgState { get; set; }
    public int ImgPos { get; set; }
    public int Name { get; set; }
}

public class GuideLangueReader
{
    public static int dataCount;
    static Dictionary<int, GuideLangue> m_data;

    public static GuideLangue Lookup(int key)
    {
        if (null == m_data && !Load())
            return null;

        GuideLangue v = null;
        m_data.TryGetValue(key, out v);
        return v;
    }

    public static bool Load()
    {
        var bytes = TableBytesLoader.Load("GuideLangue");
        if (bytes == null)
            return false;

        using (var stream = new MemoryStream(bytes))
        {
            using (var reader = new BinaryReader(stream))
            {
                m_data = new Dictionary<int, GuideLangue>();
                dataCount = reader.ReadInt32();
                for (int i = 0; i < dataCount; ++i)
                {
                    GuideLangue t = new GuideLangue();
                    t.ID = reader.ReadInt32();
                    // ShowImg is a length-prefixed string placed right after ID, so the three
                    // following Int32s start at an offset that depends on its length.
                    t.ShowImg = reader.ReadString();
                    t.ImgState = reader.ReadInt32();
                    t.ImgPos = reader.ReadInt32();
                    t.Name = reader.ReadInt32();
                    // Duplicate IDs throw here.
                    m_data.Add(t.ID, t);
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Needs m_data to be loaded first.
    /// </summary>
    public static List<int> GetAllKey() { return new List<int>(m_data.Keys); }
}
