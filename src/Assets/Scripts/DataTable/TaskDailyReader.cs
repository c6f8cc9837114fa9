/*
 * Loads the TaskDaily table, seven ints per row, into a static dictionary keyed by ID for Lookup
 * and GetAllKey.
 */
using System.Collections.Generic;
using System.IO;

public class TaskDailyReader
{
	public static int dataCount;
	static Dictionary<int, TaskDaily> m_data;


	/// <summary>
	/// 查找
	/// </summary>
	public static TaskDaily Lookup(int key)
	{
		if (m_data == null && Load() == false)
			return null;
		TaskDaily find = null;
		m_data.TryGetValue(key, out find);
		return find;
	}


	public static bool Load()
	{
		byte[] str = TableBytesLoader.Load("TaskDaily");

		if (str == null)
         {
			return false;
		}
		using (MemoryStream memStream = new MemoryStream(str))
		{
			using (BinaryReader binReader = new BinaryReader(memStream))
			{
				// Replacing the dictionary means a repeat Load discards the earlier rows.
				m_data = new Dictionary<int, TaskDaily>();
				// Rows are 28 bytes, so a count of 5 needs 4 + 5 × 28 = 144 bytes; fewer bytes
				// make a read throw partway through.
				dataCount = binReader.ReadInt32();
				for(int i=0; i<dataCount; i++)
				{
					

					TaskDaily cNode = new TaskDaily();
					
					cNode.ID = binReader.ReadInt32();
					
					cNode.TaskType = binReader.ReadInt32();
					
					cNode.ActivityValue = binReader.ReadInt32();
					
					cNode.TaskTitle = binReader.ReadInt32();
					
					cNode.TotalValue = binReader.ReadInt32();
					
					cNode.DaliyType = binReader.ReadInt32();
					
					cNode.JumpIndex = binReader.ReadInt32();
					m_data.Add(cNode.ID, cNode); 
				}
				
				return true;
			}

		}
	}

	public static List<int> GetAllKey()
	{

		// Returns a new list on each call and relies on an earlier load.
		return new List<int>(m_data.Keys);
	}

}
