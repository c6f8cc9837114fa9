/*
 * Loads the TCardUPCost table, an ID and a float Money per row, into a static dictionary keyed by
 * ID.
 */
using System.Collections.Generic;
using System.IO;

public class TCardUPCostReader
{
	public static int dataCount;
	static Dictionary<int, TCardUPCost> m_data;


	/// <summary>
	/// 查找
	/// </summary>
	public static TCardUPCost Lookup(int key)
	{
		if (m_data == null && Load() == false)
			return null;
		TCardUPCost find = null;
		m_data.TryGetValue(key, out find);
		return find;
	}


	public static bool Load()
	{
		byte[] str = TableBytesLoader.Load("TCardUPCost");

		if (str == null)
         {
			return false;
		}
		using (MemoryStream memStream = new MemoryStream(str))
		{
			using (BinaryReader binReader = new BinaryReader(memStream))
			{
				m_data = new Dictionary<int, TCardUPCost>();
				// Each row is 8 bytes, so a count of 10 means 4 + 10 × 8 = 84 bytes in all.
				dataCount = binReader.ReadInt32();
				for(int i=0; i<dataCount; i++)
				{
					

					TCardUPCost cNode = new TCardUPCost();
					
					cNode.ID = binReader.ReadInt32();
					
					cNode.Money = binReader.ReadSingle();
					m_data.Add(cNode.ID, cNode); 
				}
				
				return true;
			}

		}
	}

	public static List<int> GetAllKey()
	{

		// Throws if no load has happened yet, since m_data is then still null.
		return new List<int>(m_data.Keys);
	}

}
