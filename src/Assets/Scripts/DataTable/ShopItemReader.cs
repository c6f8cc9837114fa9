/*
 * Loads the ShopItem table, one ID, note, type and price per row, into a static ID-keyed
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class ShopItemReader
{
	public static int dataCount;
	static Dictionary<int, ShopItem> m_data;


	/// <summary>
	/// 查找
	/// </summary>
	public static ShopItem Lookup(int key)
	{
		if (m_data == null && Load() == false)
			return null;
		ShopItem find = null;
		m_data.TryGetValue(key, out find);
		return find;
	}


	public static bool Load()
	{
		byte[] str = TableBytesLoader.Load("ShopItem");

		if (str == null)
         {
			return false;
		}
		using (MemoryStream memStream = new MemoryStream(str))
		{
			using (BinaryReader binReader = new BinaryReader(memStream))
			{
				m_data = new Dictionary<int, ShopItem>();
				dataCount = binReader.ReadInt32();
				for(int i=0; i<dataCount; i++)
				{
					

					ShopItem cNode = new ShopItem();
					
					cNode.ID = binReader.ReadInt32();
					
					// ReadString reads a length prefix and then the bytes; a note "ab" takes 1 + 2
					// bytes, which makes that row 4 + 3 + 4 + 4 = 15 bytes.
					cNode.Note = binReader.ReadString();
					
					cNode.Type = binReader.ReadInt32();
					
					cNode.Price = binReader.ReadSingle();
					m_data.Add(cNode.ID, cNode); 
				}
				
				return true;
			}

		}
	}

	public static List<int> GetAllKey()
	{

		// Needs m_data to be loaded already; the list is a new copy of the keys.
		return new List<int>(m_data.Keys);
	}

}
