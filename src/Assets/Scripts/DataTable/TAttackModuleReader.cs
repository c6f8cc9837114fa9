/*
 * Turns the TAttackModule byte table into rows in a static dictionary keyed by ID, loaded on the
 * first Lookup and listed by GetAllKey.
 */
using System.Collections.Generic;
using System.IO;

public class TAttackModuleReader
{
	public static int dataCount;
	static Dictionary<int, TAttackModule> m_data;


	/// <summary>
	/// 查找
	/// </summary>
	public static TAttackModule Lookup(int key)
	{
		if (m_data == null && Load() == false)
			return null;
		TAttackModule find = null;
		m_data.TryGetValue(key, out find);
		return find;
	}


	public static bool Load()
	{
		byte[] str = TableBytesLoader.Load("TAttackModule");

		if (str == null)
         {
			return false;
		}
		// The using blocks dispose the reader and the stream even though Load returns from inside
		// them.
		using (MemoryStream memStream = new MemoryStream(str))
		{
			using (BinaryReader binReader = new BinaryReader(memStream))
			{
				m_data = new Dictionary<int, TAttackModule>();
				dataCount = binReader.ReadInt32();
				for(int i=0; i<dataCount; i++)
				{
					

					TAttackModule cNode = new TAttackModule();
					
					cNode.ID = binReader.ReadInt32();
					
					// IntervalMin and IntervalMax are floats; nothing here checks that the minimum
					// does not exceed the maximum.
					cNode.IntervalMin = binReader.ReadSingle();
					
					cNode.IntervalMax = binReader.ReadSingle();
					
					cNode.StrengthID = binReader.ReadInt32();
					
					cNode.CreatTime = binReader.ReadString();
					
					cNode.CreatID = binReader.ReadString();
					
					cNode.CreatRan = binReader.ReadString();
					
					cNode.CreatRanDot = binReader.ReadString();
					
					cNode.CreatMax = binReader.ReadInt32();
					
					// The Tide fields repeat the five Creat fields with the same types in the same
					// order: four strings, then an int.
					cNode.CreatTimeTide = binReader.ReadString();
					
					cNode.CreatIDTide = binReader.ReadString();
					
					cNode.CreatRanTide = binReader.ReadString();
					
					cNode.CreatRanDotTide = binReader.ReadString();
					
					cNode.CreatMaxTide = binReader.ReadInt32();
					// Add throws if two rows share an ID.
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
