/*
 * Keeps the player's growth fund state: bought shop IDs, claimed reward slots, the accumulated
 * diamond total and one GrowthFundItemInfo list for each of phases 1 to 3. Awake builds this state
 * from saved data, and then RefreshInfo recomputes every item's unlock state and the IsTips red
 * dot. AddShopID and GetGrowthItemAward change the state after a purchase or a claim, and both
 * call RefreshInfo at the end so newly claimable slots show up. The GetShopinfo overloads answer
 * purchase checks, which GrowthFundItemInfo.Refresh uses to decide which paid slots count.
 */
using System.Collections.Generic;
using UnityEngine;
using CS;
using System;
using DG.Tweening;

public class GrowthFundProp
{
    public static readonly GrowthFundProp Inst = Singleton<GrowthFundProp>.Inst;

    //是否有可以领取奖励
    public bool IsTips;
    //积累的钻石
    private int totalGFDiamond;
    //所有信息
    private Dictionary<int, List<GrowthFundItemInfo>> growthFundInfoDic = new Dictionary<int, List<GrowthFundItemInfo>>();
    //购买过的商店 商品ID
    private List<int> buyShopIDs = new List<int>();
    //领取信息<itemid,领取着是<1,2,3>>
    private Dictionary<int, List<int>> getInfoDic = new Dictionary<int, List<int>>();
    //存储每个期数里免费奖励的钻石总数
    public int[] GFDiamonds = new int[3];


    public Dictionary<int, List<GrowthFundItemInfo>> GrowthFundInfoDic
    {
        get { return growthFundInfoDic; }
    }
    public List<int> BuyShopIDs
    {
        get { return buyShopIDs; }
    }
    public Dictionary<int, List<int>> GetInfoDic
    {
        get { return getInfoDic; }
    }

    /// <summary>
    /// 积累的钻石
    /// </summary>
    public int TotalGFDiamond
    {
        get { return totalGFDiamond;}
    }

    public void Awake(GrowthFunds data)
    {
        if (data.shopIds != null)
        {
            // The saved IDs are copied into a new list, so the saved array is not shared with
            // buyShopIDs.
            buyShopIDs = new List<int>(data.shopIds);
        }
        totalGFDiamond = data.totalGFDiamond;
        //初始化领取信息
        if (data.receiveIds != null)
        {
            for (int i = 0; i < data.receiveIds.Length; i++)
            {
                // Each entry is read as "itemID,receiveID", and int.Parse throws if either part is
                // not a number. Several entries for one item collect into one list, so "7,1" and
                // "7,3" give item 7 the list [1, 3].
                string[] curInfo = data.receiveIds[i].Split(',');
                int itemID = int.Parse(curInfo[0]);
                int receiveID = int.Parse(curInfo[1]);
                if (!getInfoDic.ContainsKey(itemID))
                {
                    getInfoDic.Add(itemID, new List<int>());
                }
                getInfoDic[itemID].Add(receiveID);
            }
        }
        //初始化growthFundInfoDic
        for (int i = 1; i <= 3; i++)
        {
            int _dimond = 0;

            // The claim map is filled before this loop on purpose, because each GrowthFundItemInfo
            // constructor reads it through Inst.
            GrowthFundShopInfo info = GrowthFundShopInfoReader.Lookup(i);
            if (info != null)
            {
                List<GrowthFundItemInfo> list = new List<GrowthFundItemInfo>();
                // Rows StartID to EndID of the phase's shop entry make up the phase, and IDs with
                // no item row are skipped. A phase with no shop entry gets no list and leaves its
                // GFDiamonds slot at 0.
                for (int j = info.StartID; j <= info.EndID; j++)
                {
                    GrowthFundItem item = GrowthFundItemReader.Lookup(j);
                    if (item != null)
                    {
                        GrowthFundItemInfo itemInfo = new GrowthFundItemInfo(item, i);
                        if (getInfoDic.ContainsKey(j))
                        {
                            for (int k = 0; k < getInfoDic[j].Count; k++)
                            {
                                // A stored claim number of 1 to 3 maps to slots 0 to 2.
                                int index = (int)getInfoDic[j][k] - 1;
                                itemInfo.GetStarts[index] = true;
                            }
                        }
                        list.Add(itemInfo);
                        // Only free rewards of type 1 (diamonds) are added. For example,
                        // FreeTypeOne 1 with 10, FreeTypeTwo 2 with 500 and FreeTypeThree 1 with
                        // 20 add 30 to the phase total.
                        if (item.FreeTypeOne == 1)
                        {
                            _dimond += item.FreeNumOne;
                        }
                        if (item.FreeTypeTwo == 1)
                        {
                            _dimond += item.FreeNumTwo;
                        }
                        if (item.FreeTypeThree == 1)
                        {
                            _dimond += item.FreeNumThree;
                        }
                    }
                }
                // Dictionary.Add throws on a repeated key, so Awake expects to fill an empty
                // growthFundInfoDic once.
                growthFundInfoDic.Add(i, list);
                GFDiamonds[i - 1] = _dimond;
            }
        }
        // Each item's constructor may already have set IsTips. RefreshInfo clears it and
        // recomputes it over all items.
        RefreshInfo();
    }

