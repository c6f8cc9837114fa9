using System.Collections.Generic;
using System.IO;
using UnityEngine;


public class TZombiemanReader
{

	public static int dataCount;

	static Dictionary<int, TZombieman> m_data = null;

	public static TZombieman Lookup(int key)
	{
		if (null == m_data)
		{
			if (!Load())
				return null;
		}
		TZombieman ret;
		if (m_data.TryGetValue(key, out ret))
			return ret;
		return null;
	}


	public static bool Load()
	{

		var bytes = TableBytesLoader.Load("TZombieman");
		if (null == bytes)
			return false;
		using (var ms = new MemoryStream(bytes))
		using (var br = new BinaryReader(ms))
		{
			m_data = new Dictionary<int, TZombieman>();
			dataCount = br.ReadInt32();

			for (var i = 0; i < dataCount; ++i)
			{
				var ret = new TZombieman();
				ret.ID= br.ReadInt32();
				ret.Name= br.ReadInt32();
				ret.Introduce= br.ReadInt32();
				ret.Type= br.ReadInt32();
				ret.HP= br.ReadSingle();
				ret.Atk= br.ReadSingle();
				ret.AtkSp= br.ReadSingle();
				ret.AtkFun= br.ReadSingle();
				ret.AtkRange= br.ReadSingle();
				ret.SpottingLen= br.ReadSingle();
				ret.Speed= br.ReadSingle();
				ret.CheckpointSpeed= br.ReadSingle();
				ret.Combateffectiveness= br.ReadInt32();
				ret.Tenacity= br.ReadSingle();
				ret.Fun= br.ReadInt32();
				ret.SkillID= br.ReadString();
				ret.Arts= br.ReadString();
				ret.Features= br.ReadString();
				ret.Icon= br.ReadString();
				ret.DailyDrop= br.ReadInt32();
				ret.DailyAtkRange= br.ReadSingle();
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
