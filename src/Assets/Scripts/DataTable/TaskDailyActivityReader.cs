/*
 * Builds the TaskDailyActivity rows into a static dictionary keyed by ID, loaded on the first
 * Lookup and listed by GetAllKey.
 */
using System.Collections.Generic;
using System.IO;

public class TaskDailyActivityReader
{
	public static int dataCount;
	static Dictionary<int, TaskDailyActivity> m_data;


	/// <summary>
	/// 查找
	/// </summary>
	public static TaskDailyActivity Lookup(int key)
	{
		if (m_data == null && Load() == false)
			return null;
		TaskDailyActivity find = null;
		m_data.TryGetValue(key, out find);
		return find;
	}


	public static bool Load()
	{
		// Load returns false only when the loader gives null; data that is too short or has a
		// duplicate ID throws instead.
		byte[] str = TableBytesLoader.Load("TaskDailyActivity");

		if (str == null)
         {
			return false;
		}
		using (MemoryStream memStream = new MemoryStream(str))
		{
			using (BinaryReader binReader = new BinaryReader(memStream))
			{
				m_data = new Dictionary<int, TaskDailyActivity>();
				dataCount = binReader.ReadInt32();
				for(int i=0; i<dataCount; i++)
				{
					

					TaskDailyActivity cNode = new TaskDailyActivity();
					
					cNode.ID = binReader.ReadInt32();
					
					cNode.TaskType = binReader.ReadInt32();
					
					cNode.ActivityValue = binReader.ReadInt32();
					
					// The reward type and value are kept as raw strings, unlike the int task type
					// and activity value read before them.
					cNode.RweardType = binReader.ReadString();
					
					cNode.RweardValue = binReader.ReadString();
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
