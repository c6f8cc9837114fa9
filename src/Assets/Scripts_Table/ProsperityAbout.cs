/*
 * Reads the "ProsperityAbout" table into records keyed by Id. Lookup loads on demand, Load reads a
 * count and then two Int32s per record, and GetAllKey lists the keys.
 */
using System.Collections.Generic;
using System.IO;

public class ProsperityAbout
{
    public int Id { get; set; }
    public int Num { get; set; }
}

public class ProsperityAboutReader
{
    public static int dataCount;
    static Dictionary<int, ProsperityAbout> m_data;

    public static ProsperityAbout Lookup(int key)
    {
        if (null == m_data && !Load())
            return null;

        ProsperityAbout v = null;
        m_data.TryGetValue(key, out v);
        return v;
    }

    public static bool Load()
    {
        var bytes = TableBytesLoader.Load("ProsperityAbout");
        if (bytes == null)
            return false;

        using (var stream = new MemoryStream(bytes))
        {
            using (var reader = new BinaryReader(stream))
            {
                m_data = new Dictionary<int, ProsperityAbout>();
                dataCount = reader.ReadInt32();
                for (int i = 0; i < dataCount; ++i)
                {
                    // Each record is 8 bytes, so 3 records make a 28-byte table including the
                    // count.
                    ProsperityAbout t = new ProsperityAbout();
                    t.Id = reader.ReadInt32();
                    t.Num = reader.ReadInt32();
                    // A repeated Id throws.
                    m_data.Add(t.Id, t);
                }
            }
        }

        return true;
    }

    public static List<int> GetAllKey() { return new List<int>(m_data.Keys); }
}
