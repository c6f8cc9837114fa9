/*
 * Lazily loads the Zombieanimal table into a static dictionary keyed by ID, and serves single-row
 * lookups and the key list. Lookup and GetAllKey call Load on first use. A failed load leaves the
 * dictionary null, so later calls try again.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;


public class ZombieanimalReader
{

	public static int dataCount;

	static Dictionary<int, Zombieanimal> m_data = null;

	public static Zombieanimal Lookup(int key)
	{
		if (null == m_data)
		{
			if (!Load())
				return null;
		}
		Zombieanimal ret;
		if (m_data.TryGetValue(key, out ret))
			return ret;
		return null;
	}


	public static bool Load()
	{

		var bytes = TableBytesLoader.Load("Zombieanimal");
		if (null == bytes)
			return false;
		using (var ms = new MemoryStream(bytes))
		using (var br = new BinaryReader(ms))
		{
			m_data = new Dictionary<int, Zombieanimal>();
			// The bytes hold an Int32 row count followed by that many fixed-order rows; a repeated
			// ID makes Dictionary.Add throw partway through the loop.
			dataCount = br.ReadInt32();

			for (var i = 0; i < dataCount; ++i)
			{
				var ret = new Zombieanimal();
				ret.ID= br.ReadInt32();
				ret.ZombiesIntensity= br.ReadInt32();
				ret.IntervalTimeMin= br.ReadSingle();
				ret.IntervalTimeMax= br.ReadSingle();
				ret.MaxNumber= br.ReadInt32();
				ret.Hp= br.ReadInt32();
				m_data.Add(ret.ID, ret);
			}
		}

		return true;
	}

	public static List<int> GetAllKey()
	{
		if (null == m_data && !Load())
			return new List<int>();
		return new List<int>(m_data.Keys);
	}
}

// Auto Generate by Tool, do not modify it. 
