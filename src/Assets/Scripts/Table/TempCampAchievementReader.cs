/*
 * Reads the "TempCampAchievement" table into a static ID-keyed dictionary that Lookup loads on
 * demand. Records are a fixed 24 bytes: ID, rewardLimit and rewardType as ints, rewardValue as a
 * float, then rarity and icon as ints.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class TempCampAchievementReader
{

    public static  int  dataCount;

    private static Dictionary<int, TempCampAchievement> m_data;
    public static TempCampAchievement Lookup(int key)
    {
        if(m_data == null)
        {
            if (!Load())
            {
                return null;
            }
        }

        TempCampAchievement  temp = null;

        m_data.TryGetValue(key, out temp);

        return temp;
    }

    public static bool Load()
    {
        byte[] bytes = TableBytesLoader.Load("TempCampAchievement");
        if (bytes == null)
        {
            return false;
        }
        using (MemoryStream msstream = new MemoryStream(bytes))
        using (BinaryReader reader = new BinaryReader(msstream))
        {
            m_data = new Dictionary<int, TempCampAchievement>();

            // With a count of 10 the reader consumes 4 + 240 = 244 bytes; any bytes past that are
            // ignored.
            dataCount = reader.ReadInt32();
            for (int index = 0; index < dataCount; index++)
            {
                TempCampAchievement tempcampachievement = new TempCampAchievement();
                tempcampachievement.ID = reader.ReadInt32();
                tempcampachievement.rewardLimit = reader.ReadInt32();
                tempcampachievement.rewardType = reader.ReadInt32();
                tempcampachievement.rewardValue = reader.ReadSingle();
                tempcampachievement.rarity = reader.ReadInt32();
                tempcampachievement.icon = reader.ReadInt32();

                // A repeated ID makes Add throw, which ends the load with an exception.
                m_data.Add(tempcampachievement.ID, tempcampachievement);
            }
        }
        return true;
    }

    /// <summary>
    /// Does not call Load, so use it only after a Lookup or Load has succeeded.
    /// </summary>
    public static List<int> GetAllKey()
    {
        List<int> keys = new List<int>(m_data.Keys); return keys;
    }
}
