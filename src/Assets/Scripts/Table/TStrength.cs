using System.Collections.Generic;
using System.IO;
using UnityEngine;


public class TStrengthReader
{

	public static int dataCount;

	static Dictionary<int, TStrength> m_data = null;

	public static TStrength Lookup(int key)
	{
		if (null == m_data)
		{
			if (!Load())
				return null;
		}
		TStrength ret;
		if (m_data.TryGetValue(key, out ret))
			return ret;
		return null;
	}


	public static bool Load()
	{

		var bytes = TableBytesLoader.Load("TStrength");
		if (null == bytes)
			return false;
		using (var ms = new MemoryStream(bytes))
		using (var br = new BinaryReader(ms))
		{
			m_data = new Dictionary<int, TStrength>();
			dataCount = br.ReadInt32();

			for (var i = 0; i < dataCount; ++i)
			{
				var ret = new TStrength();
				ret.ID= br.ReadInt32();
				ret.StrengthID= br.ReadInt32();
				ret.ZombieID= br.ReadInt32();
				ret.HP= br.ReadSingle();
				ret.Atk= br.ReadSingle();
				ret.Speed= br.ReadSingle();
				ret.AtkSp= br.ReadSingle();
				ret.Tenacity= br.ReadSingle();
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
