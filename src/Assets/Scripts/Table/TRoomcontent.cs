using System.Collections.Generic;
using System.IO;
using UnityEngine;


public class TRoomcontentReader
{

	public static int dataCount;

	static Dictionary<int, TRoomcontent> m_data = null;

	public static TRoomcontent Lookup(int key)
	{
		if (null == m_data)
		{
			if (!Load())
				return null;
		}
		TRoomcontent ret;
		if (m_data.TryGetValue(key, out ret))
			return ret;
		return null;
	}


	public static bool Load()
	{

		var bytes = TableBytesLoader.Load("TRoomcontent");
		if (null == bytes)
			return false;
		using (var ms = new MemoryStream(bytes))
		using (var br = new BinaryReader(ms))
		{
			m_data = new Dictionary<int, TRoomcontent>();
			dataCount = br.ReadInt32();

			for (var i = 0; i < dataCount; ++i)
			{
				var ret = new TRoomcontent();
				ret.Id= br.ReadInt32();
				ret.Facid= br.ReadInt32();
				ret.Menulevel= br.ReadInt32();
				ret.Unitname= br.ReadString();
				ret.UnitnameId= br.ReadInt32();
				ret.Text= br.ReadInt32();
				ret.Unitdescript= br.ReadInt32();
				ret.Upprice= br.ReadInt32();
				ret.PowerEle= br.ReadSingle();
				ret.PowerWater= br.ReadSingle();
				ret.Start= br.ReadInt32();
				ret.CensorshipPre= br.ReadInt32();
				ret.Man= br.ReadInt32();
				ret.Time= br.ReadSingle();
				ret.Construction= br.ReadInt32();
				ret.Effect1= br.ReadInt32();
				ret.Effectvalue1= br.ReadSingle();
				ret.Effect2= br.ReadInt32();
				ret.Effectvalue2= br.ReadSingle();
				ret.Effect3= br.ReadInt32();
				ret.Effectvalue3= br.ReadSingle();
				ret.Effect4= br.ReadInt32();
				ret.Effectvalue4= br.ReadSingle();
				ret.Effect5= br.ReadInt32();
				ret.Effectvalue5= br.ReadSingle();
				ret.Effect6= br.ReadInt32();
				ret.Effectvalue6= br.ReadSingle();
				ret.Effect7= br.ReadInt32();
				ret.Effectvalue7= br.ReadSingle();
				ret.Resources1= br.ReadString();
				ret.Resources2= br.ReadString();
				ret.IconIndex= br.ReadInt32();
				m_data.Add(ret.Id, ret);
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
