/*
 * Loads the ScienceHallOther table, four numbers per row, into a static dictionary keyed by ID,
 * with Lookup loading it on first use.
 */
using System.Collections.Generic;
using System.IO;

public class ScienceHallOtherReader
{
	public static int dataCount;
	static Dictionary<int, ScienceHallOther> m_data;


	/// <summary>
	/// 查找
	/// </summary>
	public static ScienceHallOther Lookup(int key)
	{
		if (m_data == null && Load() == false)
			return null;
		ScienceHallOther find = null;
		m_data.TryGetValue(key, out find);
		return find;
	}


	public static bool Load()
	{
		byte[] str = TableBytesLoader.Load("ScienceHallOther");

		if (str == null)
         {
			return false;
		}
		using (MemoryStream memStream = new MemoryStream(str))
		{
			using (BinaryReader binReader = new BinaryReader(memStream))
			{
				m_data = new Dictionary<int, ScienceHallOther>();
				// Each row is one int and three floats, 16 bytes, so a count of 3 needs 4 + 3 × 16
				// = 52 bytes in all.
				dataCount = binReader.ReadInt32();
				for(int i=0; i<dataCount; i++)
				{
					

					ScienceHallOther cNode = new ScienceHallOther();
					
					cNode.ID = binReader.ReadInt32();
					
					cNode.Output = binReader.ReadSingle();
					
					cNode.Max = binReader.ReadSingle();
					
					cNode.Expend = binReader.ReadSingle();
					m_data.Add(cNode.ID, cNode); 
				}
				
				return true;
			}

		}
	}

	public static List<int> GetAllKey()
	{

		// No load is attempted here, so this needs an earlier successful Load or Lookup; the list
		// is a new copy of the keys.
		return new List<int>(m_data.Keys);
	}

}
