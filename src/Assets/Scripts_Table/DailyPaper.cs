/*
 * Turns the bytes of the "DailyPaper" table into DailyPaper records held in a static dictionary
 * keyed by ID. DailyPaperReader.Lookup loads the table on first use. Load reads an Int32 record
 * count and then that many records, field by field. GetAllKey copies out the loaded IDs. The order
 * of reads in Load must match the order in which the bytes were written, because nothing in the
 * data marks where one field ends and the next begins.
 */
using System.Collections.Generic;
using System.IO;

public class DailyPaper
{
    public int ID { get; set; }
    public int Type { get; set; }
    public string TextIDs { get; set; }
    public string TextIDsTyp1 { get; set; }
    public string TextIDsTyp2 { get; set; }
    public string TextIDsTyp3 { get; set; }
    public string TextIDsTyp4 { get; set; }
    public string TextIDsTyp5 { get; set; }
    public string TextIDsTyp6 { get; set; }
    public string TextIDsTyp7 { get; set; }
    public string TextIDsTyp8 { get; set; }
}

public class DailyPaperReader
{
    public static int dataCount;
    static Dictionary<int, DailyPaper> m_data;

    /// <summary>
    /// Returns null when the table cannot be loaded and also when the key is absent. After a failed
    /// load m_data stays null, so the next call tries Load again.
    /// </summary>
    public static DailyPaper Lookup(int key)
    {
        if (null == m_data && !Load())
            return null;

        DailyPaper v = null;
        m_data.TryGetValue(key, out v);
        return v;
    }

    public static bool Load()
    {
        var bytes = TableBytesLoader.Load("DailyPaper");
        if (bytes == null)
            return false;

        using (var stream = new MemoryStream(bytes))
        {
            using (var reader = new BinaryReader(stream))
            {
                // The dictionary is created before any record is read, so a repeated call to Load
                // replaces the whole table instead of adding to it.
                m_data = new Dictionary<int, DailyPaper>();
                dataCount = reader.ReadInt32();
                for (int i = 0; i < dataCount; ++i)
                {
                    DailyPaper t = new DailyPaper();
                    t.ID = reader.ReadInt32();
                    t.Type = reader.ReadInt32();
                    // BinaryReader strings carry a length prefix, so a record has no fixed size: 8
                    // bytes for ID and Type, then nine variable-length strings.
                    t.TextIDs = reader.ReadString();
                    t.TextIDsTyp1 = reader.ReadString();
                    t.TextIDsTyp2 = reader.ReadString();
                    t.TextIDsTyp3 = reader.ReadString();
                    t.TextIDsTyp4 = reader.ReadString();
                    t.TextIDsTyp5 = reader.ReadString();
                    t.TextIDsTyp6 = reader.ReadString();
                    t.TextIDsTyp7 = reader.ReadString();
                    t.TextIDsTyp8 = reader.ReadString();
                    m_data.Add(t.ID, t);
                }
            }
        }

        return true;
    }

    public static List<int> GetAllKey() { return new List<int>(m_data.Keys); }
}
