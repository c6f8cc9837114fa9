/*
 * Reads the TaskSevenDayAward table, four ints per row, into a static dictionary keyed by ID,
 * filled by the first Lookup.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class TaskSevenDayAwardReader
{
	public static int dataCount;
	static Dictionary<int, TaskSevenDayAward> m_data;


	/// <summary>
	/// 查找
	/// </summary>
	public static TaskSevenDayAward Lookup(int key)
	{
		// When the table cannot be loaded this returns null, the same as for an unknown key.
		if (m_data == null && Load() == false)
			return null;
		TaskSevenDayAward find = null;
		m_data.TryGetValue(key, out find);
		return find;
	}


	public static bool Load()
	{
		byte[] str = TableBytesLoader.Load("TaskSevenDayAward");

		if (str == null)
         {
			return false;
		}
		using (MemoryStream memStream = new MemoryStream(str))
		{
			using (BinaryReader binReader = new BinaryReader(memStream))
			{
				m_data = new Dictionary<int, TaskSevenDayAward>();
				dataCount = binReader.ReadInt32();
				// Each pass reads 16 bytes; a negative count skips the loop and leaves an empty
				// table.
				for(int i=0; i<dataCount; i++)
				{
					

					TaskSevenDayAward cNode = new TaskSevenDayAward();
					
					cNode.ID = binReader.ReadInt32();
					
					cNode.Complete = binReader.ReadInt32();
					
					cNode.Type = binReader.ReadInt32();
					
					cNode.Num = binReader.ReadInt32();
					// Add rejects a repeated ID with an exception.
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
