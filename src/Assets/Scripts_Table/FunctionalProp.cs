/*
 * Loads the "FunctionalProp" table into FunctionalProp records keyed by ID. Lookup calls Load when
 * the dictionary is still null. Load reads a count and then records made only of Int32s and
 * floats. GetAllKey returns the loaded IDs.
 */
using System.Collections.Generic;
using System.IO;

public class FunctionalProp
{
    public int ID { get; set; }
    public int Name { get; set; }
    public int Desc { get; set; }
    public int PropType { get; set; }
    public float EffectValue { get; set; }
    public float EffectTime { get; set; }
    public float EffectInterval { get; set; }
    public float MergeTime { get; set; }
    public int MergeNum { get; set; }
    public int Rare { get; set; }
    public int IconId { get; set; }
}

public class FunctionalPropReader
{
    public static int dataCount;
    static Dictionary<int, FunctionalProp> m_data;

    public static FunctionalProp Lookup(int key)
    {
        if (null == m_data && !Load())
            return null;

        FunctionalProp v = null;
        m_data.TryGetValue(key, out v);
        return v;
    }

    public static bool Load()
    {
        var bytes = TableBytesLoader.Load("FunctionalProp");
        if (bytes == null)
            return false;

        using (var stream = new MemoryStream(bytes))
        {
            using (var reader = new BinaryReader(stream))
            {
                m_data = new Dictionary<int, FunctionalProp>();
                dataCount = reader.ReadInt32();
                for (int i = 0; i < dataCount; ++i)
                {
                    // Each record is fixed at 44 bytes: seven Int32s and four floats. So a table
                    // of N records takes 4 + 44N bytes. For example, 3 records need 136 bytes, and
                    // fewer bytes make BinaryReader throw EndOfStreamException.
                    FunctionalProp t = new FunctionalProp();
                    t.ID = reader.ReadInt32();
                    t.Name = reader.ReadInt32();
                    t.Desc = reader.ReadInt32();
                    t.PropType = reader.ReadInt32();
                    // EffectValue, EffectTime, EffectInterval and MergeTime are four consecutive
                    // floats. MergeNum then returns to Int32.
                    t.EffectValue = reader.ReadSingle();
                    t.EffectTime = reader.ReadSingle();
                    t.EffectInterval = reader.ReadSingle();
                    t.MergeTime = reader.ReadSingle();
                    t.MergeNum = reader.ReadInt32();
                    t.Rare = reader.ReadInt32();
                    t.IconId = reader.ReadInt32();
                    m_data.Add(t.ID, t);
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Throws if called before any load, because m_data is still null.
    /// </summary>
    public static List<int> GetAllKey() { return new List<int>(m_data.Keys); }
}
