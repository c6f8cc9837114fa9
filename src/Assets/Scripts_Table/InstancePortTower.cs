/*
 * Parses the "InstancePortTower" table into records keyed by Id. Lookup loads the table on first
 * use. Load reads a count and then four Int32s, three floats and two strings per record. GetAllKey
 * copies the key set. The read order is the only thing tying bytes to fields.
 */
using System.Collections.Generic;
using System.IO;

public class InstancePortTower
{
    public int Id { get; set; }
    public int Menulevel { get; set; }
    public int UnitnameId { get; set; }
    public int Unitdescript { get; set; }
    public float Upprice { get; set; }
    public float AtkFx { get; set; }
    public float AtkRange { get; set; }
    public string Resources1 { get; set; }
    public string Resources2 { get; set; }
}

public class InstancePortTowerReader
{
    public static int dataCount;
    static Dictionary<int, InstancePortTower> m_data;

    public static InstancePortTower Lookup(int key)
    {
        if (null == m_data && !Load())
            return null;

        InstancePortTower v = null;
        m_data.TryGetValue(key, out v);
        return v;
    }

    public static bool Load()
    {
        var bytes = TableBytesLoader.Load("InstancePortTower");
        if (bytes == null)
            return false;

        using (var stream = new MemoryStream(bytes))
        {
            using (var reader = new BinaryReader(stream))
            {
                m_data = new Dictionary<int, InstancePortTower>();
                dataCount = reader.ReadInt32();
                for (int i = 0; i < dataCount; ++i)
                {
                    InstancePortTower t = new InstancePortTower();
                    t.Id = reader.ReadInt32();
                    t.Menulevel = reader.ReadInt32();
                    t.UnitnameId = reader.ReadInt32();
                    t.Unitdescript = reader.ReadInt32();
                    // Upprice, AtkFx and AtkRange are three consecutive 4-byte floats after the
                    // four Int32s.
                    t.Upprice = reader.ReadSingle();
                    t.AtkFx = reader.ReadSingle();
                    t.AtkRange = reader.ReadSingle();
                    t.Resources1 = reader.ReadString();
                    t.Resources2 = reader.ReadString();
                    // Keyed by Id; a repeated Id throws.
                    m_data.Add(t.Id, t);
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Throws if neither Lookup nor Load has run.
    /// </summary>
    public static List<int> GetAllKey() { return new List<int>(m_data.Keys); }
}
