/*
 * Turns the TaskSevenDay byte table into a static dictionary of rows keyed by ID, loaded on the
 * first Lookup; GetAllKey lists the IDs once the table is loaded.
 */
using System.Collections.Generic;
using System.IO;

public class TaskSevenDayReader
{
	public static int dataCount;
	static Dictionary<int, TaskSevenDay> m_data;


	/// <summary>
	/// 查找
	/// </summary>
	public static TaskSevenDay Lookup(int key)
	{
		if (m_data == null && Load() == false)
			return null;
		TaskSevenDay find = null;
		m_data.TryGetValue(key, out find);
		return find;
	}


	public static bool Load()
	{
		// The loader is asked for the table by name; a null result means no data, and Load returns
		// false.
		byte[] str = TableBytesLoader.Load("TaskSevenDay");

		if (str == null)
         {
			return false;
		}
		using (MemoryStream memStream = new MemoryStream(str))
		{
			using (BinaryReader binReader = new BinaryReader(memStream))
			{
				m_data = new Dictionary<int, TaskSevenDay>();
				dataCount = binReader.ReadInt32();
				for(int i=0; i<dataCount; i++)
				{
					

					TaskSevenDay cNode = new TaskSevenDay();
					
					cNode.ID = binReader.ReadInt32();
					
					cNode.Chapter = binReader.ReadInt32();
					
					cNode.TargetType = binReader.ReadInt32();
					
					// Target1 is the only string among the ints, so its length prefix must come
					// right after TargetType in the bytes.
					cNode.Target1 = binReader.ReadString();
					
					cNode.Target2 = binReader.ReadInt32();
					
					cNode.Jump = binReader.ReadInt32();
					
					cNode.Tab = binReader.ReadInt32();
					
					cNode.RweardType = binReader.ReadInt32();
					
					// RweardNum and RweardNum2 are two separate int reads, in that order.
					cNode.RweardNum = binReader.ReadInt32();
					
					cNode.RweardNum2 = binReader.ReadInt32();
					
					cNode.TextID = binReader.ReadInt32();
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
