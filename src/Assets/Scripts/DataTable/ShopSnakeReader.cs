/*
 * Reads the ShopSnake table into a static dictionary keyed by ID; Lookup loads it on the first
 * call and GetAllKey lists its IDs.
 */
using System.Collections.Generic;
using System.IO;

public class ShopSnakeReader
{
	public static int dataCount;
	static Dictionary<int, ShopSnake> m_data;


	/// <summary>
	/// 查找
	/// </summary>
	public static ShopSnake Lookup(int key)
	{
		// Load runs only while m_data is still null, so later calls reuse the loaded table.
		if (m_data == null && Load() == false)
			return null;
		ShopSnake find = null;
		m_data.TryGetValue(key, out find);
		return find;
	}


	public static bool Load()
	{
		byte[] str = TableBytesLoader.Load("ShopSnake");

		if (str == null)
         {
			return false;
		}
		using (MemoryStream memStream = new MemoryStream(str))
		{
			using (BinaryReader binReader = new BinaryReader(memStream))
			{
				m_data = new Dictionary<int, ShopSnake>();
				dataCount = binReader.ReadInt32();
				for(int i=0; i<dataCount; i++)
				{
					

					ShopSnake cNode = new ShopSnake();
					
					cNode.ID = binReader.ReadInt32();
					
					// Price is read as a string and the two award fields as ints; the bytes must
					// hold them in that order.
					cNode.Price = binReader.ReadString();
					
					cNode.AwardType = binReader.ReadInt32();
					
					cNode.AwardNum = binReader.ReadInt32();
					m_data.Add(cNode.ID, cNode); 
				}
				
				return true;
			}

		}
	}

	public static List<int> GetAllKey()
	{

		return new List<int>(m_data.Keys);
	}

}
