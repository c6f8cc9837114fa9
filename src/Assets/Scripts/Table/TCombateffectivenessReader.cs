/*
 * Reads the "TCombateffectiveness" table into a static dictionary keyed by its Id field and
 * answers lookups by that Id. The first Lookup triggers Load; if no bytes come back, Lookup
 * returns null and the load is retried on the next call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class TCombateffectivenessReader
{

    public static  int  dataCount;

    private static Dictionary<int, TCombateffectiveness> m_data;
    public static TCombateffectiveness Lookup(int key)
    {
        if(m_data == null)
        {
            if (!Load())
            {
                return null;
            }
        }

        TCombateffectiveness  temp = null;

        m_data.TryGetValue(key, out temp);

        return temp;
    }

    public static bool Load()
    {
        byte[] bytes = TableBytesLoader.Load("TCombateffectiveness");
        if (bytes == null)
        {
            return false;
        }
        using (MemoryStream msstream = new MemoryStream(bytes))
        using (BinaryReader reader = new BinaryReader(msstream))
        {
            m_data = new Dictionary<int, TCombateffectiveness>();

            // Each record is 16 bytes, three ints followed by one float, so a count of 5 reads 4 +
            // 80 = 84 bytes.
            dataCount = reader.ReadInt32();
            for (int index = 0; index < dataCount; index++)
            {
                TCombateffectiveness tcombateffectiveness = new TCombateffectiveness();
                tcombateffectiveness.Id = reader.ReadInt32();
                tcombateffectiveness.Type = reader.ReadInt32();
                tcombateffectiveness.RealId = reader.ReadInt32();
                tcombateffectiveness.Combateffectiveness = reader.ReadSingle();

                // Rows are keyed by Id, not RealId, so entries that share a RealId are kept as
                // separate rows.
                m_data.Add(tcombateffectiveness.Id, tcombateffectiveness);
            }
        }
        return true;
    }

    public static List<int> GetAllKey()
    {
        List<int> keys = new List<int>(m_data.Keys); return keys;
    }
}
