/*
 * Reads the "EmployeeTimeAxis" table into records keyed by Id and serves them statically. Lookup
 * loads the table on first use. Load reads a count and then, for each record, five Int32s, two
 * floats, two more Int32s and a closing string. GetAllKey copies the current key set.
 */
using System.Collections.Generic;
using System.IO;

public class EmployeeTimeAxis
{
    public int Id { get; set; }
    public int Home { get; set; }
    public int Employee { get; set; }
    public int isNight { get; set; }
    public int Activity { get; set; }
    public float StartTime { get; set; }
    public float EndTime { get; set; }
    public int ActivityName { get; set; }
    public int ActivityDescription { get; set; }
    public string ArtIcon { get; set; }
}

public class EmployeeTimeAxisReader
{
    public static int dataCount;
    static Dictionary<int, EmployeeTimeAxis> m_data;

    /// <summary>
    /// An unknown key leaves v at its null default from TryGetValue, so callers must handle null as
    /// well as a failed load.
    /// </summary>
    public static EmployeeTimeAxis Lookup(int key)
    {
        if (null == m_data && !Load())
            return null;

        EmployeeTimeAxis v = null;
        m_data.TryGetValue(key, out v);
        return v;
    }

    public static bool Load()
    {
        var bytes = TableBytesLoader.Load("EmployeeTimeAxis");
        if (bytes == null)
            return false;

        using (var stream = new MemoryStream(bytes))
        {
            using (var reader = new BinaryReader(stream))
            {
                m_data = new Dictionary<int, EmployeeTimeAxis>();
                dataCount = reader.ReadInt32();
                for (int i = 0; i < dataCount; ++i)
                {
                    EmployeeTimeAxis t = new EmployeeTimeAxis();
                    t.Id = reader.ReadInt32();
                    t.Home = reader.ReadInt32();
                    t.Employee = reader.ReadInt32();
                    t.isNight = reader.ReadInt32();
                    t.Activity = reader.ReadInt32();
                    // StartTime and EndTime are read as two 4-byte floats in that order. Nothing
                    // here checks that StartTime is not after EndTime.
                    t.StartTime = reader.ReadSingle();
                    t.EndTime = reader.ReadSingle();
                    t.ActivityName = reader.ReadInt32();
                    t.ActivityDescription = reader.ReadInt32();
                    t.ArtIcon = reader.ReadString();
                    // A second record with the same Id makes Add throw and stops the load.
                    m_data.Add(t.Id, t);
                }
            }
        }

        return true;
    }

    public static List<int> GetAllKey() { return new List<int>(m_data.Keys); }
}
