/*
 * Loads the TCardSkill rows from their byte table into a static dictionary keyed by ID, filled on
 * the first Lookup.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class TCardSkillReader
{
	public static int dataCount;
	static Dictionary<int, TCardSkill> m_data;


	/// <summary>
	/// 查找
	/// </summary>
	public static TCardSkill Lookup(int key)
	{
		if (m_data == null && Load() == false)
			return null;
		TCardSkill find = null;
		m_data.TryGetValue(key, out find);
		// A missing key leaves find at null.
		return find;
	}


	public static bool Load()
	{
		byte[] str = TableBytesLoader.Load("TCardSkill");

		// Without bytes, Load returns false and m_data keeps whatever value it had before.
		if (str == null)
         {
			return false;
		}
		using (MemoryStream memStream = new MemoryStream(str))
		{
			using (BinaryReader binReader = new BinaryReader(memStream))
			{
				m_data = new Dictionary<int, TCardSkill>();
				dataCount = binReader.ReadInt32();
				for(int i=0; i<dataCount; i++)
				{
					

					TCardSkill cNode = new TCardSkill();
					
					cNode.ID = binReader.ReadInt32();
					
					cNode.Name = binReader.ReadInt32();
					
					cNode.Introduce = binReader.ReadInt32();
					
					cNode.Type = binReader.ReadInt32();
					
					cNode.Rarity = binReader.ReadInt32();
					
					// TakeEffect is the only string in the row; it sits between the runs of ints,
					// so its length prefix must be at exactly this point in the bytes.
					cNode.TakeEffect = binReader.ReadString();
					
					cNode.BasicFun = binReader.ReadInt32();
					
					cNode.Fun = binReader.ReadInt32();
					
					cNode.AtkLen = binReader.ReadSingle();
					
					cNode.SkillNum = binReader.ReadSingle();
					
					cNode.SkillAdd = binReader.ReadSingle();
					
					cNode.Scope = binReader.ReadSingle();
					
					cNode.Duration = binReader.ReadSingle();
					
					cNode.CD = binReader.ReadSingle();
					// Repeated IDs are not merged: Add throws on the second one.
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
