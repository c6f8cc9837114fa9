/*
 * Backpack panel: a scrollable grid shows the functional props the player holds, then one coupon
 * cell, and a details pane describes the selected cell. Each time the panel opens, GeneratedGrid
 * rebuilds the grid from FunctionalPropManager and PlayerProp. OnShow then selects cell 0, or
 * hides the details pane when that cell is not shown. Grid cells are kept in gridItemDic and
 * reused each time the panel opens. A click goes through BindingGridItemClick to
 * BackPackGridItemClick, which fills the details pane and rebinds the use button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIbackpack : UIBase
{
    /// <summary>
    /// Holds the UI references for one grid cell and the data it shows. Call Init once to resolve
    /// the child objects before calling InitInfo.
    /// </summary>
    public class BackPackGridItem
    {
        public int gridid;//角标；
        public int type;//类型；0=优惠券，1=功能性道具；
        public int number;//持有数量；
        public FunctionalProp functionalDate;//道具数据；
        public GameObject GridItem;
        public Image IconBg;//icon底；
        public Image Icon;//icon；
        public MultiText numberText;//数量；
        public GameObject select;//选中框；
        /// <summary>
        /// Assumes the cell prefab has an Image on its root and children named "icon",
        /// "numberBg/number" and "select". If one is missing, Find returns null and that line
        /// throws.
        /// </summary>
        public void Init(GameObject _obj, int _gridid)
        {
            GridItem = _obj;
            IconBg = _obj.GetComponent<Image>();
            Icon = _obj.transform.Find("icon").GetComponent<Image>();
            numberText = _obj.transform.Find("numberBg/number").GetComponent<MultiText>();
            select = _obj.transform.Find("select").gameObject;
        }

        /// <summary>
        /// 格子展示信息；
        /// </summary>
        /// <param name="_type">道具类型</param>
        /// <param name="_number">数量</param>
        /// <param name="_functional">功能道具数据</param>
        public void InitInfo(int _type, int _number, FunctionalProp _functional = null)
        {
            type = _type;
            number = _number;
            functionalDate = _functional;
            string framestr = "";//个人储物箱背景表现；
            string resourcestr = "";
            ABProjectEnum abprojectpath = ABProjectEnum.resource_ui_uimain;
            // Only types 0 and 1 set sprite names. Any other type passes empty names to
            // ABGetSprite.
            switch (type)
            {
                case 0:
                    framestr = "bg_common_frame_05";//个人储物箱背景表现；
                    resourcestr = "choujiangquan";
                    break;
                //功能性道具；道具数据需要获取
                case 1:
                    // Rarity is capped at 3 before choosing the frame. Rare 1 gives
                    // bg_common_frame_03, Rare 2 gives _04, and Rare 3 or 4 gives _05, the same
                    // frame the coupon uses. Type 1 needs _functional to be non-null.
                    int framenum = functionalDate.Rare >= 3 ? 3 : functionalDate.Rare;
                    framestr = "bg_common_frame_0" + (2 + framenum).ToString();//个人储物箱背景表现；
                    resourcestr = functionalDate.ID.ToString();
                    abprojectpath = ABProjectEnum.resource_ui_functionalprop;
                    break;
                default:
                    break;
            }

            IconBg.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, framestr);
            Icon.sprite = GameProp.Inst.ABGetSprite(abprojectpath, resourcestr);
            numberText.text = number.ToString();
        }
    }
    /// <summary>
    /// Grid cells keyed by grid index. Keys are added in order from 0, so they stay contiguous, and
    /// GeneratedGrid indexes the cells from 0 to Count-1 on that basis.
    /// </summary>
    private Dictionary<int, BackPackGridItem> gridItemDic = new Dictionary<int, BackPackGridItem>();
    #region 面板控件

    Transform main;
    /// <summary>
    /// 道具信息；
    /// </summary>
    Transform details;
    Image IconBg;//icon底；
    Image Icon;//icon；
    MultiText nameText;//名称；
    MultiText descriptionText;//描述；
    Button useButton;//使用；
    Button makeButton;//合成；
    MultiText promptText;//使用持续时间；

    /// <summary>
    /// 格子父物体；
    /// </summary>
    Transform content;

    GameObject NullObj;

    public override UILayer Layer
    {
        get { return UILayer.Back; }//更改ui层，所有ui分前置中置和后置；
    }
    #endregion

    /// <summary>
    /// 脚本第一次运行初始化；
    /// </summary>
    protected override void OnLoad()
    {
        base.OnLoad();
        Transform title = transform.Find("MainTab/title");
        title.Find("titleText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr((int)Languagekey.HeartStampBag);
        title.Find("helpButton").GetComponent<Button>();

        #region 赋值
        main = transform.Find("MainTab/main");
        details = main.Find("details");
        IconBg = main.Find("details/iconBg").GetComponent<Image>();
        Icon = main.Find("details/iconBg/icon").GetComponent<Image>();
        nameText = main.Find("details/descriptionBg/name").GetComponent<MultiText>();
        descriptionText = main.Find("details/descriptionBg/description").GetComponent<MultiText>();
        useButton = main.Find("details/useButton").GetComponent<Button>();
        useButton.transform.Find("MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr((int)Languagekey.Use);
        makeButton = main.Find("details/makeButton").GetComponent<Button>();
        makeButton.transform.Find("MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr((int)Languagekey.MakeHeatStamp);
        // The make button closes the backpack and opens the functional prop panel with the "merge"
        // argument.
        makeButton.onClick.AddListener(delegate {

            UIManager.Hide<UIbackpack>();
            UIManager.Show<UIFunctionalprop>("merge");
        });
        promptText = main.Find("details/promptText").GetComponent<MultiText>();
        promptText.text = UIMainProp.Inst.GetLanguageStr((int)Languagekey.HeartStampPrompt);

        content = transform.Find("MainTab/Scroll View/Viewport/Content");
        #endregion
        #region 绑定点击事件
        
        transform.Find("Back").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            UIManager.Hide<UIbackpack>();
        });
        #endregion
    }

    /// <summary>
    /// 每次显示时执行；
    /// </summary>
    /// <param name="paramObjects"></param>
    protected override void OnShow(object[] paramObjects)
    {
        // Paired with OnClickButton(false) in OnHide, so each show has a matching call when the
        // panel closes.
        UIMainProp.Inst.OnClickButton(true);
        base.OnShow(paramObjects);

        //跳转点击
        GeneratedGrid();
        bool isNoProp = false;
        // Cell 0 is hidden only when there are no props and the coupon count is 0, so nothing is
        // selected in that case.
        if (!gridItemDic.ContainsKey(0) || !gridItemDic[0].GridItem.activeSelf)
        {
            isNoProp = true;
        }
        else
        {
            BackPackGridItemClick(gridItemDic[0]);
        }
        // Switches every child of the details pane together. This hides the whole pane when the
        // bag is empty and restores it on a later show.
        foreach(Transform trans in details)
        {
            trans.gameObject.SetActive(!isNoProp);
        }
        
    }

    public void GeneratedGrid()
    {
        Dictionary<int, FunctionalPropObj> funcs = FunctionalPropManager.Inst.functionalProps;
        List<FunctionalPropObj> drops = new List<FunctionalPropObj>();

        // Collects held props by rarity, from 4 down to 1, so rarer props come first. Props with
        // num 0 are left out, and so is any prop whose Rare is outside 1 to 4. Within one rarity,
        // the order is the dictionary's key order.
        for (int i = 4; i > 0; i--)
        {
            foreach (var key in funcs.Keys)
            {
                FunctionalProp temp = FunctionalPropReader.Lookup( funcs[key].propdataId);
                if (funcs[key].num>0 && temp.Rare ==i)
                {
                    drops.Add(funcs[key]);
                }
            }
        }
        
        // One extra cell is needed for the coupon after the props. Example: 5 pooled cells, 2
        // props and 3 coupons give cells 0 and 1 the props, cell 2 the coupon, and hide cells 3
        // and 4.
        if (gridItemDic.Keys.Count >= drops.Count + 1)//ui格子数量大于等于背包数量；
        {
            for (int i = 0; i < gridItemDic.Keys.Count; i++)
            {
                gridItemDic[i].GridItem.SetActive(true);
                if (drops.Count > i)
                {
                    FunctionalProp temp =FunctionalPropReader.Lookup( drops[i].propdataId);
                    gridItemDic[i].InitInfo(1, drops[i].num, temp);
                    BindingGridItemClick(gridItemDic[i]);
                }
                else if (i == drops.Count&& PlayerProp.Inst.Coupon>0)
                {
                    gridItemDic[i].InitInfo(0, PlayerProp.Inst.Coupon);
                    BindingGridItemClick(gridItemDic[i]);
                }
                else
                {
                    gridItemDic[i].GridItem.SetActive(false);
                }
            }
        }
        else//ui格子数量小于背包数量；
        {
            // Here the pool is smaller than drops.Count + 1. Only the missing indices are created,
            // and every cell up to that count is refilled.
            for (int i = 0; i < (drops.Count + 1); i++)
            {
                if (!gridItemDic.ContainsKey(i))
                {
                    // New cells are parented under the scroll content and named by their index.
                    // The scale is reset to one after SetParent.
                    GameObject go = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "BackPackGridItem");//生成ui格子；
                    go.transform.SetParent(content);
                    go.name = i.ToString();
                    go.transform.localScale = Vector3.one;
                    BackPackGridItem backPackGridItem = new BackPackGridItem();
                    backPackGridItem.Init(go, i);
                    gridItemDic.Add(i, backPackGridItem);
                }
                // The cell is hidden first, so a cell at the coupon slot stays hidden when the
                // coupon count is 0.
                gridItemDic[i].GridItem.SetActive(false);//默认设为不存在；
                if (drops.Count > i)
                {
                    FunctionalProp temp = FunctionalPropReader.Lookup(drops[i].propdataId);
                    gridItemDic[i].InitInfo(1, drops[i].num, temp);
                    gridItemDic[i].GridItem.SetActive(true);
                    BindingGridItemClick(gridItemDic[i]);
                }
                else if (i == drops.Count && PlayerProp.Inst.Coupon > 0)
                {
                    gridItemDic[i].InitInfo(0, PlayerProp.Inst.Coupon);
                    gridItemDic[i].GridItem.SetActive(true);
                    BindingGridItemClick(gridItemDic[i]);
                }
            }
        }

    }

    /// <summary>
    /// 已经显示再次调用（注意联动之间的逻辑关系）；
    /// </summary>
    /// <param name="paramObjects"></param>
    protected override void OnAttach(object[] paramObjects)
    {
        base.OnAttach(paramObjects);
    }

    /// <summary>
    /// 每次关闭执行；
    /// </summary>
    protected override void OnHide()
    {
        base.OnHide();
        UIMainProp.Inst.OnClickButton(false);
    }

    /// <summary>
    /// update末尾，物理系统更新之前的最后一个生命周期；
    /// </summary>
    protected override void OnFixedUpdate()
    {
        base.OnFixedUpdate();
    }

    /// <summary>
    /// 释放时调用；
    /// 释放内存等；
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// 点击绑定和清除；
    /// </summary>
    /// <param name="item"></param>
    public void BindingGridItemClick(BackPackGridItem item)
    {
        // Cells are reused each time the panel opens, so old listeners are removed first.
        // Otherwise one click would run several handlers.
        item.GridItem.GetComponent<Button>().onClick.RemoveAllListeners();
        item.GridItem.GetComponent<Button>().onClick.AddListener(delegate {
            BackPackGridItemClick(item);
        });
    }

    /// <summary>
    /// 格子点击，刷新道具信息面板；
    /// </summary>
    /// <param name="item"></param>
    private void BackPackGridItemClick(BackPackGridItem item)
    {
        // The sprites are copied from the clicked cell rather than loaded again, so the details
        // pane matches the grid.
        IconBg.sprite = item.IconBg.sprite;
        Icon.sprite = item.Icon.sprite;
        switch (item.type)
        {
            case 0:
                nameText.text = UIMainProp.Inst.GetLanguageStr((int)Languagekey.choujiangquan); ;
                descriptionText.text = UIMainProp.Inst.GetLanguageStr((int)Languagekey.EvalutionProp2);
                useButton.onClick.RemoveAllListeners();
                useButton.onClick.AddListener(delegate
                {
                    UIManager.Hide<UIbackpack>();
                    UIManager.Show<UIShop>();
                });
                // Coupons cannot be merged and have no duration prompt, so the make button is
                // disabled and the prompt is hidden.
                makeButton.interactable = false;
                promptText.gameObject.SetActive(false);
                break;
            case 1:
                nameText.text = UIMainProp.Inst.GetLanguage(item.functionalDate.Name);
                // Values above 60 are divided by 60 before display. Example: 45 stays 45, and 120
                // becomes 2.
                float time = item.functionalDate.EffectTime<=60? item.functionalDate.EffectTime: item.functionalDate.EffectTime/60;
                // Description keys above 8701 are used as format strings. Placeholders 0, 1 and 2
                // receive EffectInterval, EffectValue and the converted time. Other keys are shown
                // as plain text.
                descriptionText.text = item.functionalDate.Desc > 8701? string.Format(UIMainProp.Inst.GetLanguage(item.functionalDate.Desc),item.functionalDate.EffectInterval,item.functionalDate.EffectValue,time):UIMainProp.Inst.GetLanguage(item.functionalDate.Desc);
                useButton.onClick.RemoveAllListeners();
                // Using a prop closes the panel and calls Take with the prop ID. It then sends
                // UIMainFunctionalProp with that ID, 1 and true.
                useButton.onClick.AddListener(delegate
                {
                    UIManager.Hide<UIbackpack>();
                    FunctionalPropManager.Inst.Take(item.functionalDate.ID);
                    GlobalNotifier.Notify(EventProp.UIMainFunctionalProp.Name, new EventProp.UIMainFunctionalProp(item.functionalDate.ID, 1, true));
                });
                makeButton.interactable = true;
                promptText.gameObject.SetActive(true);
                break;
            default:
                break;
        }
        // Clears the selection frame on every pooled cell, hidden ones included, so only the
        // clicked cell shows as selected.
        foreach(var key in gridItemDic.Keys)
        {
            gridItemDic[key].select.gameObject.SetActive(false);
        }
        item.select.gameObject.SetActive(true);
    }
}
