/*
 * Loads the "InstancePortDifficulty" table into records keyed by ID. Lookup calls Load when the
 * dictionary is null. Load reads a count and then eight fields per record. GetAllKey returns the
 * loaded keys. The tower fields are kept as raw strings, and nothing here parses them further.
 */
using System.Collections.Generic;
using System.IO;

public class InstancePortDifficulty
{
    public int ID { get; set; }
    public int ResourcePointNum { get; set; }
    public string TowerTotalType { get; set; }
    public string TowerTotalLevel { get; set; }
    public string EachTowerBasicAtk { get; set; }
    public int FirstPassReward { get; set; }
    public int PassReward1 { get; set; }
    public int PassReward2 { get; set; }
}

public class InstancePortDifficultyReader
{
    public static int dataCount;
    static Dictionary<int, InstancePortDifficulty> m_data;

    public static InstancePortDifficulty Lookup(int key)
    {
        if (null == m_data && !Load())
            return null;

        InstancePortDifficulty v = null;
        m_data.TryGetValue(key, out v);
        return v;
    }

    public static bool Load()
    {
        var bytes = TableBytesLoader.Load("InstancePortDifficulty");
        if (bytes == null)
            return false;

        using (var stream = new MemoryStream(bytes))
        {
            using (var reader = new BinaryReader(stream))
            {
                m_data = new Dictionary<int, InstancePortDifficulty>();
                dataCount = reader.ReadInt32();
                for (int i = 0; i < dataCount; ++i)
                {
                    InstancePortDifficulty t = new InstancePortDifficulty();
                    t.ID = reader.ReadInt32();
                    t.ResourcePointNum = reader.ReadInt32();
                    // Three strings sit between two leading Int32s and three trailing Int32s, so
                    // the reward fields' offsets depend on the string lengths.
                    t.TowerTotalType = reader.ReadString();
                    t.TowerTotalLevel = reader.ReadString();
                    t.EachTowerBasicAtk = reader.ReadString();
                    t.FirstPassReward = reader.ReadInt32();
                    t.PassReward1 = reader.ReadInt32();
                    t.PassReward2 = reader.ReadInt32();
                    // Duplicate IDs throw and stop the load.
                    m_data.Add(t.ID, t);
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Does not load the table on its own.
    /// </summary>
    public static List<int> GetAllKey() { return new List<int>(m_data.Keys); }
}
