/*
 * Shows a back-layer panel with one row per science entry in TempCampScienceProp, giving its
 * level, points toward the next level, effect text and an upgrade button. OnLoad clones a template
 * row until there is one row per ScienceLv entry and wires each button to UpTempcampFx, and OnShow
 * fills every row. While attached, the panel listens for RefreshTempcampScienceEvent and redraws
 * all rows or a single row, then detaches on hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITempCampScience : UIBase
{
    public override UILayer Layer { get { return UILayer.Back; } }

    public int[] ScienceLv { get { return TempCampScienceProp.Inst.ScienceLv; } }
    public int[] SciencePoint { get { return TempCampScienceProp.Inst.SciencePoint; } }

    protected override void OnLoad()
    {
        base.OnLoad();

        GetComponent<Button>("background/back").onClick.AddListener(() => { UIManager.Hide<UITempCampScience>(); });
        GetComponent<MultiText>("background/TitleShow").text = UIMainProp.Inst.GetLanguage(10003);

        GetComponent<MultiText>("background/roomName").text = UIMainProp.Inst.GetLanguage(6483);

        /*科技馆科技*/
        Transform taskTrans = transform.Find("taskItem");
        GameObject item1 = taskTrans.Find("item").gameObject;
        int len = TempCampScienceProp.Inst.ScienceLv.Length;
        // The template "item" is already the first row, so len - 1 clones give len rows; rows are
        // later found by child index, so child i must be science i.
        for (int i = 1; i < len; i++)
        {
            GameObject item = GameObject.Instantiate(item1);
            item.transform.SetParent(taskTrans);
            item.transform.localScale = Vector3.one;
        }
        for (int i = 0; i < len; i++)
        {
            // A for loop shares one variable across iterations, so each listener copies i to keep
            // its own index.
            int _id = i;
            Transform child = taskTrans.GetChild(i);
            child.Find("Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6430 + i);
            child.Find("getBtn").GetComponent<Button>().onClick.AddListener(() =>
            {
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                TempCampScienceProp.Inst.UpTempcampFx((TempcampScienceEnum)_id);
            });

            // Both icons get the same sprite, and GetIconName takes a 1-based id, hence _id + 1.
            child.Find("board/icon").GetComponent<Image>().sprite =
            child.Find("amountTxt/icon").GetComponent<Image>().sprite =
            GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_temppropobjicon, TempCampScienceProp.Inst.GetIconName(_id + 1), true);
        }
    }

    protected override void OnShow(params object[] paramObjects)
    {
        RefreshAllItem();
        base.OnShow(paramObjects);
        UIMainProp.Inst.OnClickButton(true);
    }

    public void RefreshAllItem()
    {
        int len = TempCampScienceProp.Inst.ScienceLv.Length;
        for (int i = 0; i < len; i++)
        {
            RefreshItem(i);
        }
    }

    public void RefreshItem(int _id)
    {
        Transform child = transform.Find("taskItem").GetChild(_id);

        int Lv = TempCampScienceProp.Inst.ScienceLv[_id];
        // A cost of -1 from NextLvExpend means there is no next level, and the text then reads
        // "max".
        int nextLvNeedPoint = TempCampScienceProp.Inst.NextLvExpend(Lv);
        int currPoint = SciencePoint[_id];

        child.Find("amountTxt").GetComponent<MultiText>().text = nextLvNeedPoint == -1 ? "max" : currPoint + "/" + nextLvNeedPoint;
        child.Find("LvTxt").GetComponent<MultiText>().text = "LV" + Lv.ToString();

        // The {0} placeholder becomes tempFxShow with one decimal, so 2.5 shows as "2.5".
        child.Find("TextD").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6436 + _id).Replace("{0}", TempCampScienceProp.Inst.tempFxShow[_id].ToString("f1"));

        bool isMaxLv = Lv >= TempCampScienceProp.Inst.MaxLv;
        // With 30 points and a cost of 50 this is false and cantBtn shows; at max level a -1 cost
        // would pass the point test, so !isMaxLv keeps getBtn hidden.
        bool isEnough = currPoint >= nextLvNeedPoint && !isMaxLv;
        child.Find("getBtn").gameObject.SetActive(isEnough);
        child.Find("cantBtn").gameObject.SetActive(!isEnough);
        child.Find("cantBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage((Lv == 0) ? 3112 : 250);
    }

    protected override void OnAttach(params object[] paramObjects)
    {
        base.OnAttach(paramObjects);
        GlobalNotifier.Attach(EventProp.RefreshTempcampScienceEvent.Name, OnPropChange);
    }

    protected override void OnHide()
    {
        // Undoes the OnClickButton(true) call made in OnShow.
        UIMainProp.Inst.OnClickButton(false);
        GlobalNotifier.Detach(EventProp.RefreshTempcampScienceEvent.Name, OnPropChange);
        base.OnHide();
    }

    void OnPropChange(NotifyEvent notifyEvent)
    {
        DebugGame.Log("刷新  科技馆数据");
        var Event = notifyEvent as EventProp.RefreshTempcampScienceEvent;
        if (Event == null)
            return;
        // State 0 redraws every row, state 1 redraws only row Event.id, and any other state is
        // ignored.
        switch (Event.state)
        {
            case 0:
                RefreshAllItem();
                break;
            case 1:
                RefreshItem(Event.id);
                break;
        }
    }
}
