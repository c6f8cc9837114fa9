/*
 * Holds the effect values of an instrument placed in a room and runs its timed work cycle with an
 * optional floating progress bar. Effect values come from the TRoomcontent row for the current id.
 * ResetDic fills myBufferDic with that row's effects and hands a working dictionary to OnResetDic,
 * which subclasses override and which rebuilds bufferDic. OnBorn must run before LateBorn, because
 * LateBorn reads the roommenuid and menulevel that the first reset sets. WorkStart, repeated
 * WorkUpdate calls and WorkEnd advance PlayTime and reset it against runTime or RTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AIInstrument : AIBase
{
	public int RoomId
	{
		get
		{
			return this.room.ID;
		}
	}

	public bool IsOn
	{
		get
		{
			return this.isOn;
		}
	}

	public void SetIsOn(bool _isOn)
	{
		this.isOn = _isOn;
		// An AITurret always ends up on, whatever argument is passed.
		if (this is AITurret)
		{
			this.isOn = true;
		}
	}

	public virtual bool IsPeople
	{
		get
		{
			return this.ispeople;
		}
	}

	public void SetIsPeople(bool _ispeople)
	{
		this.ispeople = _ispeople;
	}

	public virtual bool IsPeopleNight
	{
		get
		{
			return this.ispeopleNight;
		}
	}

	public void SetIsPeopleNight(bool _ispeople)
	{
		this.ispeopleNight = _ispeople;
	}

	private void PlayStartOrEnd(bool _isStart)
	{
		this.SetIsOn(_isStart);
		// PlayTime is zeroed on both start and end, so each work cycle counts from zero.
		this.PlayTime = 0f;
	}

	public Dictionary<int, float> MyBufferDic
	{
		get
		{
			return this.myBufferDic;
		}
	}

	public bool IsBinding
	{
		get
		{
			return this.isBinding;
		}
	}

	public float RunTime
	{
		get
		{
			return this.runTime;
		}
	}

	public int Roomenuid
	{
		get
		{
			return this.roommenuid;
		}
	}

	public int Unitdescript
	{
		get
		{
			return this.unitdescript;
		}
	}

	public int UnitId
	{
		get
		{
			return this.unitId;
		}
	}

	public int Menulevel
	{
		get
		{
			return this.menulevel;
		}
	}

	public int StartID
	{
		get
		{
			return this.startID;
		}
	}

	public int IconIndex
	{
		get
		{
			return this.iconIndex;
		}
	}

	protected override void OnBorn()
	{
		base.OnBorn();
		this.ResetDic(false);
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
	}

	/// <summary>
	/// On upgrade, the dictionary passed to OnResetDic holds each new effect minus the previous
	/// level's value. For example, an old value of 5 for key 40 and a new value of 8 passes 3. Keys
	/// only in the new row pass their full value. Keys dropped from the new row are not passed at
	/// all.
	/// </summary>
	protected virtual void ResetDic(bool _isUpgrade)
	{
		TRoomcontent tRoomcontent = TRoomcontentReader.Lookup(this.id);
		this.menulevel = tRoomcontent.Menulevel;
		this.runTime = tRoomcontent.Time;
		this.iconIndex = tRoomcontent.IconIndex;
		// bufferDic briefly holds the previous level's values, copied from myBufferDic before it
		// is cleared, so that the upgrade branch can subtract them.
		this.bufferDic.Clear();
		foreach (KeyValuePair<int, float> keyValuePair in this.myBufferDic)
		{
			this.bufferDic.Add(keyValuePair.Key, keyValuePair.Value);
		}
		this.myBufferDic.Clear();
		Dictionary<int, float> dictionary = new Dictionary<int, float>();
		// A slot whose effect key is 0 is skipped. The same nonzero key in two slots would throw
		// from Dictionary.Add.
		this.AddDic(tRoomcontent.Effect1, tRoomcontent.Effectvalue1, dictionary);
		this.AddDic(tRoomcontent.Effect2, tRoomcontent.Effectvalue2, dictionary);
		this.AddDic(tRoomcontent.Effect3, tRoomcontent.Effectvalue3, dictionary);
		this.AddDic(tRoomcontent.Effect4, tRoomcontent.Effectvalue4, dictionary);
		this.AddDic(tRoomcontent.Effect5, tRoomcontent.Effectvalue5, dictionary);
		this.AddDic(tRoomcontent.Effect6, tRoomcontent.Effectvalue6, dictionary);
		this.AddDic(tRoomcontent.Effect7, tRoomcontent.Effectvalue7, dictionary);
		if (_isUpgrade)
		{
			DebugGame.LogError("~~~~~~~~升级重置属性", new string[0]);
			// The keys are copied first so that values can be changed without enumerating the
			// dictionary being modified.
			List<int> list = new List<int>();
			foreach (int item in dictionary.Keys)
			{
				list.Add(item);
			}
			foreach (int key in list)
			{
				if (this.bufferDic.ContainsKey(key))
				{
					dictionary[key] -= this.bufferDic[key];
				}
			}
			// The UI refresh event (argument 7) is raised only when UpdateAttribute changes the
			// attack module ID.
			int id = AIManager.Inst.GetTAttackModuleID(false).ID;
			MapManagerProp.Inst.UpdateAttribute();
			if (AIManager.Inst.GetTAttackModuleID(false).ID != id)
			{
				GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(7));
			}
			ProsperityProp.Inst.RoomContentUp(tRoomcontent.Construction);
		}
		else
		{
			// Facid, Unitdescript and UnitnameId are taken only on a first reset and are kept
			// through upgrades.
			this.roommenuid = tRoomcontent.Facid;
			this.unitdescript = tRoomcontent.Unitdescript;
			this.unitId = tRoomcontent.UnitnameId;
		}
		this.OnResetDic(dictionary);
	}

	/// <summary>
	/// Zero values are dropped, so after an upgrade an unchanged effect does not appear in
	/// bufferDic.
	/// </summary>
	protected virtual void OnResetDic(Dictionary<int, float> _dic)
	{
		this.bufferDic.Clear();
		foreach (KeyValuePair<int, float> keyValuePair in _dic)
		{
			if (keyValuePair.Value != 0f)
			{
				this.AddDic(keyValuePair.Key, keyValuePair.Value);
			}
		}
	}

	public int GetRoomId()
	{
		return this.GetRoom().ID;
	}

	protected void AddDic(int _key, float _value)
	{
		if (_key == 0)
		{
			return;
		}
		this.bufferDic.Add(_key, _value);
	}

	/// <summary>
	/// Writes to both the caller's dictionary and myBufferDic, which therefore always holds the
	/// row's full values.
	/// </summary>
	protected void AddDic(int _key, float _value, Dictionary<int, float> _dic)
	{
		if (_key == 0)
		{
			return;
		}
		_dic.Add(_key, _value);
		this.myBufferDic.Add(_key, _value);
	}

	protected BaseRoom GetRoom()
	{
		return this.room;
	}

	/// <summary>
	/// Adds to prosperity the Construction of every content in this facility list whose Menulevel
	/// is at or below this one's. For example, levels 1, 2 and 3 costing 10, 20 and 30 at menulevel
	/// 2 add 30. Unitdescript 1019 requires the room to be a DiningRoom, which is started with the
	/// value of effect key 2.
	/// </summary>
	public virtual void LateBorn(BaseRoom _room)
	{
		this.room = _room;
		if (this.Unitdescript == 1019)
		{
			(_room as DiningRoom).StartMeals(this.GetMyBufferValue(2));
		}
		List<int> list = _room.FacDics[this.roommenuid];
		int num = 0;
		foreach (int key in list)
		{
			TRoomcontent tRoomcontent = TRoomcontentReader.Lookup(key);
			if (tRoomcontent.Menulevel <= this.menulevel)
			{
				num += tRoomcontent.Construction;
			}
		}
		ProsperityProp.Inst.RoomContentUp(num);
	}

	public void Upgrade(Transform _tran, int _id)
	{
		Transform parent = this.Tran.parent;
		// Runs backwards because DestroyImmediate removes each child at once, shifting the later
		// indices. Every sibling except the new transform is destroyed.
		for (int i = parent.childCount - 1; i >= 0; i--)
		{
			Transform child = parent.GetChild(i);
			if (child != _tran)
			{
				UnityEngine.Object.DestroyImmediate(child.gameObject);
			}
		}
		this.tran = null;
		this.id = _id;
		this.tran = _tran;
		this.ResetDic(true);
		this.OnUpgrade();
	}

	/// <summary>
	/// The same as Upgrade, but the old sibling objects are left in place.
	/// </summary>
	public void UpgradeTwo(Transform _tran, int _id)
	{
		this.tran = null;
		this.id = _id;
		this.tran = _tran;
		this.ResetDic(true);
		this.OnUpgrade();
	}

	protected virtual void OnUpgrade()
	{
	}

	/// <summary>
	/// Returns true only on the first call. Later calls return false.
	/// </summary>
	public bool SetBinding()
	{
		if (!this.isBinding)
		{
			this.isBinding = true;
			return this.isBinding;
		}
		return false;
	}

	public float GetMyBufferValue(int _key)
	{
		float result = 0f;
		// TryGetValue leaves the result at 0 when the key is absent.
		this.myBufferDic.TryGetValue(_key, out result);
		return result;
	}

	/// <summary>
	/// Only key 40 (mood) and key 43 (health) affect the human, each with the bonus added. Other
	/// keys are ignored.
	/// </summary>
	public void AddHumanAttribute(AIHuman _ai, float _bonus = 0f)
	{
		foreach (KeyValuePair<int, float> keyValuePair in this.myBufferDic)
		{
			switch (keyValuePair.Key)
			{
			case 40:
				_ai.MoodControl(keyValuePair.Value + _bonus, true, false, true);
				break;
			case 43:
				_ai.HealthControl(keyValuePair.Value + _bonus, true, true);
				break;
			}
		}
	}

	private void GetPeople()
	{
	}

	public void WorkStart()
	{
		if (this.m_Timer != null)
		{
			this.m_Timer.gameObject.SetActive(true);
		}
		this.PlayStartOrEnd(true);
	}

	public void WorkEnd()
	{
		if (this.m_Timer != null)
		{
			this.m_Timer.gameObject.SetActive(false);
		}
		this.PlayStartOrEnd(false);
	}

	/// <summary>
	/// Returns false once PlayTime exceeds runTime, or RTime when _isRuntime is false. The clamp
	/// keeps the divisor at 0.01 or more, so a runTime of 0 cannot divide by zero. With runTime 4
	/// and PlayTime 1, the bar shows 0.25.
	/// </summary>
	public bool WorkUpdate(bool _isRuntime = true)
	{
		if (this.IsOn)
		{
			this.PlayTime += Time.deltaTime;
		}
		if (this.m_Timer != null)
		{
			InstrumentDictExtent.TimerFollow(this.m_Timer, this.Tran, this.PlayTime / Mathf.Clamp(_isRuntime ? this.runTime : this.RTime, 0.01f, float.MaxValue), 2.5f);
		}
		if (_isRuntime)
		{
			if (this.PlayTime > this.runTime)
			{
				return false;
			}
		}
		else if (this.PlayTime > this.RTime)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// The bar is created only once, so later calls with a different distance have no effect.
	/// </summary>
	public void ApplicationProgressBar(Vector3 _distance)
	{
		if (this.m_Timer == null)
		{
			this.m_Timer = UIProp.Inst.GetVertex(3, this.Tran.parent, 2.5f);
			if (this.m_Timer.GetComponent<VettexUI3D>() != null)
			{
				this.m_Timer.GetComponent<VettexUI3D>().distanVe3 = _distance;
			}
			this.m_Timer.gameObject.SetActive(true);
		}
	}

	protected override void OnExit()
	{
		base.OnExit();
		if (this.tran != null && this.tran.gameObject != null)
		{
			UnityEngine.Object.Destroy(this.tran.gameObject);
		}
	}

	public virtual void TempcampBorn(AIInstrument_Tempcamp_Attr _attr, Transform _tran, int _id)
	{
		// tran and id are set before OnBorn, because ResetDic looks up the row by id.
		this.tran = _tran;
		this.id = _id;
		this.MyStateManager = new IStateManager();
		this.OnBorn();
	}

	public void UpgradeTempCamp(Transform _tran, int _id)
	{
		this.id = _id;
		this.tran = _tran;
		// With no state manager, this runs first-time setup through OnBorn, which is a non-upgrade
		// reset. Otherwise only OnUpgrade runs, and ResetDic is not called.
		if (this.MyStateManager == null)
		{
			this.MyStateManager = new IStateManager();
			this.OnBorn();
		}
		this.OnUpgrade();
	}

	/// <summary>
	/// Effects applied by the last reset. After an upgrade it holds only the nonzero differences
	/// from the previous level.
	/// </summary>
	public Dictionary<int, float> bufferDic = new Dictionary<int, float>();

	protected Dictionary<int, float> myBufferDic = new Dictionary<int, float>();

	protected BaseRoom room;

	private bool isOn;

	private bool ispeople;

	private bool ispeopleNight;

	public float PlayTime;

	private bool isBinding;

	protected float runTime;

	/// <summary>
	/// The duration WorkUpdate uses when called with _isRuntime false.
	/// </summary>
	public float RTime;

	protected int roommenuid;

	protected int unitdescript;

	protected int unitId;

	protected int menulevel;

	private int startID;

	protected int iconIndex;

	private Transform m_Timer;
}
