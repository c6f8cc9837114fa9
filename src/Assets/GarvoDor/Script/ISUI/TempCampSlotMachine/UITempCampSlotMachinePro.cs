/*
 * Builds a vertical list of milestone rewards from the TempcampSlotMachinePro table once, on load,
 * and refreshes each row's state on every show and on every state-4 refresh event. The last table
 * key fills the fixed "max" row. Every other key gets a clone of the content's first child, named
 * by its index so RefreshAll can find it again. Claiming a row rolls a random amount, starts a
 * fly-out tween and records the milestone as taken. It also sets isRefause, so hiding the panel
 * broadcasts a state-4 refresh. OnFixedUpdate eases the scroll position down toward maxNormalNum,
 * which RefreshAll derives from the highest claimable row.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

/// <summary>
/// 老虎机界面
/// </summary>
public class UITempCampSlotMachinePro : UIBase
{
    public override UILayer Layer { get { return UILayer.Back; } }

    //界面操作物体
    private ScrollRect scroll;
    /// <summary>
    /// Parent of the cloned rows; its child 0 is the template that SetEvent copies.
    /// </summary>
    private Transform content;

    //开启是否是刮奖界面
    private bool isMachine = false;
    //是否拒绝
    private bool isRefause;

    //滑动最大值
    private float maxNormalNum = 0.3f;

    /// <summary>
    /// 加载回调
    /// </summary>
    protected override void OnLoad()
    {
        // Rows and their listeners are built once here; OnShow only updates their state.
        SetEvent();
    }
    
    /// <summary>
    /// 显示回调
    /// </summary>
    /// <param name="paramObjects"></param>
    protected override void OnShow(params object[] paramObjects)
    {
        UIMainProp.Inst.OnClickButton(true);
        base.OnShow(paramObjects);
        this.GetComponent<MultiText>("title/MultiText").text = UIMainProp.Inst.GetLanguage(6476);
        // Any show parameter, whatever its value, marks the panel as opened from the slot machine;
        // that flag picks the button text and whether the effect list stays paused until OnHide.
        isMachine = paramObjects.Length == 0 ? false : true;
        this.GetComponent<MultiText>("getBtn/text").text = UIMainProp.Inst.GetLanguage(isMachine? 406 : 3702);
        if (isMachine)
            TempCampSlotMachine.Inst.ControlEffectList(false);

        RefreshAll();
        // Reset after RefreshAll, so a hide with no claim during this showing sends no refresh
        // event.
        isRefause = false;
    }

    protected override void OnAttach(params object[] paramObjects)
    {
        base.OnAttach(paramObjects);
        // Paired with the Detach in OnHide, so OnPropChange only runs while the panel is attached.
        GlobalNotifier.Attach(EventProp.RefreshTempcampResEvent.Name, OnPropChange);
    }

    /// <summary>
    /// 界面关闭回调
    /// </summary>
    protected override void OnHide()
    {
        UIMainProp.Inst.OnClickButton(false);
        // Detaching before the Notify below keeps this panel from rerunning RefreshAll on its own
        // closing event.
        GlobalNotifier.Detach(EventProp.RefreshTempcampResEvent.Name, OnPropChange);
        if(isMachine)
            TempCampSlotMachine.Inst.ControlEffectList(true);

        if (isRefause)
        {
            GlobalNotifier.Notify(EventProp.RefreshTempcampResEvent.Name, new EventProp.RefreshTempcampResEvent(4));
        }
        base.OnHide();
    }

    /// <summary>
    /// 添加物体监听事件
    /// </summary>
    private void SetEvent()
    {
        this.GetComponent<Button>("getBtn").onClick.AddListener(() =>
        {
            // Only when not opened from the slot machine does this button also send a state-12
            // refresh event.
            UIManager.Hide<UITempCampSlotMachinePro>();
            if (!isMachine)
                GlobalNotifier.Notify(EventProp.RefreshTempcampResEvent.Name, new EventProp.RefreshTempcampResEvent(12));
        });
        this.GetComponent<Button>("background").onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            UIManager.Hide<UITempCampSlotMachinePro>();
        });
        this.GetComponent<MultiText>("titleText").text = UIMainProp.Inst.GetLanguage(6493);

        scroll = transform.Find("Scroll View").GetComponent<ScrollRect>();
        content = transform.Find("Scroll View/Viewport/Content");

        // Keys are walked from last to first, so clones are appended in sibling order from index
        // Count-2 down to index 0.
        List<int> iDList = TempcampSlotMachineProReader.GetAllKey();
        for(int i = iDList.Count - 1; i >= 0; i--)
        {
            Transform _tran;
            int _id = iDList[i];
            TempcampSlotMachinePro _table = TempcampSlotMachineProReader.Lookup(_id);

            // AwardType 3 and any value not listed keep the sciencePoint default.
            TempCampSlotMachine.awardTypeEnum _type = TempCampSlotMachine.awardTypeEnum.sciencePoint;
            switch (_table.AwardType)
            {
                case 1:
                    _type = TempCampSlotMachine.awardTypeEnum.slotMachine;
                    break;
                case 2:
                    _type = TempCampSlotMachine.awardTypeEnum.core;
                    break;
                case 4:
                    _type = TempCampSlotMachine.awardTypeEnum.money;
                    break;
            }
            if(i == iDList.Count -1)
            {
                _tran = transform.Find("max");
                _tran.Find("Button/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6492);
            }
            else
            {
                _tran = Instantiate(content.GetChild(0).gameObject).transform;
                _tran.name = i.ToString();
                _tran.SetParent(content);
                _tran.localScale = Vector3.one;
                // The two ends of the cloned run each hide one image: index 0 hides img2 and index
                // Count-2 hides img1.
                if (i == 0)
                    _tran.Find("Button/img2").gameObject.SetActive(false);
                else if (i == iDList.Count - 2)
                    _tran.Find("Button/img1").gameObject.SetActive(false);

                //icon，描述
                _tran.Find("Button/Image").GetComponent<Image>().sprite = TempCampSlotMachine.Inst.GetIcon(_type);
                SetIconDescribe(_tran.Find("Button/Image"), _table.AwardType);

                _tran.Find("Button/MultiText").GetComponent<MultiText>().text = _table.Need.ToString();
            }
            _tran.Find("Button").gameObject.SetActive(true);
            // Example: AwardNum 5, AwardNumMax 10 and AwardType 4 display "5~10min".
            _tran.Find("Button/number/MultiText").GetComponent<MultiText>().text = _table.AwardNum.ToString() + "~" + _table.AwardNumMax.ToString() + (_table.AwardType == 4 ? "min" : "");

            // _table, _id, _tran and _type are declared inside the loop, so each row's listener
            // keeps its own values.
            _tran.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
            {
                // Random.Range with int arguments excludes the maximum, so the +1 makes
                // AwardNumMax reachable: 5 to 10 inclusive.
                int _num = Random.Range(_table.AwardNum, _table.AwardNumMax + 1);
                switch (_table.AwardType)
                {
                    case 1:
                        // Integer division rounds down to a multiple of five: a roll of 13 gives
                        // 10, and a roll of 3 gives 0.
                        DoTweenManager.Inst.UITween_Ueattifly_TempCamp(_type, (_num / 5) * 5);
                        break;
                    case 2:
                        DoTweenManager.Inst.UITween_Ueattifly_TempCamp(_type, _num);
                        break;
                    case 3:
                        DoTweenManager.Inst.UITween_Ueattifly_TempCamp(TempCampSlotMachine.awardTypeEnum.sciencePoint, _num);
                        break;
                    case 4:
                        // The money reward is the camp's current output multiplied by the roll,
                        // computed on number strings.
                        string _str = LargeNumberCalculator.BigDatenumMulitfy(TempCampProp.Inst.tempOut.Output, _num);
                        DoTweenManager.Inst.UITween_Ueattifly_TempCamp_Money(_str);
                        break;
                }
                // Records the claim so that later RefreshAll calls mark this row as taken.
                TempCampSlotMachine.Inst.SetHaveMilesList(_id);
                TempCampProp.Inst.KeepTimeCalculateRefresh();
                // The row is greyed out and disabled at once, without waiting for a refresh.
                _tran.Find("Button/cant").gameObject.SetActive(true);
                _tran.Find("Button").GetComponent<Button>().enabled = false;
                SoundManager.Inst.PlayButton(SoundEffect.GetReward);

                List<int> _list1 = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 };
                List<int> _list2 = new List<int>() { 1046, 1047, 1048, 1049, 1050, 1051, 1052, 1053, 1054, 1055, 1056, 1057, 1058, 1059, 1060 };
                SDKManager.inst.BuryThePoint(_table.ID, _list1, _list2);
                // Makes OnHide broadcast the state-4 refresh after at least one claim.
                isRefause = true;
            });

        }
    }

    //滑动自动刷新界面
    private void RefreshAll()
    {
        List<int> iDList = TempcampSlotMachineProReader.GetAllKey();

        // maxBight and minBight end as the highest and lowest index of a reachable, unclaimed
        // cloned row; last ends as the lowest index that is neither claimed nor reachable.
        int maxBight = 0;//当前里程碑
        int minBight = iDList.Count - 1;//当前可领奖
        int last = iDList.Count - 1;//不可领但已领
        for (int i = iDList.Count - 1; i >= 0; i--)
        {
            Transform _tran;
            int _id = iDList[i];
            TempcampSlotMachinePro _table = TempcampSlotMachineProReader.Lookup(_id);

            bool _isHave = TempCampSlotMachine.Inst.IsHaveMilesList(_id);
            // A row is reachable once MilestoneMoney reaches its Need.
            bool _isCan = TempCampSlotMachine.Inst.MilestoneMoney >= _table.Need;
            bool _btnInteractable = !_isHave && _isCan;

            // The max row only swaps icons and its sprite; it never affects the scroll bounds.
            if (i == iDList.Count - 1)
            {
                _tran = transform.Find("max");
                _tran.Find("Button/icon").gameObject.SetActive(!_isCan);
                _tran.Find("Button/icon1").gameObject.SetActive(_isCan);
                _tran.Find("Button").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_temppropobjicon, "table__barracks_tqd_0" + (_isCan ? "4" : "2"));
            }
            else
            {
                // Found by the index name given when it was cloned.
                _tran = content.Find(i.ToString());
                _tran.Find("Button/back/back").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_temppropobjicon, "icon_barracks_tq" + (_isCan ? "tz" : "s"));
                if (_btnInteractable)
                {
                    maxBight = Mathf.Max(maxBight, i);
                    minBight = Mathf.Min(minBight, i);
                }
                if (!_isHave && !_isCan)
                {
                    last = i;
                }

                _tran.Find("Button").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_temppropobjicon, "table__barracks_tqd_0" + (_isCan ? "3" : "1"));
            }
            // The button is usable only while the row is reachable and not yet claimed.
            _tran.Find("Button").GetComponent<Button>().enabled = _btnInteractable;
            _tran.Find("Button/cant").gameObject.SetActive(_isHave);
        }

        // If an unreached row lies below every claimable one, both bounds collapse to it:
        // claimable rows 4 and 5 with unreached row 2 give minBight = maxBight = 2.
        if (last < minBight)
        {
            minBight = maxBight = last;
        }

        //范围是< 1
        float _max = 0.98f;
        // Each index adds 0.1 on top of a 0.02 offset, capped at 0.98, so minBight 3 opens the
        // view at 0.32.
        scroll.verticalNormalizedPosition = Mathf.Min(0.02f + minBight * 0.1f, _max);
        // This is the ceiling that OnFixedUpdate pulls the view back to.
        maxNormalNum = System.Math.Min(0.02f + maxBight * 0.1f, _max);
    }

    

    private void OnPropChange(NotifyEvent notifyEvent)
    {
        EventProp.RefreshTempcampResEvent tempEvent = notifyEvent as EventProp.RefreshTempcampResEvent;
        if (tempEvent != null)
        {
            // Other event states are ignored here.
            if (tempEvent.state == 4)
            {
                RefreshAll();
            }
        }
    }

    //刷新界面的时候抛出自动的刷新
    protected override void OnFixedUpdate()
    {
        base.OnFixedUpdate();

        //校准返回时界面的归位回显
        if (scroll.verticalNormalizedPosition < 1 && scroll.verticalNormalizedPosition > maxNormalNum)
        {
            scroll.verticalNormalizedPosition = Mathf.Lerp(scroll.verticalNormalizedPosition, maxNormalNum, 0.135f);
        }
    }

    //设置icon描述文本
    private void SetIconDescribe(Transform _tran, int type)
    {
        // Types outside 1 to 4 leave both ids at 0.
        int nameid = 0;
        int describeid = 0;
        switch (type)
        {
            case 1:
                nameid = 8031;
                describeid = 8279;
                break;
            case 2:
                nameid = 8030;
                describeid = 8278;
                break;
            case 3:
                nameid = 8045;
                describeid = 8293;
                break;
            case 4:
                nameid = 8046;
                describeid = 8294;
                break;
        }
        // Adds a ButtonDUCheck to every cloned icon, with an open callback that places the
        // description 0.5 units above the icon and a close callback.
        _tran.gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() =>
        {
            OpenIconDescribe(nameid, describeid, _tran.position + new Vector3(0.0f, 0.5f, 0.0f));
        }, () =>
        {
            CloseIconDescribe();
        });
    }

    //打开icon的描述
    private void OpenIconDescribe(int _nameId, int _detailsId, Vector3 _vector)
    {
        // The description panel is driven only through this broadcast, carrying the name id, the
        // details id and the position.
        GlobalNotifier.Notify(EventProp.PropDetailsEvent.Name, new EventProp.PropDetailsEvent(_nameId, _detailsId, _vector));
    }

    //关闭Icon的描述
    private void CloseIconDescribe()
    {
        // The single false argument is the form used to close the description.
        GlobalNotifier.Notify(EventProp.PropDetailsEvent.Name, new EventProp.PropDetailsEvent(false));
    }

}
