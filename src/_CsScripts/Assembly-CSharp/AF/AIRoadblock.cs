/*
 * Roadblock instrument with hit points, a dodge chance, a three-stage broken state shown by scene
 * objects, timed repair by repairmen, and a sliding open and close for roadblocks whose parent is
 * named "9" or "10". Effect key 15 from OnResetDic raises max HP instead of entering bufferDic.
 * DropHp, AddHp and SetHp clamp hp to the range 0 to maxHp, then update the broken state through
 * BrokenControl and refresh the floating HP bar through ChangeHpUI. OnUpdate calls Repairing every
 * frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AIRoadblock : AIInstrument
{
	public float Hp
	{
		get
		{
			return this.hp;
		}
	}

	public float MaxHp
	{
		get
		{
			return this.maxHp;
		}
	}

	protected Transform VertexUI
	{
		get
		{
			// Fetched again on demand, because ChangeHpUI releases the bar and nulls this field.
			if (this.vertexUI == null)
			{
				this.vertexUI = UIProp.Inst.GetVertex(1, this.tran.parent, 1.5f);
			}
			return this.vertexUI;
		}
	}

	public int RoadIndex
	{
		get
		{
			if (this.roadIndex == 0)
			{
				// Cached after the first call as 6 plus the first integer in Unitname. For
				// example, "2,5" gives 8.
				this.roadIndex = 6 + PublicFunction.SplitStringToInt(TRoomcontentReader.Lookup(this.ID).Unitname, ',')[0];
			}
			return this.roadIndex;
		}
	}

	public float Dodge
	{
		get
		{
			return this.skill_dodge_46;
		}
	}

	public void ChangeSkillDodgeBasic(float _value)
	{
		this.skill_dodge_46 = _value;
	}

	/// <summary>
	/// Only repairmen in their enter state count toward repair speed.
	/// </summary>
	private int aIRepairingMens
	{
		get
		{
			int num = 0;
			for (int i = 0; i < this.aIRepairmens.Count; i++)
			{
				if (this.aIRepairmens[i].IsEnterState)
				{
					num++;
				}
			}
			return num;
		}
	}

	protected override void OnBorn()
	{
		base.BindingColTools(this.tran.parent);
		this.vertexUI = UIProp.Inst.GetVertex(1, this.tran.parent, 1.5f);
		base.OnBorn();
	}

	protected override void OnUpgrade()
	{
		base.OnUpgrade();
		this.UpgradeBroken();
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		this.Repairing();
	}

	/// <summary>
	/// maxHp grows by the key-15 value on each reset. With upgrade deltas, a level going from 100
	/// to 150 adds 50 to maxHp, and adds 50 to hp too unless hp is 0.
	/// </summary>
	protected override void OnResetDic(Dictionary<int, float> _dic)
	{
		this.bufferDic.Clear();
		foreach (KeyValuePair<int, float> keyValuePair in _dic)
		{
			if (keyValuePair.Value != 0f)
			{
				if (keyValuePair.Key != 15)
				{
					this.AddDic(keyValuePair.Key, keyValuePair.Value);
				}
				else
				{
					this.maxHp += keyValuePair.Value;
					if (this.hp > 0f)
					{
						this.AddHp(keyValuePair.Value, true);
					}
					DebugGame.Log("~~~~~~~路障的血量" + (this.hp > 0f).ToString() + this.hp.ToString() + "  " + keyValuePair.Value.ToString(), new string[0]);
				}
			}
		}
	}

	/// <summary>
	/// Returns 0 when the attack is dodged or the roadblock is already down. Otherwise it returns
	/// the door room's Damage, not the HP lost. The shown damage number is _num, even when the
	/// clamp absorbs part of it.
	/// </summary>
	public float DropHp(float _num, params DamageSource[] damageSources)
	{
		if (UnityEngine.Random.Range(0f, 1f) < this.Dodge)
		{
			return 0f;
		}
		if (this.hp <= 0f)
		{
			return 0f;
		}
		this.hp = Mathf.Clamp(this.hp - _num, 0f, this.maxHp);
		UIProp.Inst.ShowDamage(false, this.Tran, _num, false, damageSources);
		if (this.hp <= 0f)
		{
			this.BrokenControl(brokenEnum.completelyBroken, true);
		}
		this.ChangeHpUI();
		DoorRoom doorRoom = this.GetRoom() as DoorRoom;
		return doorRoom.Damage;
	}

	public brokenEnum brokenE
	{
		get
		{
			return this.curBrokenState;
		}
	}

	public void BrokenControl(brokenEnum _brokenState, bool _isChange)
	{
		// When _isChange is true, the call is skipped if the state is unchanged. Passing false
		// forces the scene objects to refresh.
		if (_isChange && this.curBrokenState == _brokenState)
		{
			return;
		}
		this.curBrokenState = _brokenState;
		if (this.GetRoom() == null)
		{
			return;
		}
		TRoomcontent tRoomcontent = TRoomcontentReader.Lookup(this.ID);
		// Looks up the node at "<roomId>/dot/<Facid>". Each of the intact, broken and fully broken
		// objects is active only for its matching state.
		Transform transform = MapManager.Inst.root.Find(this.GetRoomId().ToString() + "/dot/" + tRoomcontent.Facid.ToString());
		transform.Find(tRoomcontent.Resources1).gameObject.SetActive(_brokenState == brokenEnum.goodCondition);
		string resource = tRoomcontent.Resources1 + "_" + OtherStr.broken.ToString();
		AIManager.Inst.CreatObjInstrumentBroken(resource, transform, OtherStr.broken).transform.gameObject.SetActive(_brokenState == brokenEnum.halfDamage);
		string resource2 = tRoomcontent.Resources1 + "_" + OtherStr.brokefull.ToString();
		AIManager.Inst.CreatObjInstrumentBroken(resource2, transform, OtherStr.brokefull).transform.gameObject.SetActive(_brokenState == brokenEnum.completelyBroken);
		// Keeps a sliding roadblock's open offset when the visible model is swapped.
		if (this.isPlayAnim)
		{
			Transform transform2 = this.tran.Find("luzhang");
			Transform transform3 = this.tran.parent.Find("broken/luzhang");
			Vector3 lzpositon = this.GetLZPositon();
			if (transform2 != null)
			{
				transform2.localPosition = lzpositon;
			}
			if (transform3 != null)
			{
				transform3.localPosition = lzpositon;
			}
		}
	}

	private void UpgradeBroken()
	{
		// A fully broken roadblock stays fully broken at night. Otherwise full HP shows good
		// condition and anything less shows half damage, even at 0 HP.
		if (this.curBrokenState == brokenEnum.completelyBroken && TimeManager.Inst.CurrentIsNight())
		{
			this.BrokenControl(brokenEnum.completelyBroken, false);
			return;
		}
		if (this.hp >= this.maxHp)
		{
			this.BrokenControl(brokenEnum.goodCondition, false);
			return;
		}
		this.BrokenControl(brokenEnum.halfDamage, false);
	}

	/// <summary>
	/// When _isFirst is true, the switch to good condition at full HP is suppressed. A fully broken
	/// roadblock moves to half damage after any heal, unless it has already become good.
	/// </summary>
	public void AddHp(float _num, bool _isFirst)
	{
		this.hp = Mathf.Clamp(this.hp + _num, 0f, this.maxHp);
		if (!_isFirst && this.hp >= this.maxHp)
		{
			this.BrokenControl(brokenEnum.goodCondition, true);
		}
		if (this.curBrokenState == brokenEnum.completelyBroken)
		{
			this.BrokenControl(brokenEnum.halfDamage, true);
		}
		this.ChangeHpUI();
	}

	private void ChangeHpUI()
	{
		// A bar is set and then released at once at full or zero HP. The next change fetches a new
		// one through VertexUI.
		this.VertexUI.Find("hp").GetComponent<Slider>().value = this.hp / this.maxHp;
		if ((this.hp >= this.maxHp && this.vertexUI != null) || this.hp <= 0f)
		{
			UIProp.Inst.RecycleVertex(1, this.VertexUI.gameObject);
			this.vertexUI = null;
		}
	}

	/// <summary>
	/// Exactly 0 gives fully broken, anything below max gives half damage, and max gives good
	/// condition.
	/// </summary>
	public void SetHp(float _hp)
	{
		this.hp = Mathf.Clamp(_hp, 0f, this.maxHp);
		this.ChangeHpUI();
		if (this.hp == 0f)
		{
			this.BrokenControl(brokenEnum.completelyBroken, true);
			return;
		}
		if (this.hp < this.maxHp)
		{
			this.BrokenControl(brokenEnum.halfDamage, true);
			return;
		}
		this.BrokenControl(brokenEnum.goodCondition, true);
	}

	public AIRoadblock TryGetOtherAI(Vector3 _ve)
	{
		DoorRoom doorRoom = this.GetRoom() as DoorRoom;
		return doorRoom.TryGetOtherRoadback(_ve);
	}

	public void AddRepairMan(AIRepairman _ai)
	{
		this.aIRepairmens.Add(_ai);
	}

	public void SetIsRepairing(bool _isRepairing)
	{
		this.repairingTimer = 0f;
		this.IsRepairing = _isRepairing;
	}

	/// <summary>
	/// Heals once per whole second by GateRepairSpeed times blockRepairingEffetial times the active
	/// repairmen. For example, 5 × 2 × 3 gives 30. At full HP, every repairman is released and
	/// removed, and repair stops.
	/// </summary>
	public void Repairing()
	{
		if (!this.IsRepairing)
		{
			return;
		}
		this.repairingTimer += Time.deltaTime;
		if (this.repairingTimer >= 1f)
		{
			this.repairingTimer = 0f;
			this.AddHp(MapManagerProp.Inst.GetBuildingRoom().GateRepairSpeed * GameProp.Inst.MyGameConfig.blockRepairingEffetial * (float)this.aIRepairingMens, false);
			MapManagerProp.Inst.SetDateDooHP(false);
			if (this.hp >= this.maxHp)
			{
				// Runs backwards because RemoveAt shifts the later entries.
				for (int i = this.aIRepairmens.Count - 1; i >= 0; i--)
				{
					this.aIRepairmens[i].WorkOver();
					this.aIRepairmens.RemoveAt(i);
					this.IsRepairing = false;
				}
			}
		}
	}

	private bool isPlayAnim
	{
		get
		{
			// Only roadblocks under parents "9" and "10" slide. "9" is the left one and uses
			// vectorL.
			return this.tran.parent.name == "9" || this.tran.parent.name == "10";
		}
	}

	private bool isletf
	{
		get
		{
			return this.tran.parent.name == "9";
		}
	}

	public void OpenRoadnlock()
	{
		// The isOpen guard keeps repeated open or close calls from replaying the animation.
		if (!this.isPlayAnim || this.isOpen)
		{
			return;
		}
		this.isOpen = true;
		this.RoadnlockMoveOpen();
	}

	public void ExitRoadnlock()
	{
		if (!this.isPlayAnim || !this.isOpen)
		{
			return;
		}
		this.isOpen = false;
		this.RoadnlockMoveRestore();
	}

	/// <summary>
	/// In good condition the intact model animates and the broken model jumps to the offset. At
	/// half damage the broken model animates and the intact model jumps. When fully broken, both
	/// jump without animation.
	/// </summary>
	private void RoadnlockMoveOpen()
	{
		Transform transform = this.tran.Find("luzhang");
		Transform transform2 = this.tran.parent.Find("broken/luzhang");
		if (this.curBrokenState == brokenEnum.goodCondition)
		{
			Animator component = transform.GetComponent<Animator>();
			component.enabled = true;
			string name = this.isletf ? "9_leave" : "10_leave";
			component.Play(name);
			if (transform2 != null)
			{
				Vector3 localPosition = this.isletf ? this.vectorL : this.vectorR;
				transform2.localPosition = localPosition;
				return;
			}
		}
		else if (this.curBrokenState == brokenEnum.halfDamage)
		{
			Animator component2 = transform2.GetComponent<Animator>();
			component2.enabled = true;
			string name2 = this.isletf ? "9_leave" : "10_leave";
			component2.Play(name2);
			if (transform != null)
			{
				Vector3 localPosition2 = this.isletf ? this.vectorL : this.vectorR;
				transform.localPosition = localPosition2;
				return;
			}
		}
		else
		{
			Vector3 localPosition3 = this.isletf ? this.vectorL : this.vectorR;
			if (transform2 != null)
			{
				transform2.localPosition = localPosition3;
			}
			transform.localPosition = localPosition3;
		}
	}

	/// <summary>
	/// Mirrors the open move, using the "_back" clips and a zero offset.
	/// </summary>
	private void RoadnlockMoveRestore()
	{
		Transform transform = this.tran.Find("luzhang");
		Transform transform2 = this.tran.parent.Find("broken/luzhang");
		if (this.curBrokenState == brokenEnum.goodCondition)
		{
			Animator component = transform.GetComponent<Animator>();
			component.enabled = true;
			string name = this.isletf ? "9_back" : "10_back";
			component.Play(name);
			if (transform2 != null)
			{
				transform2.localPosition = Vector3.zero;
				return;
			}
		}
		else if (this.curBrokenState == brokenEnum.halfDamage)
		{
			Animator component2 = transform2.GetComponent<Animator>();
			component2.enabled = true;
			string name2 = this.isletf ? "9_back" : "10_back";
			component2.Play(name2);
			if (transform != null)
			{
				transform.localPosition = Vector3.zero;
				return;
			}
		}
		else
		{
			if (transform2 != null)
			{
				transform2.localPosition = Vector3.zero;
			}
			transform.localPosition = Vector3.zero;
		}
	}

	public void RefreshLZPositon()
	{
		if (!this.isPlayAnim)
		{
			return;
		}
		Transform transform = this.tran.Find("luzhang");
		transform.localPosition = this.GetLZPositon();
	}

	private Vector3 GetLZPositon()
	{
		Vector3 result;
		if (this.isOpen && this.isPlayAnim)
		{
			result = (this.isletf ? this.vectorL : this.vectorR);
		}
		else
		{
			result = Vector3.zero;
		}
		return result;
	}

	private float maxHp;

	private Transform vertexUI;

	private int roadIndex;

	/// <summary>
	/// Chance compared against a uniform roll in DropHp.
	/// </summary>
	protected float skill_dodge_46;

	private brokenEnum curBrokenState;

	private bool IsRepairing;

	private float repairingTimer;

	private bool isOpen;

	/// <summary>
	/// Starts above 0 so that the first OnResetDic passes the hp &gt; 0 check and fills hp. For
	/// example, key 15 = 100 gives maxHp 100 and hp clamped from 100.1 to 100.
	/// </summary>
	private float hp = 0.1f;

	public List<AIRepairman> aIRepairmens = new List<AIRepairman>();

	private Vector3 vectorL = new Vector3(3.42f, 0f, 0f);

	private Vector3 vectorR = new Vector3(-3.42f, 0f, 0f);
}
