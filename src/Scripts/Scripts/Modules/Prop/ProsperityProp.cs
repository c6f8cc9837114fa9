/*
 * Keeps a running construction total and derives the prosperity level from the Prosperity table,
 * whose row for level i holds in Num the total needed to reach it. RoomContentUp adds points,
 * recomputes the level and, when the level rises, notifies listeners and asks for the level-up
 * view. Rises before LoadOver are marked as already shown, so loading pops up no view. ShowUp and
 * ChangeShow then advance shownLevel one level per view, and Clear resets everything to level 1.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 繁荣度(建设度)
/// 所有已建设施的建设值(TRoomcontent.Construction)累加为建设度, 繁荣度等级由 Prosperity 表(Num 为达到该等级所需的累计建设度)得出;
/// 升级时弹出 UIProsperityUp 并领取该等级奖励(awardType/awardNum), awardType 4/5/6 为功能解锁(关卡/芯片/每日任务).
/// ProsperityAbout 表: 设施配置(Id)需要的繁荣度等级(Num).
/// </summary>
public class ProsperityProp
{
    public static readonly ProsperityProp Inst = Singleton<ProsperityProp>.Inst;

    /// <summary>
    /// 每日任务解锁的奖励类型
    /// </summary>
    const int DailyAwardType = 6;

    int construction;
    int level = 1;
    /// <summary>
    /// 已经弹出过升级界面的等级
    /// </summary>
    int shownLevel = 1;
    /// <summary>
    /// 营地载入完成前累加的建设度不弹升级界面
    /// </summary>
    bool isLoaded;
    /// <summary>
    /// 升级界面正在显示
    /// </summary>
    bool isShow;

    /// <summary>
    /// 繁荣度等级
    /// </summary>
    public int Level { get { return level; } }

    /// <summary>
    /// 当前等级奖励类型(升级界面 effect/{iconIndex})
    /// </summary>
    public int iconIndex;

    /// <summary>
    /// 解锁按钮飞入后的光圈
    /// </summary>
    public GameObject lightVfx;

    /// <summary>
    /// 主界面建设度进度特效
    /// </summary>
    public GameObject Ueprogress;

    /// <summary>
    /// 建设度 "当前/下一级所需"
    /// </summary>
    public string ConstructionStr
    {
        get
        {
            // Past the last table row only the total is shown; otherwise, for example, 350 with a
            // next Num of 500 gives "350/500".
            Prosperity next = ProsperityReader.Lookup(level + 1);
            if (next == null)
                return construction.ToString();
            return construction + "/" + next.Num;
        }
    }

    /// <summary>
    /// 每日任务是否已由繁荣度解锁
    /// </summary>
    public bool IsDaily
    {
        get
        {
            // Checks every level reached so far, so an unlock granted at an earlier level still
            // counts.
            for (int i = 1; i <= level; i++)
            {
                Prosperity p = ProsperityReader.Lookup(i);
                if (p != null && p.awardType == DailyAwardType)
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 设施(配置)升级建设度增加
    /// </summary>
    public void RoomContentUp(int _num)
    {
        construction += _num;
        // The level is recomputed from the whole total, so one call can cross several levels; isUp
        // is true only when the level rose.
        int lv = CalculateLevel(construction);
        bool isUp = lv > level;
        level = lv;
        GlobalNotifier.Notify(EventProp.ProsperityEvent.Name, new EventProp.ProsperityEvent(1, !isLoaded));
        if (!isUp)
            return;
        Prosperity p = ProsperityReader.Lookup(level);
        iconIndex = p != null ? p.awardType : 0;
        GrowthFundProp.Inst.RefreshInfo();
        GlobalNotifier.Notify(EventProp.ProsperityEvent.Name, new EventProp.ProsperityEvent(0, !isLoaded));
        if (!isLoaded)
        {
            // Marking the rise as shown leaves ShowUp nothing pending once loading ends.
            shownLevel = level;
            return;
        }
        ShowUp();
    }

    /// <summary>
    /// 营地载入完成, 之后的升级才弹出升级界面
    /// </summary>
    public void LoadOver()
    {
        isLoaded = true;
        shownLevel = level;
        //载入的繁荣度决定临时营地入口(UIMain 在营地载入前已打开)
        GlobalNotifier.Notify(EventProp.ProsperityEvent.Name, new EventProp.ProsperityEvent(2));
    }

    /// <summary>
    /// 营地退出(切换账号)时清空, 重新载入会重新累加
    /// </summary>
    public void Clear()
    {
        construction = 0;
        level = shownLevel = 1;
        isLoaded = isShow = false;
        iconIndex = 0;
    }

    int CalculateLevel(int _construction)
    {
        int lv = 1;
        // Walks up from level 2 until a row is missing or needs more than the total. For example,
        // with Nums 100, 300 and 600 for levels 2 to 4 and a total of 350, levels 2 and 3 pass, 4
        // stops the loop, and the result is 3.
        for (int i = 2; ; i++)
        {
            Prosperity p = ProsperityReader.Lookup(i);
            if (p == null || p.Num > _construction)
                break;
            lv = i;
        }
        return lv;
    }

    void ShowUp()
    {
        // Only one view is open at a time. ChangeShow(false) comes back here when the view closes
        // and pops the next pending level.
        if (isShow || shownLevel >= level)
            return;
        // Advances one level per view, so a jump from 2 to 4 shows level 3 first, then level 4
        // after that view closes.
        shownLevel++;
        isShow = true;
        Prosperity p = ProsperityReader.Lookup(shownLevel);
        iconIndex = p != null ? p.awardType : 0;
        UIManager.Show<UIProsperityUp>();
    }

    /// <summary>
    /// 升级界面关闭(false); 还有未展示的升级时继续弹出
    /// </summary>
    public void ChangeShow(bool _isShow)
    {
        isShow = _isShow;
        if (!isShow)
            ShowUp();
    }

    /// <summary>
    /// 功能解锁动画结束: 刷新主界面解锁状态
    /// </summary>
    public void RefreshUnlockData()
    {
        if (lightVfx != null)
            lightVfx.SetActive(false);
        GlobalNotifier.Notify(EventProp.ProsperityEvent.Name, new EventProp.ProsperityEvent(0));
    }

    /// <summary>
    /// 配置的下一级是否受繁荣度限制
    /// </summary>
    /// <param name="_roomContentId">配置id</param>
    /// <param name="_lv">需要的繁荣度等级</param>
    /// <returns>true: 繁荣度不足</returns>
    public bool GetMaxLv(int _roomContentId, out int _lv)
    {
        _lv = 0;
        ProsperityAbout about = ProsperityAboutReader.Lookup(_roomContentId);
        if (about == null)
            return false;
        _lv = about.Num;
        // True when the table requires a higher level than the current one; a content id with no
        // row is never limited and reports 0.
        return about.Num > level;
    }

    /// <summary>
    /// 升级界面显示该等级的奖励
    /// </summary>
    public void ShowEffect(Transform _effect, int _level)
    {
        Prosperity p = ProsperityReader.Lookup(_level);
        ShowAward(_effect, p != null ? p.awardType : 0, p != null ? p.awardNum : 0);
    }

    /// <summary>
    /// 主界面建设度详情显示下一级奖励
    /// </summary>
    public void ShowEffectNext(Transform _effect)
    {
        Prosperity p = ProsperityReader.Lookup(level + 1);
        if (_effect != null)
            _effect.gameObject.SetActive(p != null);
        if (p != null)
            ShowAward(_effect, p.awardType, p.awardNum);
    }

    void ShowAward(Transform _effect, int _awardType, int _awardNum)
    {
        if (_effect == null)
            return;
        for (int i = 0; i < _effect.childCount; i++)
        {
            Transform child = _effect.GetChild(i);
            // Children are matched by name against the award type. For example, type 4 leaves only
            // a child named "4" active, and if no name matches, every child is hidden.
            child.gameObject.SetActive(child.name == _awardType.ToString());
        }
    }
}
