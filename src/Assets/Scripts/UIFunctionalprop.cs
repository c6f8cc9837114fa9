/*
 * Shows a grid of functional props in either merge or take mode and applies the chosen action to
 * the selected prop. Check_Content builds one cell per prop, named by its 1-based id, plus five
 * blank filler cells once on load. Refresh_Show then hides empty props and pads the row with
 * fillers. Click_Prop tracks the selection in lastClickId and enables the confirm button through
 * FunctionalPropManager. Confirming animates an icon toward movePos and notifies the main UI when
 * the tween ends. External refreshes arrive through a GlobalNotifier subscription made in OnAttach
 * and removed in OnHide.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UIFunctionalprop : UIBase
{
    private Transform propContent;
    private MultiText prop_title;
    private MultiText prop_name;
    private MultiText prop_des;
    private UnityEngine.UI.Button prop_ensureBtn;

    //位移动画
    private Transform movePos;
    private Image moveImg;

    /// <summary>
    /// True means the confirm button merges, false means it takes. It keeps its last value when
    /// OnShow gets no parameters.
    /// </summary>
    private bool IsMerge = true;
    /// <summary>
    /// The five blank cells appended after the prop cells, used to pad the visible row to a
    /// multiple of five.
    /// </summary>
    private List<GameObject> prop_restPropGrid = new List<GameObject>();
    /// <summary>
    /// Id of the currently selected cell; it starts at 1 so the first deselect in Click_Prop finds
    /// the first prop cell.
    /// </summary>
    private int lastClickId = 1;
    public override UILayer Layer => UILayer.Back;
    protected override void OnLoad()
    {
        propContent = transform.Find("MainTab/Main/PropBag/Scroll View/Viewport/Content");
        prop_title = transform.Find("MainTab/Main/PropBag/title").GetComponent<MultiText>();
        prop_name = transform.Find("MainTab/Main/PropBag/des").GetComponent<MultiText>();
        prop_des = transform.Find("MainTab/Main/PropBag/name").GetComponent<MultiText>();
        transform.Find("Back").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            UIManager.Hide<UIFunctionalprop>();
        });
        prop_ensureBtn = transform.Find("MainTab/Main/PropBag/ensureBtn").GetComponent<UnityEngine.UI.Button>();
        prop_ensureBtn.onClick.AddListener(()=> {
            Click_Ensure();
        });


        moveImg = transform.Find("MainTab/Main/moveImg").GetComponent<Image>();
        movePos = transform.Find("MainTab/Main/movePos");

        Check_Content();
    }

    private void OnClick()
    {
        DebugGame.Log("点击事件");
    }
    protected override void OnAttach(params object[] paramObjects)
    {
        base.OnAttach(paramObjects);
        // Paired with the Detach in OnHide, so the handler should be registered only while the
        // panel is in use.
        GlobalNotifier.Attach(EventProp.UIFunctionalPropRefresh.Name, Notify_Refresh);  
        
    }

    protected override void OnFixedUpdate()
    {
    }

    protected override void OnShow(params object[] paramObjects)
    {
        UIMainProp.Inst.OnClickButton(true);
        if (paramObjects.Length > 0)
            IsMerge = paramObjects[0].ToString() == "merge";
        Refresh_Show();
        // GetComponentInChildren returns only an active Button, so this selects the first prop
        // cell still visible after Refresh_Show. If every prop is empty, it selects the first
        // filler cell instead.
        int id = int.Parse(propContent.GetComponentInChildren<Button>().gameObject.name );
        Click_Prop(id);
    }
    protected override void OnHide()
    {
        UIMainProp.Inst.OnClickButton(false);
        GlobalNotifier.Detach(EventProp.UIFunctionalPropRefresh.Name, Notify_Refresh);
    }

    private void Refresh_Show()
    {
        int firstHideNum = 0;
        // Child u is matched to the manager's entry u + 1, which relies on Check_Content having
        // created the prop cells in id order before any filler.
        for (int u = 0; u < FunctionalPropManager.Inst.functionalProps.Count; u++)
        {
            Transform prop = propContent.GetChild(u);
            FunctionalPropObj fd = FunctionalPropManager.Inst.functionalProps[u + 1];
            prop.Find("icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_functionalprop, fd.propdataId.ToString());
            prop.Find("num").GetComponent<MultiText>().text = fd.num.ToString();
            prop.gameObject.SetActive(fd.num != 0);
            if (fd.num != 0)
            {
                firstHideNum++;
            }
        }
        // Pads to a full row of five: 7 visible props give 7 % 5 = 2 and 3 fillers, 10 give none,
        // and 0 gives 5.
        int hideNum = firstHideNum % 5 == 0 && firstHideNum != 0 ? 0 : 5 - firstHideNum % 5;
        for (int u = 0; u < prop_restPropGrid.Count; u++)
        {
            prop_restPropGrid[u].SetActive(u < hideNum);
        }
        prop_title.text = string.Format(UIMainProp.Inst.GetLanguage(1), IsMerge ? UIMainProp.Inst.GetLanguage(2) : UIMainProp.Inst.GetLanguage(3));
    }

    private void Check_Content()
    {
        DebugGame.Log("check Check_Content " +  FunctionalPropManager.Inst.functionalProps.Count.ToString());
        // Prop cells are created only when the content has fewer children than there are props.
        if (propContent.childCount < FunctionalPropManager.Inst.functionalProps.Count)
        {
            for (int u = 0; u < FunctionalPropManager.Inst.functionalProps.Count; u++)
            {
                GameObject go = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_ui_functionalprop, "mergeBtn");
                // A fresh local per iteration makes each click handler capture its own id instead
                // of the loop variable.
                int _id = u + 1;
                go.name = _id.ToString();
                go.transform.Find("id").GetComponent<MultiText>().text = _id.ToString();
                go.transform.SetParent(propContent, false);
                go.GetComponent<Button>().onClick.AddListener(()=> {
                    Click_Prop(_id);
                });
            }
        }
        //不满格的补上
        for (int u = 0; u < 5; u++)
        {
            GameObject go = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_ui_functionalprop, "mergeBtn");
            // Fillers continue the numbering after the prop cells, so their names still parse as
            // ints when they are selected.
            go.name = (propContent.childCount + 1).ToString();
            go.transform.SetParent(propContent, false);
            go.transform.Find("num").gameObject.SetActive(false);
            go.transform.Find("icon").gameObject.SetActive(false);
            go.transform.Find("select").gameObject.SetActive(false);
            go.GetComponent<Button>().interactable = false;
            prop_restPropGrid.Add(go);
        }
    }

    private void Click_Prop(int _id = 1)
    {
        // Deselects the previous cell by name, so lastClickId must always name an existing child.
        propContent.Find(lastClickId.ToString() + "/select").gameObject.SetActive(false);
        propContent.Find(_id.ToString()).Find("select").gameObject.SetActive(true);
         DebugGame.Log("check function " + _id.ToString() + " : " + FunctionalPropReader.dataCount.ToString());
        // Ids past the table's data count, such as filler cells, clear the texts and disable the
        // confirm button.
        if (_id <= FunctionalPropReader.dataCount)
        {
            FunctionalProp tDate = FunctionalPropReader.Lookup(_id);
            prop_name.text = UIMainProp.Inst.GetLanguage(tDate.Name);
            prop_des.text = UIMainProp.Inst.GetLanguage(tDate.Desc);
            lastClickId = _id;
            prop_ensureBtn.interactable = (IsMerge ? FunctionalPropManager.Inst.Could_Merge(_id) : FunctionalPropManager.Inst.Could_Take(_id));
        }
        else
        {
            prop_name.text = "";
            prop_des.text = "";
            lastClickId = _id;
            prop_ensureBtn.interactable = false;
        }
    }

    private void Click_Ensure()
    {
        Callback_Click_Ensure();
    }

    public void Callback_Click_Ensure()
    {
        // Copied so the tween callback reports the id that was confirmed, even if the selection
        // changes during the 0.5 second move.
        int _lastClickId = lastClickId;
        //icon的图片应该为当前的图片
        moveImg.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_functionalprop, lastClickId.ToString());
        moveImg.gameObject.SetActive(true);
        moveImg.transform.position = propContent.Find(lastClickId.ToString()).transform.position;
        Tweener rectTweener = moveImg.transform.DOMove(movePos.position, 0.5f);
        rectTweener.OnComplete(()=>
        {
            moveImg.gameObject.SetActive(false);
            // The main UI is told about the prop only after the animation, with 0 for merge and 1
            // for take.
            GlobalNotifier.Notify(EventProp.UIMainFunctionalProp.Name, new EventProp.UIMainFunctionalProp(_lastClickId, IsMerge ? 0 : 1, true));
        });

        // The inventory changes right away, before the animation finishes, so the grid and button
        // below already show the new counts.
        if (IsMerge)
        {
            FunctionalPropManager.Inst.Merge(lastClickId);
        }
        else
        {
            FunctionalPropManager.Inst.Take(lastClickId);
        }
        Refresh_Show();
        // The button is checked again because the action may have used up what the prop needed.
        prop_ensureBtn.interactable = (IsMerge ? FunctionalPropManager.Inst.Could_Merge(lastClickId) : FunctionalPropManager.Inst.Could_Take(lastClickId));
    }



    private void Notify_Refresh(NotifyEvent _evevnt)
    {
        if (_evevnt is EventProp.UIFunctionalPropRefresh result)
        {
            switch (result.state)
            {
                // State 0 only redraws counts, while state 1 also moves the selection back to the
                // first visible cell, as OnShow does. Other states are ignored.
                case 0:
                    Refresh_Show();
                    break;
                case 1:
                    int id = int.Parse(propContent.GetComponentInChildren<Button>().gameObject.name);
                    Click_Prop(id);
                    break;
            }
        }
    }
}
