/*
 * Reads the TempcampTask table from bytes supplied by TableBytesLoader into a static dictionary
 * keyed by ID, loading it lazily the first time Lookup or GetAllKey needs it. If the bytes are
 * missing, the dictionary stays null, so each later call tries Load again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class TempcampTaskReader
{

    public static  int  dataCount;

    private static Dictionary<int, TempcampTask> m_data;
    public static TempcampTask Lookup(int key)
    {
        if(m_data == null)
        {
            if (!Load())
            {
                return null;
            }
        }

        TempcampTask  temp = null;

        m_data.TryGetValue(key, out temp);

        return temp;
    }

    public static bool Load()
    {
        byte[] bytes = TableBytesLoader.Load("TempcampTask");
        if (bytes == null)
        {
            return false;
        }
        using (MemoryStream msstream = new MemoryStream(bytes))
        using (BinaryReader reader = new BinaryReader(msstream))
        {
            m_data = new Dictionary<int, TempcampTask>();

            // The stream starts with a record count, and the loop reads that many records; the
            // field reads must follow the byte layout exactly, or every later field shifts.
            dataCount = reader.ReadInt32();
            for (int index = 0; index < dataCount; index++)
            {
                TempcampTask tempcamptask = new TempcampTask();
                tempcamptask.ID = reader.ReadInt32();
                tempcamptask.TargetType = reader.ReadInt32();
                tempcamptask.Target1 = reader.ReadString();
                tempcamptask.Jump = reader.ReadInt32();
                tempcamptask.RweardType = reader.ReadInt32();
                tempcamptask.RweardNum = reader.ReadInt32();

                // Add throws on a repeated ID.
                m_data.Add(tempcamptask.ID, tempcamptask);
            }
        }
        return true;
    }

    public static List<int> GetAllKey()
    {
        if (m_data == null && !Load())
        {
            return new List<int>();
        }
        List<int> keys = new List<int>(m_data.Keys); return keys;
    }
}
