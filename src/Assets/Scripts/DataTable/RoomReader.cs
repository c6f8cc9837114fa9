/*
 * Reads the Room table's bytes into a static ID-keyed dictionary that Lookup fills on first use
 * and GetAllKey lists. Both share m_data and the row count kept in dataCount.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class RoomReader
{
	public static int dataCount;
	static Dictionary<int, Room> m_data;


	/// <summary>
	/// 查找
	/// </summary>
	public static Room Lookup(int key)
	{
		if (m_data == null && Load() == false)
			return null;
		Room find = null;
		m_data.TryGetValue(key, out find);
		return find;
	}


	public static bool Load()
	{
		byte[] str = TableBytesLoader.Load("Room");

		// On a null result nothing is changed, so an earlier table stays in place.
		if (str == null)
         {
			return false;
		}
		using (MemoryStream memStream = new MemoryStream(str))
		{
			using (BinaryReader binReader = new BinaryReader(memStream))
			{
				m_data = new Dictionary<int, Room>();
				// The header is the row count as a 4-byte little-endian int; a count of zero gives
				// an empty table and Load still returns true.
				dataCount = binReader.ReadInt32();
				for(int i=0; i<dataCount; i++)
				{
					

					Room cNode = new Room();
					
					cNode.Id = binReader.ReadInt32();
					
					cNode.Home = binReader.ReadInt32();
					
					cNode.RoomId = binReader.ReadInt32();
					
					cNode.RoomName = binReader.ReadInt32();
					
					cNode.RoomMS = binReader.ReadInt32();
					
					cNode.UnlockPre = binReader.ReadInt32();
					
					// From here the reads switch to 4-byte floats; the reads must follow the order
					// the bytes were written in, or every later field shifts.
					cNode.UnlockPrice = binReader.ReadSingle();
					
					cNode.BuildTime = binReader.ReadSingle();
					
					cNode.Cleaning = binReader.ReadSingle();
					
					cNode.PowerConsumption = binReader.ReadSingle();
					
					cNode.WaterConsumption = binReader.ReadSingle();
					
					cNode.RoomContent = binReader.ReadString();
					
					cNode.Type = binReader.ReadInt32();
					
					cNode.Fatherpath = binReader.ReadString();
					
					cNode.IconIndex = binReader.ReadInt32();
					
					cNode.NumberPeopleMax = binReader.ReadInt32();
					
					cNode.StatsIcon = binReader.ReadInt32();
					m_data.Add(cNode.Id, cNode); 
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
