/*
 * Reads the TCard table, 20 fields per row, into a static dictionary keyed by ID. Lookup loads it
 * on first use and returns null for unknown IDs; GetAllKey lists the loaded IDs.
 */
using System.Collections.Generic;
using System.IO;

public class TCardReader
{
	public static int dataCount;
	static Dictionary<int, TCard> m_data;


	/// <summary>
	/// 查找
	/// </summary>
	public static TCard Lookup(int key)
	{
		if (m_data == null && Load() == false)
			return null;
		TCard find = null;
		m_data.TryGetValue(key, out find);
		return find;
	}


	public static bool Load()
	{
		byte[] str = TableBytesLoader.Load("TCard");

		if (str == null)
         {
			return false;
		}
		using (MemoryStream memStream = new MemoryStream(str))
		{
			using (BinaryReader binReader = new BinaryReader(memStream))
			{
				m_data = new Dictionary<int, TCard>();
				// dataCount is read once; a value of zero gives an empty table that still counts
				// as loaded.
				dataCount = binReader.ReadInt32();
				for(int i=0; i<dataCount; i++)
				{
					

					TCard cNode = new TCard();
					
					cNode.ID = binReader.ReadInt32();
					
					// Name and Introduce are read as ints, not strings, so they hold numbers
					// rather than text.
					cNode.Name = binReader.ReadInt32();
					
					cNode.Introduce = binReader.ReadInt32();
					
					cNode.Rarity = binReader.ReadInt32();
					
					cNode.Fun = binReader.ReadInt32();
					
					cNode.AtkBasic = binReader.ReadSingle();
					
					cNode.HPBasic = binReader.ReadSingle();
					
					cNode.AtkSpeed = binReader.ReadSingle();
					
					cNode.AtkLen = binReader.ReadSingle();
					
					cNode.SpottingLen = binReader.ReadSingle();
					
					cNode.Speed = binReader.ReadSingle();
					
					cNode.HpAdd = binReader.ReadSingle();
					
					cNode.Skill1 = binReader.ReadInt32();
					
					cNode.Skill2 = binReader.ReadInt32();
					
					cNode.Skill3 = binReader.ReadInt32();
					
					cNode.Enable = binReader.ReadInt32();
					
					// After the Enable int the reads go back to floats; an extra or missing read
					// anywhere shifts every field that follows.
					cNode.Atkkill = binReader.ReadSingle();
					
					cNode.Skikill = binReader.ReadSingle();
					
					cNode.PortAtkLen = binReader.ReadSingle();
					
					cNode.WayObtaining = binReader.ReadString();
					m_data.Add(cNode.ID, cNode); 
				}
				
				return true;
			}

		}
	}

	public static List<int> GetAllKey()
	{

		// Requires an earlier successful load, because m_data is not loaded here.
		return new List<int>(m_data.Keys);
	}

}
