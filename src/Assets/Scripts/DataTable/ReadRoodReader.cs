/*
 * Turns the ReadRood byte table into a static dictionary of rows keyed by ID and serves lookups
 * from it. Lookup loads the table on first use, but GetAllKey reads the dictionary as it is, so a
 * Load or a Lookup must run first.
 */
using System.Collections.Generic;
using System.IO;

public class ReadRoodReader
{
	public static int dataCount;
	static Dictionary<int, ReadRood> m_data;


	/// <summary>
	/// 查找
	/// </summary>
	public static ReadRood Lookup(int key)
	{
		// A null m_data means no load has succeeded yet, so a failed attempt is tried again on the
		// next call.
		if (m_data == null && Load() == false)
			return null;
		ReadRood find = null;
		m_data.TryGetValue(key, out find);
		return find;
	}


	public static bool Load()
	{
		byte[] str = TableBytesLoader.Load("ReadRood");

		if (str == null)
         {
			return false;
		}
		using (MemoryStream memStream = new MemoryStream(str))
		{
			using (BinaryReader binReader = new BinaryReader(memStream))
			{
				m_data = new Dictionary<int, ReadRood>();
				dataCount = binReader.ReadInt32();
				for(int i=0; i<dataCount; i++)
				{
					

					ReadRood cNode = new ReadRood();
					
					cNode.ID = binReader.ReadInt32();
					
					cNode.name = binReader.ReadString();
					
					cNode.add1 = binReader.ReadString();
					
					cNode.add2 = binReader.ReadString();
					
					cNode.add3 = binReader.ReadString();
					
					cNode.add4 = binReader.ReadString();
					
					cNode.add5 = binReader.ReadString();
					
					cNode.add6 = binReader.ReadString();
					
					cNode.add7 = binReader.ReadString();
					// Dictionary.Add throws on a repeated ID, so each ID in the data must be
					// unique.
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
