/*
 * Loads the "InstancePortZombie" table into records keyed by ID. Lookup loads lazily, and Load
 * reads a count and then sixteen fields per record: four Int32s, eight floats and four strings,
 * interleaved. GetAllKey lists the loaded IDs. The list-like columns stay as raw strings, and
 * nothing here splits them.
 */
using System.Collections.Generic;
using System.IO;

public class InstancePortZombie
{
    public int ID { get; set; }
    public int StrengthID { get; set; }
    public int WavePicking { get; set; }
    public float StartTime { get; set; }
    public float ContinueTime { get; set; }
    public string ZombieRefreshTimeInterval { get; set; }
    public string ZombieRefreshPointChance { get; set; }
    public float ZombieHPIntensity { get; set; }
    public float ZombieATKIntensity { get; set; }
    public float ZombieSpeedIntensity { get; set; }
    public string ZombieIDs { get; set; }
    public string ZombieIDGenerates { get; set; }
    public float NormalDropProbability { get; set; }
    public float EliteDropProbability { get; set; }
    public int BossID { get; set; }
    public float BossAppearTime { get; set; }
}

public class InstancePortZombieReader
{
    public static int dataCount;
    static Dictionary<int, InstancePortZombie> m_data;

    /// <summary>
    /// Returns null both for a missing key and for a failed load. A later call retries Load only
    /// while m_data is null.
    /// </summary>
    public static InstancePortZombie Lookup(int key)
    {
        if (null == m_data && !Load())
            return null;

        InstancePortZombie v = null;
        m_data.TryGetValue(key, out v);
        return v;
    }

    public static bool Load()
    {
        var bytes = TableBytesLoader.Load("InstancePortZombie");
        if (bytes == null)
            return false;

        using (var stream = new MemoryStream(bytes))
        {
            using (var reader = new BinaryReader(stream))
            {
                m_data = new Dictionary<int, InstancePortZombie>();
                dataCount = reader.ReadInt32();
                for (int i = 0; i < dataCount; ++i)
                {
                    InstancePortZombie t = new InstancePortZombie();
                    t.ID = reader.ReadInt32();
                    t.StrengthID = reader.ReadInt32();
                    t.WavePicking = reader.ReadInt32();
                    // StartTime and ContinueTime are two floats after three Int32s, so every
                    // record has a fixed 20-byte prefix.
                    t.StartTime = reader.ReadSingle();
                    t.ContinueTime = reader.ReadSingle();
                    t.ZombieRefreshTimeInterval = reader.ReadString();
                    t.ZombieRefreshPointChance = reader.ReadString();
                    // The HP, attack and speed intensities are three consecutive floats between
                    // the two pairs of strings.
                    t.ZombieHPIntensity = reader.ReadSingle();
                    t.ZombieATKIntensity = reader.ReadSingle();
                    t.ZombieSpeedIntensity = reader.ReadSingle();
                    t.ZombieIDs = reader.ReadString();
                    t.ZombieIDGenerates = reader.ReadString();
                    t.NormalDropProbability = reader.ReadSingle();
                    t.EliteDropProbability = reader.ReadSingle();
                    // BossID is the only Int32 after the strings, read between the drop
                    // probabilities and BossAppearTime.
                    t.BossID = reader.ReadInt32();
                    t.BossAppearTime = reader.ReadSingle();
                    m_data.Add(t.ID, t);
                }
            }
        }

        return true;
    }

    public static List<int> GetAllKey() { return new List<int>(m_data.Keys); }
}
