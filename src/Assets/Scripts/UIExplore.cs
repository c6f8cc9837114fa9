/*
 * Drives the explore screen through three panels: a preparation list where heroes are picked, the
 * in-game HUD, and an end overlay, plus a pause tab and a victory reward list. OnLoad caches child
 * transforms and wires the buttons to ExploreManager calls. OnShow resets to the preparation panel
 * and rebuilds the hero slots. OnAttach and OnHide subscribe and unsubscribe Refresh_Notify,
 * through which UIExploreEvent states open the victory or end panel, refresh hero selection or
 * update the score text. Hero slots and reward items are pooled children, reused by index and
 * hidden rather than destroyed.
 */
using CS;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIExplore : UIBase
{
    /// <summary>
    /// Panel roots are found once in OnLoad, and ChangeState toggles them against each other.
    /// </summary>
    private Transform Prepare;
    private Transform Game;
    private Transform joystick;
    /// <summary>
    /// Score text in the game title bar, written in OnShow and again on notification state 6.
    /// </summary>
    private MultiText main_score;

    private Sprite notactive;
    private Sprite pauseresume;
    private Sprite speed1;
    private Sprite speed2;

    /// <summary>
    /// Public, but OnLoad overwrites it with the child named "PauseTab", so any value set
    /// beforehand is replaced.
    /// </summary>
    public GameObject PauseTab;

    private Transform End;

    private Transform Victory;
    private Transform Victory_Content;

    public override UILayer Layer => UILayer.Back;
    
    protected override void OnLoad()
    {
        Prepare = transform.Find("Prepare");
        // The language id is offset by ExploreProp.Inst.LayerNumber, so the title follows the
        // current layer.
        Prepare.Find("title/titleText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(8499 + ExploreProp.Inst.LayerNumber);
        Prepare.Find("endBtn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            // Starting needs at least one selected hero. Otherwise only the hint text shows and
            // the screen stays in Prepare.
            if (ExploreManager.Inst.ObbHeroIDList.Count > 0)
            {
                ExploreManager.Inst.StartGame();
                ChangeState(State.Game);
            }
            else
            {            
                UIMainProp.Inst.ShowHintText("*****");
            }
        });
        Prepare.Find("bottom/giveupBtn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            // Giving up calls Exit(0, 0), the same call made by the in-game end button and the
            // pause tab's abandon button.
            ExploreManager.Inst.Exit(0, 0);
        });

        Game = transform.Find("Game");      
        Game.Find("title/pauseButton").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            PauseTab.gameObject.SetActive(true);
        });
        transform.Find("Game/endBtn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            ExploreManager.Inst.Exit(0, 0);
        });
        main_score = transform.Find("Game/title/ScoreBG/Score").GetComponent<MultiText>();


        transform.Find("Game/bagBtn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            ShowRefresh_Bag();
        });

        Transform openDoorBtn = transform.Find("Game/openDoorBtn");
        // The door button is handed to ExploreManager and also wired here, so the manager holds
        // its own reference to it.
        ExploreManager.Inst.SetOpenDoorBtn(openDoorBtn);
        openDoorBtn.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => {
            ExploreManager.Inst.EffectDoorBtn();
        });

        UIProp.Inst.SetBloodTranExplore(transform.Find("Game/bloodTran"));

        notactive = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_uicheckpoint, "btn_level_notactive");
        pauseresume = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_uicheckpoint, "btn_level_pauseresume");
        speed1 = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_uicheckpoint, "btn_level_speed_01");
        speed2 = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_uicheckpoint, "btn_level_speed_02");

        // Passes the joystick's center and land images to ExploreManager.
        ExploreManager.Inst.SetJoyStick(GetComponent<Image>("Game/touchPanel/joystick/center"), GetComponent<Image>("Game/touchPanel/joystick/land"));
        #region 暂停
        PauseTab = transform.Find("PauseTab").gameObject;
        PauseTab.transform.Find("abandonBtn/btn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            ExploreManager.Inst.Exit(0, 0);
        });
        PauseTab.transform.Find("abandonBtn/title/text").GetComponent<MultiText>().text =  UIMainProp.Inst.GetLanguage(3917);
        PauseTab.transform.Find("retryBtn/btn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            ExploreManager.Inst.StartOver();
        });
        PauseTab.transform.Find("retryBtn/title/text").GetComponent<MultiText>().text =UIMainProp.Inst.GetLanguage(3916);
        PauseTab.transform.Find("continueBtn/btn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            // Continue only hides the tab, and the pause button only shows it; this class changes
            // no game timing.
            PauseTab.SetActive(false);
        });
        PauseTab.transform.Find("continueBtn/title/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3918);
        #endregion
        End = transform.Find("End");
        End.Find("bg").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            // The End background exits with type 0, while the jump card below exits with type 1.
            Click_Exit_OnSuccess(0);
        });
        End.Find("title/titleText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(3914,"","",false,true);
        End.Find("describe").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(3915, "", "", false, true);
        End.Find("jump/card").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            Click_Exit_OnSuccess(1);
        });
        End.Find("jump/card/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(3911,"","",false,true);

        Victory = transform.Find("Victory");
        // The whole Victory panel is a button, so a click anywhere on it exits with type 0.
        Victory.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            Click_Exit_OnSuccess(0);
        });
        Victory_Content = Victory.Find("Main/Viewport/Content");
    }

    protected override void OnShow(params object[] paramObjects)
    {
        base.OnShow(paramObjects);
        // Relies on the transforms cached in OnLoad. Each showing returns to Prepare and rebuilds
        // the hero slots from the current card list.
        ChangeState(State.Prepare);
        ShowCheckpointBtn();
        PauseTab.SetActive(false);
        main_score.text = ExploreItemProp.Inst.functionalProps.Count.ToString() + "/9";
    }
    protected override void OnAttach(params object[] paramObjects)
    {
        base.OnAttach(paramObjects);
        // Paired with the Detach in OnHide, so a hidden screen receives no explore events.
        GlobalNotifier.Attach(EventProp.UIExploreEvent.Name, Refresh_Notify);
    }
    protected override void OnHide()
    {
        GlobalNotifier.Detach(EventProp.UIExploreEvent.Name, Refresh_Notify);
        // Clears reward items and the victory panel so the next showing starts without stale
        // rewards.
        Refresh_OnExit();
        base.OnHide();
    }

    private void ShowCheckpointBtn()//生成人物按钮
    {
        int heroCount = ExploreProp.Inst.ExploreCardList.Count;
        Transform opContainer = Prepare.Find("content/hero");
        opContainer.gameObject.SetActive(true);
        // The manager is added only once per container. ResetDate and the assignment to
        // ExploreManager run only on that first creation, and later showings reuse it as it is.
        TouchCreatManager_Explore touchCreatManager = opContainer.GetComponent<TouchCreatManager_Explore>();
        if (touchCreatManager == null)
        {
            touchCreatManager = opContainer.gameObject.AddComponent<TouchCreatManager_Explore>();
            touchCreatManager.ResetDate();
            ExploreManager.Inst.touchCreatManager = touchCreatManager;
        }
        Transform viewport = opContainer.GetChild(0).GetChild(0);

        // Every slot is hidden first so that surplus slots stay hidden when the list shrinks. For
        // example, with 5 existing slots and 3 heroes, slots 0–2 are shown again and 3–4 stay
        // hidden.
        foreach (Transform hero in viewport)
        {
            hero.gameObject.SetActive(false);
        }

         DebugGame.Log("check ShowCheckpointBtn  :" + heroCount.ToString());
        for (int i = 0; i < heroCount; i++)
        {
            int index = i;
            Transform tran = null;
            if (i < viewport.childCount)
            {
                tran = viewport.GetChild(i);
                tran.gameObject.SetActive(true);
            }
            else
            {
                // A new slot is created only when no pooled child exists at this index, and it is
                // named after that index.
                tran = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_level, "hero_explore").transform;//生成图片
                tran.name = i.ToString();
                tran.SetParent(viewport, false);
            }
            // Each slot is drawn unselected here. RefreshCreatType at the end reapplies the
            // selection from ObbHeroIDList.
            Refresh_UnitOnstate(tran, false);
            Refresh_SingleUnit(tran, i);
            UIImageClickDrag_Explore clickDrag = tran.GetComponent<UIImageClickDrag_Explore>();//重点
            if (clickDrag == null)
            {
                clickDrag = tran.gameObject.AddComponent<UIImageClickDrag_Explore>();
            }      
            // Each slot's drag handler gets its slot index and the shared touch manager.
            clickDrag.OnBorn(index, touchCreatManager);
        }
        RefreshCreatType();
    }

    public void Refresh_UnitOnstate(Transform _tran, bool _isOn)
    {
        // Marks a slot as selected or not by toggling its "chosed" child and swapping the material
        // of its other images.
        Transform chosedImg = _tran.Find("chosed");
        if (chosedImg != null)
        {
            chosedImg.gameObject.SetActive(_isOn);
        }
        // By default this skips inactive objects and includes the slot's own Image.
        Image[] tran_images = _tran.GetComponentsInChildren<Image>();
        for (int i = 0; i < tran_images.Length; i++)
        {
            if (tran_images[i].transform.name != "chosed")
            {
                // Selected slots get the putNormal material. A null material returns the image to
                // Unity's default UI material.
                tran_images[i].material = _isOn ? GameProp.Inst.ABGetMaterial(ABProjectEnum.resource_prefab_ui, "Prefabs/UI/putNormal") : null;
            }
        }
    }

    private void Refresh_SingleUnit(Transform _t, int _index)
    {
        // The index is the slot's position in ExploreCardList, which is the same order
        // ShowCheckpointBtn builds slots in.
        HeroAttribute data = ExploreProp.Inst.GetCardData(_index);
        TCard tCard = TCardReader.Lookup(data.ID);
        _t.Find("icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_small, data.ID.ToString());
        _t.Find("icon/lv").GetComponent<MultiText>().text = "Lv." + data.level;
        _t.Find("icon/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(tCard.Name);
        // A skill id of 0 hides that skill icon. Otherwise the icon is shown and its sprite is
        // set.
        if (tCard.Skill1 == 0)
        {
            _t.Find("icon/skillBack/skill1").gameObject.SetActive(false);
        }
        else
        {
            _t.Find("icon/skillBack/skill1").gameObject.SetActive(true);
            _t.Find("icon/skillBack/skill1").GetComponent<Image>().sprite =CardManage.Inst.GetSkillIconSprite(tCard.Skill1);
        }
        if (tCard.Skill2 == 0)
        {
            _t.Find("icon/skillBack/skill2").gameObject.SetActive(false);
        }
        else
        {
            _t.Find("icon/skillBack/skill2").gameObject.SetActive(true);
            _t.Find("icon/skillBack/skill2").GetComponent<Image>().sprite = CardManage.Inst.GetSkillIconSprite(tCard.Skill2);
        }
        CardManage.Inst.RefreshStar(_t.Find("icon/stars"), data);
    }



    private void RefreshCreatType()
    {
        Transform content = Prepare.Find("content/hero/Viewport/Content");
        List<int> oblist = ExploreManager.Inst.ObbHeroIDList;
        // Slot index i is compared with ObbHeroIDList entries, so the list is matched by slot
        // position. Selected slots get their drag turned off through ControlSwitch(false). Hidden
        // surplus slots are visited too.
        for (int i = content.childCount - 1; i >= 0; i--)
        {
            Transform tran = content.GetChild(i);
            if (tran != null)
            {
                bool IsOn = oblist.Contains(i);
                tran.GetComponent<UIImageClickDrag_Explore>().ControlSwitch(!IsOn);
                Refresh_UnitOnstate(tran, IsOn);
            }
        }
    }

    private enum State
    {
        Prepare,
        Game,
        End
    }

    /// <summary>
    /// End leaves the Game panel active, so the end overlay sits above the HUD. Prepare hides both
    /// others.
    /// </summary>
    private void ChangeState(State _state)
    {
        Prepare.gameObject.SetActive(_state == State.Prepare);
        Game.gameObject.SetActive(_state == State.Game || _state == State.End);
        End.gameObject.SetActive(_state == State.End);
    }

    private void ShowRefresh_Bag()//显示
    {
        // Fills the victory content with one pooled item per functional prop, reusing the child
        // named by the prop's index.
        for (int i = ExploreItemProp.Inst.functionalProps.Count - 1; i >= 0; i--)
        {
            Props_Prop _id = ExploreItemProp.Inst.functionalProps[i];
            GameObject existObj = Victory_Content.Find(i.ToString())?.gameObject;
            if (existObj == null)
            {
                existObj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "PresentationRewardsItem");
                existObj.name = i.ToString();
                // SetParent keeps the world transform by default, so local rotation and scale are
                // reset afterwards.
                existObj.transform.SetParent(Victory_Content);
                existObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
                existObj.transform.localScale = Vector3.one;
            }

            // A PresentationRewardsItem is rebuilt on every pass, only to reach the item's child
            // components.
            PresentationRewardsItem item = new PresentationRewardsItem()
            {
                itemObj = existObj,
                bg = existObj.GetComponent<Image>(),
                icon = existObj.transform.Find("icon").GetComponent<Image>(),
                lvBg = existObj.transform.Find("lvBg").GetComponent<Image>(),
                lvText = existObj.transform.Find("lvBg/lvText").GetComponent<MultiText>(),
                NumberText = existObj.transform.Find("Image/NumberText").GetComponent<MultiText>(),
            };


            FunctionalProp tDate = FunctionalPropReader.Lookup(_id.id);
            // Rarity is capped at 3 and offset by 2 to pick the frame. Rare 1 gives
            // "bg_common_frame_03", while Rare 5 is capped to give "bg_common_frame_05".
            int id = tDate.Rare >= 3 ? 3 : tDate.Rare;
            string rarityd = "bg_common_frame_0" + (id + 2);


            item.bg.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, rarityd);
            item.lvBg.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, rarityd);


            item.NumberText.text = _id.num.ToString();
            // Items beyond the current prop count keep their earlier state until Refresh_OnExit
            // hides them.
            existObj.SetActive(true);
        }
    }

    private void Click_Prop(int _id)
    {
        FunctionalProp tDate = FunctionalPropReader.Lookup(_id);
    }

    private void Open_Main(int _state)
    { 
        // Value 1 shows the Victory panel and 3 shows the End panel directly, without ChangeState;
        // other values do nothing.
        switch (_state)
        {
            case 1:
                {

                    Victory.gameObject.SetActive(true);
                    break;
                }
            case 2:
                {
                    
                    break;
                }
            case 3:
                End.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    private void Refresh_Notify(NotifyEvent _event)
    {
        // Events that are not UIExploreEvent are ignored.
        if (_event is EventProp.UIExploreEvent _exploreEvent)
        {
            int _state = _exploreEvent.state;
            switch (_state)//战役结束
            {
                case 1://打开胜利面板
                    ShowRefresh_Bag();
                    Open_Main(1);
                    break;
                case 2://打开失败面板
                    // Notification state 2 maps to panel 3, the End overlay.
                    Open_Main(3);
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    DebugGame.Log("刷新人数和卡牌");
                    RefreshCreatType();
                    break;
                case 6:
                    // The score here comes from ExploreGetNum, while OnShow uses the functional
                    // prop count.
                    int exploreProp = ExploreItemProp.Inst.ExploreGetNum;
                    main_score.text = exploreProp.ToString() + "/9";
                    break;
            }
        }
    }


    private void Refresh_OnExit()
    {
        // Only deactivates the pooled reward items, so ShowRefresh_Bag can reuse them by name.
        foreach (Transform tran in Victory_Content)
        {
            tran.gameObject.SetActive(false);
        }
        Victory.gameObject.SetActive(false);
    }




    private void Click_Game_RetryBtn()
    {
        // Forwards to ExploreAIManager.Exit, whereas the other exit paths go through
        // ExploreManager.
        ExploreAIManager.Inst.Exit();
    }

    private void Click_Exit_OnSuccess(int type = 0)
    {
        // Passes type as the first Exit argument; the second is always 0.
        ExploreManager.Inst.Exit(type, 0);
    }

    private void Click_Next_OnSuccess()
    {
        // Delegates advancing to the next step to ExploreManager.CallBack_Next.
        ExploreManager.Inst.CallBack_Next();
    }
}
