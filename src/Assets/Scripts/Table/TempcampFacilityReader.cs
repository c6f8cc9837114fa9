/*
 * Reads the "TempcampFacility" table into a static dictionary keyed by Id and serves records by
 * Id, loading on the first Lookup. Each record has five ints, a string Upprice, seven pairs of int
 * Effect and string Effectvalue, and two Resources strings. Because ten of the fields are
 * length-prefixed strings, records differ in size, and the read order here must exactly match how
 * the file was written.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class TempcampFacilityReader
{

    public static  int  dataCount;

    private static Dictionary<int, TempcampFacility> m_data;
    public static TempcampFacility Lookup(int key)
    {
        // A null dictionary means nothing has loaded yet. A null byte buffer leaves it null and
        // returns null, so the next Lookup retries.
        if(m_data == null)
        {
            if (!Load())
            {
                return null;
            }
        }

        TempcampFacility  temp = null;

        m_data.TryGetValue(key, out temp);

        return temp;
    }

    public static bool Load()
    {
        byte[] bytes = TableBytesLoader.Load("TempcampFacility");
        if (bytes == null)
        {
            return false;
        }
        using (MemoryStream msstream = new MemoryStream(bytes))
        using (BinaryReader reader = new BinaryReader(msstream))
        {
            m_data = new Dictionary<int, TempcampFacility>();

            dataCount = reader.ReadInt32();
            for (int index = 0; index < dataCount; index++)
            {
                TempcampFacility tempcampfacility = new TempcampFacility();
                tempcampfacility.Id = reader.ReadInt32();
                tempcampfacility.Menulevel = reader.ReadInt32();
                tempcampfacility.UnitnameId = reader.ReadInt32();
                tempcampfacility.Text = reader.ReadInt32();
                tempcampfacility.Unitdescript = reader.ReadInt32();
                tempcampfacility.Upprice = reader.ReadString();
                // Effect and Effectvalue alternate, int then string, for seven pairs; moving any
                // one read shifts every later field.
                tempcampfacility.Effect1 = reader.ReadInt32();
                tempcampfacility.Effectvalue1 = reader.ReadString();
                tempcampfacility.Effect2 = reader.ReadInt32();
                tempcampfacility.Effectvalue2 = reader.ReadString();
                tempcampfacility.Effect3 = reader.ReadInt32();
                tempcampfacility.Effectvalue3 = reader.ReadString();
                tempcampfacility.Effect4 = reader.ReadInt32();
                tempcampfacility.Effectvalue4 = reader.ReadString();
                tempcampfacility.Effect5 = reader.ReadInt32();
                tempcampfacility.Effectvalue5 = reader.ReadString();
                tempcampfacility.Effect6 = reader.ReadInt32();
                tempcampfacility.Effectvalue6 = reader.ReadString();
                tempcampfacility.Effect7 = reader.ReadInt32();
                tempcampfacility.Effectvalue7 = reader.ReadString();
                tempcampfacility.Resources1 = reader.ReadString();
                tempcampfacility.Resources2 = reader.ReadString();

                // Keyed by Id; a repeated Id makes Add throw.
                m_data.Add(tempcampfacility.Id, tempcampfacility);
            }
        }
        return true;
    }

    /// <summary>
    /// Returns a copy of the keys and does not load the table.
    /// </summary>
    public static List<int> GetAllKey()
    {
        List<int> keys = new List<int>(m_data.Keys); return keys;
    }
}