	public GrowthFundItemInfo GetGrowthFundItemInfo(int _id)
	{
        GrowthFundItem item = GrowthFundItemReader.Lookup(_id);

        // The item's Phase selects the list to search, and the search is a linear scan by ID. An
        // ID that is missing from that list returns null.
        List<GrowthFundItemInfo> list = Inst.GrowthFundInfoDic[item.Phase];
        for (int i = 0; i < list.Count; i++)
        {
            if (_id == list[i].ID)
            {
                return list[i];
            }
        }
        return null;
	}
	
	/// <summary>
	/// 是否全部领取完
	/// </summary>
	/// <returns><c>true</c>, if get finish was ised, <c>false</c> otherwise.</returns>
	/// <param name="index">Index.</param>
	public bool IsGetFinish(int index)
	{
        
        // index is a phase key from 1 to 3. Paid slots count too, so the phase is finished only
        // when every slot of every item is claimed, and an empty list returns true.
        List<GrowthFundItemInfo> list = growthFundInfoDic[index];
        for (int i = 0; i < list.Count; i++)
        {
            for (int k = 0; k < list[i].GetStarts.Length; k++)
            {
                if (!list[i].GetStarts [k])   //有任何一个未领取
                    return false;
            }
        }
        return true;
	}
    public void RefreshInfo()
    {
        // IsTips is only ever set to true inside Refresh, so it must be cleared here before the
        // items are walked for the result to reflect the current state.
        IsTips = false;
        foreach (KeyValuePair<int, List<GrowthFundItemInfo>> all in GrowthFundInfoDic)
        {
            for (int i = 0; i < all.Value.Count; i++)
            {
                all.Value[i].Refresh();
            }
        }
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(48));
    }
    /// <summary>
    /// 添加购买商店ID  1阶段1  2阶段2  3阶段2
    /// </summary>
    /// <param name="_shopid"></param>
    public void AddShopID(int _shopid)
    {
        List<int> levelUpList = new List<int>() { 40, 41, 42, 43, 44, 45 };
        List<int> chapterOpenList = new List<int>() { 1368, 1369, 1370, 1371, 1372, 1373 };
        // An analytics event is reported for the shop ID, and the purchase reward is granted
        // before the ID is recorded.
        SDKManager.inst.BuryThePoint(_shopid, levelUpList, chapterOpenList, true);
        ShopManager.Inst.GrowthFundAward(_shopid);

        // The ID is stored only once. It is recorded before RefreshInfo so that Refresh already
        // counts the newly paid slots when it sets the red dot.
        if (!buyShopIDs.Contains(_shopid))
        {
            buyShopIDs.Add(_shopid);
        }
        RefreshInfo();
		GlobalNotifier.Notify (EventProp.UIGrowthFundPortEvent.Name, new EventProp.UIGrowthFundPortEvent(1, 0));
    }  


    /// <summary>
    /// 直接根据商品id 判断 是否购买 只适用于  44 、45
    /// </summary>
    /// <param name="_shopid"></param>
    /// <returns></returns>
    public bool GetShopinfo(int _shopid)
    {
        if (buyShopIDs == null)
            return false;
        if (buyShopIDs.Contains(_shopid))
            return true;
        return false;
    }
    /// <summary>
    /// 根据index 判断 是否购买   index =1 判断是否购买44   index=2判断是否购买45
    /// </summary>
    /// <param name="_info"></param>
    /// <param name="_index"></param>
    /// <returns></returns>
    public bool GetShopinfo(GrowthFundItemInfo _info,int _index)
    {
        GrowthFundShopInfo shopinfo =  GrowthFundShopInfoReader.Lookup(_info.GrowthFundItem.Phase);
        int _shopID = 0;
        // Index 1 checks the phase's ShopIDOne and index 2 checks ShopIDTwo. Any other index
        // leaves _shopID at 0 and tests for that ID instead.
        switch (_index)
        {
            case 1:
                _shopID = shopinfo.ShopIDOne;
                break;
            case 2:
                _shopID = shopinfo.ShopIDTwo;
                break;
            default:
                break;
        }

        if (buyShopIDs == null)
            return false;
        if (buyShopIDs.Contains(_shopID))
            return true;
        return false;
    }

	/// <summary>
	/// 领取免费奖励
	/// </summary>
	/// <param name="_data">Data.</param>
	public void GetGrowthItemAward(GrowthFundRewardData _data)
	{
        GrowthFundItem item = GrowthFundItemReader.Lookup(_data.gfId);


        // The diamond total comes from the server response rather than being added up on the
        // client.
        totalGFDiamond = _data.totalGFDiamond;

        // freeType starts at 1, so a receiveId outside 1 to 3 takes the diamond branch with an
        // amount of 0.
        int freeType = 1;   //免费奖励类型  1钻石  2金币
        int num = 0;    //免费奖励数额
        switch (_data.receiveId)
        {
            case 1:
                freeType = item.FreeTypeOne;
                num = item.FreeNumOne;
                break;
            case 2:
                freeType = item.FreeTypeTwo;
                num = item.FreeNumTwo;
                break;
            case 3:
                freeType = item.FreeTypeThree;
                num = item.FreeNumThree;
                break;
            default:
                break;
        }    
        if (freeType == 1)
        {
            // For diamonds, Coin is overwritten with the server's balance and pushed to the map
            // before the fly-in effect plays. For type 2 only the effect plays here.
            PlayerProp.Inst.Coin = _data.diamond;
            MapManagerProp.Inst.ControlMapMoney(PlayerProp.Inst.Coin);
            DoTweenManager.Inst.UITween_Ueattifly(1, num);
        }
        else if(freeType == 2)
        {
            DoTweenManager.Inst.UITween_Ueattifly(3, num);
        }



        // The slot is marked claimed and the UI is notified before RefreshInfo, so the red dot no
        // longer counts this slot.
        GetGrowthFundItemInfo(_data.gfId).RefreshGetStarts(_data.receiveId);

        //埋点
        BurialPoint(_data.gfId, _data.receiveId);

        RefreshInfo();
	}

    /// <summary>
    /// 触发埋点
    /// </summary>
    /// <param name="_gfId"></param>
    /// <param name="_receiveId"></param>
    private void BurialPoint(int _gfId, int _receiveId)
    {
        // Each claim number from 1 to 3 reports against its own event list, and any other number
        // reports nothing.
        if (_receiveId == 1)
        {
            List<int> _levelList = new List<int>() { 1,2,3,4,5,6,7,8,9,10,11 };
            List<int> _chapterList = new List<int>() { 1374,1375,1376,1377,1378,1379,1380,1381,1382,1383,1384 };

            SDKManager.inst.BuryThePoint(_gfId, _levelList, _chapterList, true);
        }
        if (_receiveId == 2)
        {
            List<int> _levelList = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
            List<int> _chapterList = new List<int>() { 1385, 1386, 1387, 1388, 1389, 1390, 1391, 1392, 1393, 1394, 1395 };

            SDKManager.inst.BuryThePoint(_gfId, _levelList, _chapterList, true);
        }
        if (_receiveId == 3)
        {
            List<int> _levelList = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
            List<int> _chapterList = new List<int>() { 1396, 1397, 1398, 1399, 1400, 1401, 1402, 1403, 1404, 1405, 1406 };

            SDKManager.inst.BuryThePoint(_gfId, _levelList, _chapterList, true);
        }
    }

}
