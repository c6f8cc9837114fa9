using System.Collections.Generic;
using System.IO;
using UnityEngine;


public class TZombiemanSkillReader
{

	public static int dataCount;

	static Dictionary<int, TZombiemanSkill> m_data = null;

	public static TZombiemanSkill Lookup(int key)
	{
		if (null == m_data)
		{
			if (!Load())
				return null;
		}
		TZombiemanSkill ret;
		if (m_data.TryGetValue(key, out ret))
			return ret;
		return null;
	}


	public static bool Load()
	{

		var bytes = TableBytesLoader.Load("TZombiemanSkill");
		if (null == bytes)
			return false;
		using (var ms = new MemoryStream(bytes))
		using (var br = new BinaryReader(ms))
		{
			m_data = new Dictionary<int, TZombiemanSkill>();
			dataCount = br.ReadInt32();

			for (var i = 0; i < dataCount; ++i)
			{
				var ret = new TZombiemanSkill();
				ret.ID= br.ReadInt32();
				ret.Type= br.ReadInt32();
				ret.TriggerTime= br.ReadSingle();
				ret.Idel= br.ReadSingle();
				ret.AtkAdd= br.ReadSingle();
				ret.CD= br.ReadSingle();
				ret.Range= br.ReadSingle();
				m_data.Add(ret.ID, ret);
			}
		}

		return true;
	}

	public static List<int> GetAllKey()
	{
		return new List<int>(m_data.Keys);
	}
}

// Auto Generate by Tool, do not modify it. 
