/*
 * Reads the "TempcampOutput" table into a static ID-keyed dictionary that the first Lookup loads.
 * Each record is an int ID, then Output as a string, CarSpeed as a float, CarMoney and KillRewards
 * as strings, and KillChance as a float.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class TempcampOutputReader
{

    public static  int  dataCount;

    private static Dictionary<int, TempcampOutput> m_data;
    public static TempcampOutput Lookup(int key)
    {
        if(m_data == null)
        {
            if (!Load())
            {
                return null;
            }
        }

        TempcampOutput  temp = null;

        m_data.TryGetValue(key, out temp);

        return temp;
    }

    public static bool Load()
    {
        byte[] bytes = TableBytesLoader.Load("TempcampOutput");
        if (bytes == null)
        {
            return false;
        }
        using (MemoryStream msstream = new MemoryStream(bytes))
        using (BinaryReader reader = new BinaryReader(msstream))
        {
            m_data = new Dictionary<int, TempcampOutput>();

            // With three strings per record, sizes vary, so records can only be parsed in order
            // starting from the count.
            dataCount = reader.ReadInt32();
            for (int index = 0; index < dataCount; index++)
            {
                TempcampOutput tempcampoutput = new TempcampOutput();
                tempcampoutput.ID = reader.ReadInt32();
                tempcampoutput.Output = reader.ReadString();
                tempcampoutput.CarSpeed = reader.ReadSingle();
                tempcampoutput.CarMoney = reader.ReadString();
                tempcampoutput.KillRewards = reader.ReadString();
                tempcampoutput.KillChance = reader.ReadSingle();

                // Add throws if an ID repeats.
                m_data.Add(tempcampoutput.ID, tempcampoutput);
            }
        }
        return true;
    }

    /// <summary>
    /// Returns a fresh list of keys; call it only after a load.
    /// </summary>
    public static List<int> GetAllKey()
    {
        List<int> keys = new List<int>(m_data.Keys); return keys;
    }
}
