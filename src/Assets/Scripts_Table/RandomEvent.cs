/*
 * Loads the "RandomEvent" table into RandomEvent records keyed by ID. Lookup triggers Load while
 * the dictionary is null. Load reads a count and then nine Int32s, one string and one float per
 * record. GetAllKey copies the loaded IDs. Nothing here uses weight to pick events; it is stored
 * only as read.
 */
using System.Collections.Generic;
using System.IO;

public class RandomEvent
{
    public int ID { get; set; }
    public int mainDescId { get; set; }
    public int choice1_DescId { get; set; }
    public int choice2_DescId { get; set; }
    public int choice3_DescId { get; set; }
    public int choice1_EndDescId { get; set; }
    public int choice2_EndDescId { get; set; }
    public int choice3_EndDescId { get; set; }
    public int rewardType { get; set; }
    public string rewardLevel { get; set; }
    public float weight { get; set; }
}

public class RandomEventReader
{
    public static int dataCount;
    static Dictionary<int, RandomEvent> m_data;

    public static RandomEvent Lookup(int key)
    {
        if (null == m_data && !Load())
            return null;

        RandomEvent v = null;
        m_data.TryGetValue(key, out v);
        return v;
    }

    public static bool Load()
    {
        var bytes = TableBytesLoader.Load("RandomEvent");
        if (bytes == null)
            return false;

        using (var stream = new MemoryStream(bytes))
        {
            using (var reader = new BinaryReader(stream))
            {
                m_data = new Dictionary<int, RandomEvent>();
                dataCount = reader.ReadInt32();
                for (int i = 0; i < dataCount; ++i)
                {
                    // With rewardLevel "3", a record is 36 bytes of Int32s, 2 bytes for the string
                    // (1 length byte and 1 character) and 4 bytes for weight, 42 bytes in all.
                    RandomEvent t = new RandomEvent();
                    t.ID = reader.ReadInt32();
                    t.mainDescId = reader.ReadInt32();
                    t.choice1_DescId = reader.ReadInt32();
                    t.choice2_DescId = reader.ReadInt32();
                    t.choice3_DescId = reader.ReadInt32();
                    t.choice1_EndDescId = reader.ReadInt32();
                    t.choice2_EndDescId = reader.ReadInt32();
                    t.choice3_EndDescId = reader.ReadInt32();
                    t.rewardType = reader.ReadInt32();
                    // rewardLevel is the only string and comes after all nine Int32s, so weight's
                    // offset depends on its length.
                    t.rewardLevel = reader.ReadString();
                    t.weight = reader.ReadSingle();
                    // A repeated ID makes Add throw.
                    m_data.Add(t.ID, t);
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Does not load the table; it throws if m_data is still null.
    /// </summary>
    public static List<int> GetAllKey() { return new List<int>(m_data.Keys); }
}
