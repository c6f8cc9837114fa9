/*
 * Loads the TempcampZombie table into a static dictionary keyed by ID on first use. Lookup returns
 * null for unknown keys or when the bytes cannot be found, and GetAllKey returns the IDs as a new
 * list that callers may change without touching the table.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class TempcampZombieReader
{

    public static  int  dataCount;

    private static Dictionary<int, TempcampZombie> m_data;
    public static TempcampZombie Lookup(int key)
    {
        if(m_data == null)
        {
            if (!Load())
            {
                return null;
            }
        }

        TempcampZombie  temp = null;

        m_data.TryGetValue(key, out temp);

        return temp;
    }

    public static bool Load()
    {
        byte[] bytes = TableBytesLoader.Load("TempcampZombie");
        if (bytes == null)
        {
            return false;
        }
        using (MemoryStream msstream = new MemoryStream(bytes))
        using (BinaryReader reader = new BinaryReader(msstream))
        {
            // A new dictionary replaces any earlier one, so calling Load again rereads the whole
            // table rather than merging into it.
            m_data = new Dictionary<int, TempcampZombie>();

            dataCount = reader.ReadInt32();
            for (int index = 0; index < dataCount; index++)
            {
                TempcampZombie tempcampzombie = new TempcampZombie();
                tempcampzombie.ID = reader.ReadInt32();
                tempcampzombie.Level = reader.ReadInt32();
                // Time, HP, ATK and Speed are read as 4-byte floats and the rest as 4-byte ints;
                // changing one read type misaligns every following record.
                tempcampzombie.Time = reader.ReadSingle();
                tempcampzombie.Point = reader.ReadInt32();
                tempcampzombie.ZombiemanID = reader.ReadInt32();
                tempcampzombie.HP = reader.ReadSingle();
                tempcampzombie.ATK = reader.ReadSingle();
                tempcampzombie.Speed = reader.ReadSingle();

                m_data.Add(tempcampzombie.ID, tempcampzombie);
            }
        }
        return true;
    }

    public static List<int> GetAllKey()
    {
        if (m_data == null && !Load()) { return new List<int>(); }
        List<int> keys = new List<int>(m_data.Keys); return keys;
    }
}
