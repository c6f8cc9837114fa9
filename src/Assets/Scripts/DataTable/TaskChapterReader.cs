/*
 * Reads the TaskChapter table, four ints per row, into a static ID-keyed dictionary that Lookup
 * loads on demand.
 */
using System.Collections.Generic;
using System.IO;

public class TaskChapterReader
{
	public static int dataCount;
	static Dictionary<int, TaskChapter> m_data;


	/// <summary>
	/// 查找
	/// </summary>
	public static TaskChapter Lookup(int key)
	{
		// The && makes Load run only while m_data is null.
		if (m_data == null && Load() == false)
			return null;
		TaskChapter find = null;
		m_data.TryGetValue(key, out find);
		return find;
	}


	public static bool Load()
	{
		byte[] str = TableBytesLoader.Load("TaskChapter");

		if (str == null)
         {
			return false;
		}
		using (MemoryStream memStream = new MemoryStream(str))
		{
			using (BinaryReader binReader = new BinaryReader(memStream))
			{
				m_data = new Dictionary<int, TaskChapter>();
				// With 16-byte rows, a count of 2 needs 4 + 2 × 16 = 36 bytes.
				dataCount = binReader.ReadInt32();
				for(int i=0; i<dataCount; i++)
				{
					

					TaskChapter cNode = new TaskChapter();
					
					cNode.ID = binReader.ReadInt32();
					
					cNode.RweardType = binReader.ReadInt32();
					
					cNode.RweardNum = binReader.ReadInt32();
					
					cNode.Text = binReader.ReadInt32();
					// Each ID must be unique, or Add throws.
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
