/*
 * Reads the ShopCoordination table into a static dictionary keyed by ID, loaded by the first
 * Lookup and listed by GetAllKey. Most fields are kept as the raw strings read from the bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class ShopCoordinationReader
{
	public static int dataCount;
	static Dictionary<int, ShopCoordination> m_data;


	/// <summary>
	/// 查找
	/// </summary>
	public static ShopCoordination Lookup(int key)
	{
		if (m_data == null && Load() == false)
			return null;
		ShopCoordination find = null;
		m_data.TryGetValue(key, out find);
		return find;
	}


	public static bool Load()
	{
		// A null byte array makes Load return false without touching m_data.
		byte[] str = TableBytesLoader.Load("ShopCoordination");

		if (str == null)
         {
			return false;
		}
		using (MemoryStream memStream = new MemoryStream(str))
		{
			using (BinaryReader binReader = new BinaryReader(memStream))
			{
				m_data = new Dictionary<int, ShopCoordination>();
				dataCount = binReader.ReadInt32();
				for(int i=0; i<dataCount; i++)
				{
					

					ShopCoordination cNode = new ShopCoordination();
					
					cNode.ID = binReader.ReadInt32();
					
					cNode.Effect = binReader.ReadInt32();
					
					cNode.ShopID = binReader.ReadInt32();
					
					cNode.Type = binReader.ReadInt32();
					
					// Strings are length-prefixed; Price, Duration, the trigger and value pairs
					// and the award fields are stored as read, with no parsing in this reader.
					cNode.Price = binReader.ReadString();
					
					cNode.Duration = binReader.ReadString();
					
					cNode.UpperLimit = binReader.ReadInt32();
					
					cNode.Trigger1 = binReader.ReadString();
					
					cNode.Value1 = binReader.ReadString();
					
					cNode.Trigger2 = binReader.ReadString();
					
					cNode.Value2 = binReader.ReadString();
					
					cNode.Vanishing = binReader.ReadString();
					
					// Performance is the only float in the row; reading it with any other call
					// would misalign every field after it.
					cNode.Performance = binReader.ReadSingle();
					
					cNode.Priority = binReader.ReadString();
					
					cNode.AwardType = binReader.ReadString();
					
					cNode.AwardNum = binReader.ReadString();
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
