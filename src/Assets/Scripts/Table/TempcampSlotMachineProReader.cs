/*
 * Loads the "TempcampSlotMachinePro" table into a static dictionary keyed by ID and returns
 * records by ID, loading on the first Lookup. Each record is five ints (ID, AwardType, AwardNum,
 * AwardNumMax and Need), 20 bytes in all.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class TempcampSlotMachineProReader
{

    public static  int  dataCount;

    private static Dictionary<int, TempcampSlotMachinePro> m_data;
    public static TempcampSlotMachinePro Lookup(int key)
    {
        // Stays null until a load succeeds, so while the table bytes are missing every Lookup
        // retries Load and returns null.
        if(m_data == null)
        {
            if (!Load())
            {
                return null;
            }
        }

        TempcampSlotMachinePro  temp = null;

        m_data.TryGetValue(key, out temp);

        return temp;
    }

    public static bool Load()
    {
        byte[] bytes = TableBytesLoader.Load("TempcampSlotMachinePro");
        if (bytes == null)
        {
            return false;
        }
        using (MemoryStream msstream = new MemoryStream(bytes))
        using (BinaryReader reader = new BinaryReader(msstream))
        {
            m_data = new Dictionary<int, TempcampSlotMachinePro>();

            // A count of 3 reads 4 + 60 = 64 bytes.
            dataCount = reader.ReadInt32();
            for (int index = 0; index < dataCount; index++)
            {
                TempcampSlotMachinePro tempcampslotmachinepro = new TempcampSlotMachinePro();
                tempcampslotmachinepro.ID = reader.ReadInt32();
                tempcampslotmachinepro.AwardType = reader.ReadInt32();
                tempcampslotmachinepro.AwardNum = reader.ReadInt32();
                tempcampslotmachinepro.AwardNumMax = reader.ReadInt32();
                tempcampslotmachinepro.Need = reader.ReadInt32();

                m_data.Add(tempcampslotmachinepro.ID, tempcampslotmachinepro);
            }
        }
        return true;
    }

    /// <summary>
    /// Copies the keys into a new list; call it after loading.
    /// </summary>
    public static List<int> GetAllKey()
    {
        List<int> keys = new List<int>(m_data.Keys); return keys;
    }
}
