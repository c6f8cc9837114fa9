/*
 * Loads the "Guide" table into Guide records keyed by ID and exposes them statically. Lookup
 * triggers Load when the dictionary is null. Load reads a count and then seventeen fields per
 * record, with Int32s and length-prefixed strings interleaved. GetAllKey copies the loaded IDs.
 * Because strings have variable length, one misordered read corrupts every field after it, not
 * just one value.
 */
using System.Collections.Generic;
using System.IO;

public class Guide
{
    public int ID { get; set; }
    public int Timeline { get; set; }
    public int Type { get; set; }
    public string Move_TargetPos { get; set; }
    public int Move_ShineRoomId { get; set; }
    public string Move_AI { get; set; }
    public string Move_Delay { get; set; }
    public int Dialog_StartId { get; set; }
    public int Dialog_EndId { get; set; }
    public string Dialog_BackAni { get; set; }
    public string Click_UIName { get; set; }
    public string Click_BtnPath { get; set; }
    public int Click_HandPos { get; set; }
    public string Click_Choose_Ids { get; set; }
    public string Click_Choose_TimelineIds { get; set; }
    public int Switch_TimelineId { get; set; }
    public int IsHide { get; set; }
}

public class GuideReader
{
    public static int dataCount;
    static Dictionary<int, Guide> m_data;

    public static Guide Lookup(int key)
    {
        if (null == m_data && !Load())
            return null;

        Guide v = null;
        m_data.TryGetValue(key, out v);
        return v;
    }

    /// <summary>
    /// Returns false only when no bytes are found. Truncated data throws EndOfStreamException from
    /// BinaryReader.
    /// </summary>
    public static bool Load()
    {
        var bytes = TableBytesLoader.Load("Guide");
        if (bytes == null)
            return false;

        using (var stream = new MemoryStream(bytes))
        {
            using (var reader = new BinaryReader(stream))
            {
                m_data = new Dictionary<int, Guide>();
                dataCount = reader.ReadInt32();
                for (int i = 0; i < dataCount; ++i)
                {
                    Guide t = new Guide();
                    t.ID = reader.ReadInt32();
                    t.Timeline = reader.ReadInt32();
                    t.Type = reader.ReadInt32();
                    // From here Int32 and string reads alternate irregularly. A record holds nine
                    // Int32s and eight strings, and each string's length prefix decides where the
                    // next field starts.
                    t.Move_TargetPos = reader.ReadString();
                    t.Move_ShineRoomId = reader.ReadInt32();
                    t.Move_AI = reader.ReadString();
                    t.Move_Delay = reader.ReadString();
                    t.Dialog_StartId = reader.ReadInt32();
                    t.Dialog_EndId = reader.ReadInt32();
                    t.Dialog_BackAni = reader.ReadString();
                    t.Click_UIName = reader.ReadString();
                    t.Click_BtnPath = reader.ReadString();
                    // Click_HandPos is an Int32 placed between the button-path string and the two
                    // choose-id strings.
                    t.Click_HandPos = reader.ReadInt32();
                    t.Click_Choose_Ids = reader.ReadString();
                    t.Click_Choose_TimelineIds = reader.ReadString();
                    t.Switch_TimelineId = reader.ReadInt32();
                    t.IsHide = reader.ReadInt32();
                    // A repeated ID makes Add throw, ending the load partway.
                    m_data.Add(t.ID, t);
                }
            }
        }

        return true;
    }

    public static List<int> GetAllKey() { return new List<int>(m_data.Keys); }
}
