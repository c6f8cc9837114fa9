/*
 * Parses the "DailyPaperRandomEvent" table into records keyed by ID and serves them through static
 * methods. Lookup loads the table lazily on its first call. Load reads an Int32 count and then
 * each record's twelve fields in declaration order. GetAllKey lists the IDs currently loaded.
 * Every read in Load advances the same stream, so adding, removing or reordering a field shifts
 * every field and record that follows it.
 */
using System.Collections.Generic;
using System.IO;

public class DailyPaperRandomEvent
{
    public int ID { get; set; }
    public int Type { get; set; }
    public string LogTextIDs { get; set; }
    public string RandomEventTextIDs { get; set; }
    public string OptionOneTextIDs { get; set; }
    public string OptionTwoTextIDs { get; set; }
    public int RewardType1 { get; set; }
    public float RewardValue1 { get; set; }
    public string ReplyOneTextIDs { get; set; }
    public string ReplyTwoTextIDs { get; set; }
    public int RewardType2 { get; set; }
    public float RewardValue2 { get; set; }
}

public class DailyPaperRandomEventReader
{
    public static int dataCount;
    static Dictionary<int, DailyPaperRandomEvent> m_data;

    public static DailyPaperRandomEvent Lookup(int key)
    {
        if (null == m_data && !Load())
            return null;

        DailyPaperRandomEvent v = null;
        m_data.TryGetValue(key, out v);
        return v;
    }

    /// <summary>
    /// Returns false only when no bytes come back. Short or malformed data throws from BinaryReader
    /// instead, and a repeated ID throws from Dictionary.Add.
    /// </summary>
    public static bool Load()
    {
        var bytes = TableBytesLoader.Load("DailyPaperRandomEvent");
        if (bytes == null)
            return false;

        using (var stream = new MemoryStream(bytes))
        {
            using (var reader = new BinaryReader(stream))
            {
                m_data = new Dictionary<int, DailyPaperRandomEvent>();
                dataCount = reader.ReadInt32();
                for (int i = 0; i < dataCount; ++i)
                {
                    DailyPaperRandomEvent t = new DailyPaperRandomEvent();
                    t.ID = reader.ReadInt32();
                    t.Type = reader.ReadInt32();
                    t.LogTextIDs = reader.ReadString();
                    t.RandomEventTextIDs = reader.ReadString();
                    t.OptionOneTextIDs = reader.ReadString();
                    t.OptionTwoTextIDs = reader.ReadString();
                    // Each reward is an Int32 type read right before a 4-byte float value.
                    // Swapping the ReadInt32 and ReadSingle calls would still consume 4 bytes
                    // each, but both values would be misread.
                    t.RewardType1 = reader.ReadInt32();
                    t.RewardValue1 = reader.ReadSingle();
                    t.ReplyOneTextIDs = reader.ReadString();
                    t.ReplyTwoTextIDs = reader.ReadString();
                    // The second reward pair comes after two more length-prefixed strings, so its
                    // byte offset changes with the length of the reply texts.
                    t.RewardType2 = reader.ReadInt32();
                    t.RewardValue2 = reader.ReadSingle();
                    m_data.Add(t.ID, t);
                }
            }
        }

        return true;
    }

    public static List<int> GetAllKey() { return new List<int>(m_data.Keys); }
}
