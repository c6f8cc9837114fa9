/*
 * Builds ScienceHall rows from the loaded bytes into a static dictionary keyed by ID. Lookup runs
 * Load when nothing is loaded yet, and GetAllKey returns the IDs of whatever Load stored.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class ScienceHallReader
{
	public static int dataCount;
	static Dictionary<int, ScienceHall> m_data;


	/// <summary>
	/// 查找
	/// </summary>
	public static ScienceHall Lookup(int key)
	{
		if (m_data == null && Load() == false)
			return null;
		ScienceHall find = null;
		m_data.TryGetValue(key, out find);
		return find;
	}


	public static bool Load()
	{
		byte[] str = TableBytesLoader.Load("ScienceHall");

		if (str == null)
         {
			return false;
		}
		using (MemoryStream memStream = new MemoryStream(str))
		{
			using (BinaryReader binReader = new BinaryReader(memStream))
			{
				// The new dictionary replaces any previous one, so a second Load rebuilds the
				// table from scratch.
				m_data = new Dictionary<int, ScienceHall>();
				dataCount = binReader.ReadInt32();
				for(int i=0; i<dataCount; i++)
				{
					

					ScienceHall cNode = new ScienceHall();
					
					cNode.ID = binReader.ReadInt32();
					
					cNode.TypeID = binReader.ReadInt32();
					
					cNode.Name = binReader.ReadInt32();
					
					cNode.Introduce = binReader.ReadInt32();
					
					cNode.Icon = binReader.ReadInt32();
					
					// Attribute through PriceAdd are read as 4-byte floats; the types and their
					// order must match the written bytes exactly.
					cNode.Attribute = binReader.ReadSingle();
					
					cNode.Ascension = binReader.ReadSingle();
					
					cNode.Cost = binReader.ReadSingle();
					
					cNode.PriceAdd = binReader.ReadSingle();
					
					cNode.MaxLv = binReader.ReadInt32();
					
					cNode.Pre = binReader.ReadInt32();
					
					cNode.Enable = binReader.ReadInt32();
					// A duplicate ID makes Add throw, which ends Load with an exception rather
					// than false.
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
