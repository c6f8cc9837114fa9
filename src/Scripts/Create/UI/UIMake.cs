/*
 * Runs the crafting panel. OnLoad builds one hidden row per functional prop record, sets up two
 * merge slots and a confirmation tab. Pressing a row's merge button checks Could_Merge and opens
 * the tab, and the tab keeps the chosen id in ensureTab_id until the confirm button calls Merge
 * and redraws. The merge slots are keyed by index 0 and 1 in the manager's
 * mergeFunctionalPropObjs. Refresh_Merge draws each slot as empty, counting down or finished, and
 * OnFixedUpdate updates the countdown text every tick. A UIMakeEvent listener is attached in
 * OnAttach and detached in OnHide, and it redraws the slots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMake : UIBase
{
    public override UILayer Layer => UILayer.Back;

    Transform PropcontentT;

    /// <summary>
    /// Template row, cloned once per prop record in OnLoad.
    /// </summary>
    GameObject prefab_mergeProp;//复用物品

    Transform ensureTab;

    Transform merge1;
    Transform merge2;


    /// <summary>
    /// Prop id chosen in Refresh_EnsureTab, read when the merge is confirmed.
    /// </summary>
    int ensureTab_id;

    protected override void OnLoad()
    {
        // 背包物品
        {
            PropcontentT = transform.Find("MainTab/Scroll View/Viewport/Content");
            prefab_mergeProp = transform.Find("mergeProp").gameObject;


            // Records are looked up by ids 1 to dataCount, so this assumes the ids run
            // contiguously from 1.
            for (int i = 0; i < FunctionalPropReader.dataCount; i++)
            {
                // The variable is declared inside the loop body, so each button's closure captures
                // its own record.
                var _fPropDate = FunctionalPropReader.Lookup(i + 1);
                Transform tempMergePropT = GameObject.Instantiate(prefab_mergeProp).transform;
                tempMergePropT.SetParent(PropcontentT, false);
                tempMergePropT.Find("mergeBtn/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(QuickLanguage.temp);
                tempMergePropT.Find("mergeBtn").GetComponent<Button>().onClick.AddListener(() =>
                {
                    Click_Merge(_fPropDate.ID);
                });
                tempMergePropT.Find("icon").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.UIMakeIcon, _fPropDate.IconId);
                // Naming the row after the prop id lets Refresh_SingleProp find it with
                // PropcontentT.Find.
                tempMergePropT.name = _fPropDate.ID.ToString();
                // Rows start hidden, and Refresh_SingleProp shows a row only when its count is
                // above zero.
                tempMergePropT.gameObject.SetActive(false);
            }
        }

        // 合成路口
        merge1 = transform.Find("MainTab/main/details/merge1");
        // The finished button of slot 0 collects the result, and merge2 below does the same for
        // slot 1.
        merge1.Find("result/over").GetComponent<Button>().onClick.AddListener(() =>
        {
            Click_Receive(0);
        });
        merge1.Find("result").gameObject.SetActive(false);
        merge1.Find("result/over/back/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(QuickLanguage.temp);

        merge2 = transform.Find("MainTab/main/details/merge2");
        merge2.Find("result/over").GetComponent<Button>().onClick.AddListener(() =>
        {
            Click_Receive(1);
        });
        merge2.Find("result").gameObject.SetActive(false);
        merge2.Find("result/over/back/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(QuickLanguage.temp);

        // 返回
        transform.Find("Back").GetComponent<Button>().onClick.AddListener(() =>
        {
            UIManager.Hide<UIMake>();
        });

        //合成确认界面
        ensureTab = transform.Find("EnsureTab");
        // Closing through back0 only hides the tab, and ensureTab_id keeps its last value.
        ensureTab.Find("back0").GetComponent<Button>().onClick.AddListener(() =>
        {
            ensureTab.gameObject.SetActive(false);
        });
        ensureTab.Find("board/title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(QuickLanguage.temp);

        ensureTab.Find("board/back/ensureBtn/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(QuickLanguage.temp);
        ensureTab.Find("board/back/ensureBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Click_MergeEnsure();
        });
        ensureTab.gameObject.SetActive(false);
    }

    void OnClick()
    {
        DebugGame.Log("点击事件");
    }

    protected override void OnAttach(object[] paramObjects)
    {
        base.OnAttach(paramObjects);
        GlobalNotifier.Attach(EventProp.UIMakeEvent.Name, Refresh_Event);
    }

    protected override void OnFixedUpdate()
    {

        //检测合成进度刷新
        foreach (var item in FunctionalPropManager.Inst.mergeFunctionalPropObjs)
        {
            // Skips empty slots and slots in state 1, whose time label Refresh_Merge hides.
            if (item.Value != null && item.Value.mergeState != 1)
            {
                float _restTime = FunctionalPropManager.Inst.Get_MergeRestTime2(item.Key);
                // Remaining time is fetched again every fixed tick, so the label counts down while
                // the panel is open.
                ChooseMergeT(item.Key).Find("result/time/time").GetComponent<MultiText>().text = PublicFunction.GetTime(_restTime);
            }
        }
    }

    protected override void OnShow(object[] paramObjects)
    {
        UIMainProp.Inst.OnClickButton(true);
        // Rows are drawn before slots, and both read the manager's current state.
        ShowRefresh();
        Refresh_Merge();
    }


    protected override void OnHide()
    {
        UIMainProp.Inst.OnClickButton(false);
        // This removes the listener added in OnAttach.
        GlobalNotifier.Detach(EventProp.UIMakeEvent.Name, Refresh_Event);
    }


    /// <summary>
    /// 点击合成
    /// </summary>
    void Click_Merge(int _id)
    {
        // If the manager refuses, nothing opens and the click has no visible effect.
        if (FunctionalPropManager.Inst.Could_Merge(_id))
        {
            Refresh_EnsureTab(_id);
        }
    }
    void Refresh_EnsureTab(int _id)
    {
        FunctionalProp fPropDate = FunctionalPropReader.Lookup(_id);
        ensureTab.Find("board/back/desc").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(QuickLanguage.temp) + UIMainProp.Inst.GetLanguage(fPropDate.Name);
        // The large icon is looked up by the prop id, while the bag icon below uses the record's
        // IconId.
        ensureTab.Find("board/back/icon").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.UIMakeIcon, _id);
        ensureTab.Find("board/back/back2/bag/icon").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.UIMakeIcon, fPropDate.IconId);
        // Shows the count of items needed for one merge.
        ensureTab.Find("board/back/back2/bag/num").GetComponent<MultiText>().text = fPropDate.MergeNum.ToString();
        ensureTab_id = _id;
        ensureTab.gameObject.SetActive(true);
    }

    /// <summary>
    /// 确认合成
    /// </summary>
    void Click_MergeEnsure()
    {
        // After the merge call, the row and both slots are redrawn from the manager's state, then
        // the tab closes.
        FunctionalPropManager.Inst.Merge(ensureTab_id);
        Refresh_SingleProp(ensureTab_id);
        Refresh_Merge();
        ensureTab.gameObject.SetActive(false);
    }


    void Click_Receive(int _index)
    {
        // Only asks the manager to hand over the slot's result. This method does no redraw of its
        // own.
        FunctionalPropManager.Inst.GetMergeProp(_index);
    }
    /// <summary>
    /// 选择背景板
    /// </summary>
    string ChooseBoard(int _rare)
    {
        // Maps rarity 1 to "3", 2 to "4", and 3 or 4 to "5". Any other value falls back to "3".
        switch (_rare)
        {
            case 1:
                return "3";
            case 2:
                return "4";
            case 3:
            case 4:
                return "5";
            default:
                return "3";
        }
    }
    /// <summary>
    /// 选择合成界面
    /// </summary>
    Transform ChooseMergeT(int _index)
    {
        // Slot 0 is merge1 and slot 1 is merge2. Any other index falls back to merge1.
        switch (_index)
        {
            case 0:
                return merge1;
            case 1:
                return merge2;
            default:
                return merge1;
        }
    }

    void ShowRefresh()
    {
        // The keys are copied into a list before the loop walks them.
        List<int> _keys = new List<int>(FunctionalPropManager.Inst.functionalProps.Keys);
        for (int i = 0; i < _keys.Count; i++)
        {
            int _id = _keys[i];
            // Ids 1 and 2 are never refreshed here, so their rows stay hidden from this method.
            if (_id == 1 || _id == 2)
                continue;
            Refresh_SingleProp(_id);
        }
    }


    void Refresh_SingleProp(int _id)
    {
        FunctionalProp fPropDate = FunctionalPropReader.Lookup(_id);
        // The id must be present in the manager's functionalProps as well as in the reader table.
        FunctionalPropObj fPropObj = FunctionalPropManager.Inst.functionalProps[_id];

        Transform _mergeProp = PropcontentT.Find(_id.ToString());
        _mergeProp.Find("num").GetComponent<MultiText>().text = fPropObj.num.ToString() + "/" + fPropDate.MergeNum.ToString();
        // For example, 5 owned with MergeNum 3 shows "5/3" and enables merging. A MergeNum of 0
        // never allows a merge.
        bool _could = fPropObj.num >= fPropDate.MergeNum && fPropDate.MergeNum != 0;
        // The abandon overlay is shown exactly when the merge button is disabled.
        _mergeProp.Find("abandon").gameObject.SetActive(!_could);
        _mergeProp.Find("mergeBtn").GetComponent<Button>().interactable = _could;
        // Rows with zero items are hidden whatever their merge status.
        _mergeProp.gameObject.SetActive(fPropObj.num > 0);
    }


    /// <summary>
    /// 刷新合成状态
    /// </summary>
    void Refresh_Merge()
    {
        // Each slot is drawn in one of three states: null shows the empty frame, mergeState 0
        // shows the icon with a countdown, and any other state shows the icon with the collect
        // button.
        foreach (var item in FunctionalPropManager.Inst.mergeFunctionalPropObjs)
        {
            DebugGame.Log("check uimake Refresh_Merge " + item.Value?.ToString());
            if (item.Value != null)
            {
                DebugGame.Log("check uimake Refresh_Merge " + item.Value.mergeState.ToString() + " : " + item.Key.ToString());
            }

            if (item.Value == null)
            {
                Transform _mergeT = ChooseMergeT(item.Key);
                _mergeT.Find("result").gameObject.SetActive(false);
                _mergeT.Find("null").gameObject.SetActive(true);
                _mergeT.Find("result/over").gameObject.SetActive(false);
            }
            else if (item.Value.mergeState == 0)
            {
                Transform _mergeT = ChooseMergeT(item.Key);
                _mergeT.Find("null").gameObject.SetActive(false);
                _mergeT.Find("result").gameObject.SetActive(true);
                _mergeT.Find("result/time").gameObject.SetActive(true);
                _mergeT.Find("result/over").gameObject.SetActive(false);
                _mergeT.Find("result/icon").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.UIMakeIcon, FunctionalPropReader.Lookup(item.Value.propdataId).IconId);

                // The time is set here too, so the label is correct before the next OnFixedUpdate.
                float _restTime = FunctionalPropManager.Inst.Get_MergeRestTime2(item.Key);
                _mergeT.Find("result/time/time").GetComponent<MultiText>().text = PublicFunction.GetTime(_restTime);
            }
            else
            {
                Transform _mergeT = ChooseMergeT(item.Key);
                _mergeT.Find("null").gameObject.SetActive(false);
                _mergeT.Find("result").gameObject.SetActive(true);
                _mergeT.Find("result/time").gameObject.SetActive(false);
                _mergeT.Find("result/over").gameObject.SetActive(true);
                _mergeT.Find("result/icon").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.UIMakeIcon, FunctionalPropReader.Lookup(item.Value.propdataId).IconId);

            }

        }
    }
    /// <summary>
    /// Switches a slot from countdown to the collect button without touching its icon.
    /// </summary>
    void Refresh_OnMergeOver(int _index)
    {
        Transform _mergeT = ChooseMergeT(_index);
        _mergeT.Find("result/time").gameObject.SetActive(false);
        _mergeT.Find("result/over").gameObject.SetActive(true);
    }
    /// <summary>
    /// Hides the slot's result. It does not turn the "null" frame back on, unlike Refresh_Merge.
    /// </summary>
    void Refresh_OnMergeReceive(int _index)
    {
        Transform _mergeT = ChooseMergeT(_index);
        _mergeT.Find("result").gameObject.SetActive(false);
        _mergeT.Find("result/over").gameObject.SetActive(false);
    }

    void Refresh_Event(NotifyEvent notifyEvent)
    {
        // Casting to object first lets the pattern test against the concrete event type.
        if ((object)notifyEvent is EventProp.UIMakeEvent ev)
        {
            // States 0 and 1 both redraw the slots. Other states are ignored.
            switch (ev.state)
            {
                case 0:
                    Refresh_Merge();
                    break;
                case 1:
                    Refresh_Merge();
                    break;
            }

        }
    }
}
