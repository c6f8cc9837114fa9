/*
 * Tracks one growth fund row: which of its three reward slots are claimed and whether it is
 * unlocked. The constructor seeds claim flags from GrowthFundProp's claim map and then calls
 * Refresh, which recomputes the unlock state and may raise GrowthFundProp.IsTips.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 成长基金每个信息
/// </summary>
public class GrowthFundItemInfo
{
    /// <summary>
    /// id
    /// </summary>
    public int ID;
	/// <summary>
	///   GrowthFund表
	/// </summary>
	public GrowthFundItem GrowthFundItem;
	/// <summary>
	/// 是否解锁
	/// </summary>
	public bool IsUnlock;
	/// <summary>
	/// 是否领取
	/// </summary>
	public bool[] GetStarts = new bool[3];

    /// <summary>
    /// 第几期
    /// </summary>
    public int Phase;

	public GrowthFundItemInfo(GrowthFundItem _data,int _Phase)
    {
        ID = _data.ID;
        Phase = _Phase;
		GrowthFundItem = _data;

		// Slot i holds claim number i + 1, so GetStarts[0] is claim 1. An item with no entry in
		// the claim map starts with all three slots unclaimed.
		for (int i = 0; i < GetStarts.Length; i++) {
			int index = i + 1;
			if (GrowthFundProp.Inst.GetInfoDic != null && GrowthFundProp.Inst.GetInfoDic.ContainsKey(ID)) {
				GetStarts [i] = GrowthFundProp.Inst.GetInfoDic [ID].Contains (index);
			} else {
				GetStarts [i] = false;
			}
		}
		Refresh ();
    }

	public void Refresh(){
		bool lastIsUnlock = IsUnlock;
		switch (GrowthFundItem.Type) {
		case 1:
			// The item unlocks once its Level is at or below the current level, for example Level
			// 5 with the current level at 5 or 6. Type 1 compares against ProsperityProp and type
			// 2 against CheckpointProp; any other type leaves IsUnlock as it was.
			IsUnlock = GrowthFundItem.Level < ProsperityProp.Inst.Level || GrowthFundItem.Level == ProsperityProp.Inst.Level;
			break;
		case 2:
			IsUnlock = GrowthFundItem.Level < CheckpointProp.Inst.Level || GrowthFundItem.Level == CheckpointProp.Inst.Level;
			break;
		}
		if (lastIsUnlock != IsUnlock) {
			GlobalNotifier.Notify (EventProp.UIGrowthFundPortEvent.Name, new EventProp.UIGrowthFundPortEvent(0, ID));
		}
      
        List<int> _listNum = new List<int>();
        GrowthFundShopInfo info = GrowthFundShopInfoReader.Lookup(Phase);
        // Slot 0 can always be claimed, while slots 1 and 2 count only after the phase's first or
        // second shop item has been bought. The red dot is set when any of these slots is still
        // unclaimed on an unlocked item, and the loop stops at the first such slot.
        _listNum.Add(0);
        if (GrowthFundProp.Inst.GetShopinfo(info.ShopIDOne))
        {
            _listNum.Add(1);
        }
        if (GrowthFundProp.Inst.GetShopinfo(info.ShopIDTwo))
        {
            _listNum.Add(2);
        }
		if (IsUnlock) {
			for (int i = 0; i < _listNum.Count; i++) {
				if (GetStarts [_listNum[i]] == false) {
					//红点
					GrowthFundProp.Inst.IsTips = true;
					return;
				}
            }
		}
            
	}

	/// <summary>
	/// 刷新领取情况
	/// </summary>
	/// <param name="_index">领取索引</param>
	public void RefreshGetStarts(int _index)
	{
		// _index is the 1-based claim number, so only values 1 to 3 fit GetStarts.
		GetStarts [_index - 1] = true;
		GlobalNotifier.Notify (EventProp.UIGrowthFundPortEvent.Name, new EventProp.UIGrowthFundPortEvent(0, ID));
	}
}
