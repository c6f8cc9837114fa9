/*
 * Tracks whether the first reward has been claimed using two int flags, where 1 means done. Once
 * state is 1, neither setter changes anything. Setting rewardState to 1 also blocks
 * GetFirstRewardCurrentState, but GetLastRewardState can still overwrite it.
 * Callback_GetFirstRewards builds two currency rewards from shop config row 4 and passes them,
 * with the given cards, to CardManage. It then marks the reward taken and sends refresh events 43
 * and 44.
 */
using System.Collections.Generic;
using CS;

public class FirstRewardProp
{
    public static readonly FirstRewardProp Inst = Singleton<FirstRewardProp>.Inst;
    // 第一次是否领取奖励1领取
    public int rewardState;
    /// <summary>
    /// 获取奖励状态
    /// </summary>
    public int state;
    /// <summary>
    /// Sets both flags to the same value and sends refresh event 43, unless state is already 1.
    /// </summary>
    public void GetLastRewardState(int _rewardState)
    {
        if (state == 1)
        {
            return;
        }
        state = _rewardState;
        rewardState = _rewardState;
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name,
            new EventProp.RefreshResEvent(43));
    }

    /// <summary>
    /// Changes only rewardState, and does nothing once either flag is 1.
    /// </summary>
    public void GetFirstRewardCurrentState(int _rewardState)
    {
        if (state == 1 || rewardState == 1)
        {
            return;
        }

        rewardState = _rewardState;
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name,
            new EventProp.RefreshResEvent(43));
    }

    /// <summary>
    /// AwardType and AwardNum are split on ';' and paired by position, so each needs at least two
    /// entries. _tcardlist must hold at least one element, because its first entry is read.
    /// </summary>
    public void Callback_GetFirstRewards(LevelGiftCard[] _tcardlist)
    {
        ShopCoordination ttagdata = ShopCoordinationReader.Lookup(4);
        DebugGame.Log("check tc Callback_GetTempCampRewards !!!");
        List<PresentationRewards> tidlist = new List<PresentationRewards>();
        string[] ttype = ttagdata.AwardType.Split(";");
        string[] tcount = ttagdata.AwardNum.Split(";");
        PresentationRewards tdiamonrewards =
            new PresentationRewards(
                ShopManager.Inst.GetRewardIDToPresentationRewardType(int.Parse(ttype[0])),
                0, 0, 0, int.Parse(tcount[0]));
        tidlist.Add(tdiamonrewards);
        PresentationRewards tgoldrewards =
            new PresentationRewards(
                ShopManager.Inst.GetRewardIDToPresentationRewardType(int.Parse(ttype[1])),
                0, 0, 0, int.Parse(tcount[1]));
        tidlist.Add(tgoldrewards);
        DebugGame.Log("check reward  diamond count " + tcount[0]);
        DebugGame.Log("奖励为60");
        DebugGame.Log("check reward  diamond count " + tcount[1]);
        DebugGame.Log("奖励为10000");
        DebugGame.Log("_tcardlist");
        DebugGame.Log("_tcardlist" + _tcardlist[0].id.ToString());
        DebugGame.Log("_tcardlist标记是22和二五");

        DebugGame.Log("currentNum" + _tcardlist[0].currentNum.ToString());


        CardManage.Inst.ObtainLevelGiftDealWith(_tcardlist, tidlist);
        // Sets rewardState to 1 unless a flag was already 1, in which case only event 44 below
        // still fires.
        GetFirstRewardCurrentState(1);
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name,
            new EventProp.RefreshResEvent(44));
    }
}
