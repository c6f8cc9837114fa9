/*
 * Drives a build panel for one room, in two modes. Showing it with a room id fills a purchase tab
 * with that room's name, icon, attribute slots, needs and unlock state; if the room already has a
 * task that is building or waiting to build, it shows an acceleration tab instead. The id is kept
 * in curRoomId and read later by the buy, accelerate, resource-refresh and progress code. Buying
 * posts a build task, and its callback charges resources and broadcasts a refresh event that the
 * panel listens for from OnAttach until OnHide. While the acceleration tab is open, each fixed
 * update redraws the remaining time, diamond cost and bar, and closes the panel when time runs
 * out.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIBuild:UIBase
{
    Button buyRoomBtn;
    Button main_accelerateBtn;
    /// <summary>
    /// Set on every OnShow from paramObjects[0], and read afterwards by every handler, so the
    /// handlers act on whichever room the panel was last shown for.
    /// </summary>
    int curRoomId;  //当前按钮房间Id
    Transform mainTab;
    Transform accelerateTab;
    MultiText accelerateTab_diamond;
    Text accelerateTab_timer;
    RectTransform accelerateTab_slider;
    /// <summary>
    /// Holds one child slot per attribute; slot i shows the attribute GetRegularAttr(i) returns,
    /// and OnShow switches slots on or off by room type.
    /// </summary>
    Transform upgradeBag; //升级 的部分
    GameObject main_unlockBtn;
    /// <summary>
    /// Set by AccelerateBuildBtn and cleared in OnHide; while true, Update_BuildProgress returns
    /// early, so the timer, cost and bar stop changing.
    /// </summary>
    private bool _isput;//是否停止计算

    public override UILayer Layer => UILayer.Back;

    protected override void OnLoad()
    {
        mainTab = transform.Find("MainTab");
        transform.Find("MainTab/Title/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(210);
        transform.Find("MainTab/Main/need/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(213);
        transform.Find("MainTab/Main/upgrade/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(211);
        
        buyRoomBtn = transform.Find("MainTab/Main/buildBtn").GetComponent<Button>();
        buyRoomBtn.transform.Find("buyBtnName").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(210);
        buyRoomBtn.onClick.AddListener(()=>{
            BuyBuildBtn();
        });
        transform.Find("Back").GetComponent<Button>().onClick.AddListener(() => {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            UIManager.Hide<UIBuild>();
            });
        
        upgradeBag = transform.Find("MainTab/Main/upgrade/bag");
        main_unlockBtn = transform.Find("MainTab/Main/unlockBtn").gameObject;
        main_unlockBtn.transform.Find("text1").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3112);
      
 

        // Before the checkpoint is unlocked, this only posts a hint message; after that, it
        // returns to the home screen and opens the level panel.
        main_unlockBtn.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (!UIProp.Inst.IsUnlockCheckpoint)
            {
                GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent(1, PublicFunction.ReplaceSwap(UIMainProp.Inst.GetLanguage(10008))));
                return;
            }    
       
            UIManager.Home();
            UIManager.Show<UILevel>();
        });

        // Labels each upgrade slot once, at load time, with the text of its mapped attribute; for
        // example, slot 3 maps to attribute 42.
        for (int i = 0; i < upgradeBag.childCount; i++)
        {
            upgradeBag.GetChild(i).Find("value").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(AttributesReader.Lookup(GetRegularAttr(i)).attrTextId);
            // The loop index is copied into a local so that each closure keeps its own slot number
            // and does not share the final value of i.
            int _index = i;
            // The first action plays the click sound and opens the icon tooltip for this slot; the
            // second hides that tooltip.
            upgradeBag.GetChild(i).Find("icon").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() =>
            {
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                Click_Iconshow(upgradeBag.GetChild(_index).Find("icon").GetComponent<RectTransform>(), _index);
            }, () =>
            {
                UIManager.Hide<UIIconShow>();
            });   
        }

        accelerateTab = transform.Find("AccelerateTab");
        main_accelerateBtn = transform.Find("AccelerateTab/Main/ensureBtn").GetComponent<Button>();
        transform.Find("AccelerateTab/Main/ensureBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(215);
        main_accelerateBtn.onClick.AddListener(()=> {
            AccelerateBuildBtn();
        });
        accelerateTab.Find("Main/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(214);

        transform.Find("AccelerateTab/Main/cancelBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(407);
        transform.Find("AccelerateTab/Main/cancelBtn").GetComponent<Button>().onClick.AddListener(()=> {
            UIManager.Hide<UIBuild>();
        });
        accelerateTab_diamond = transform.Find("AccelerateTab/Main/back/bag/value").GetComponent<MultiText>();
        accelerateTab_timer = transform.Find("AccelerateTab/Main/slider/Text").GetComponent<MultiText>();
        accelerateTab_slider = transform.Find("AccelerateTab/Main/slider/value").GetComponent<RectTransform>();
        // The acceleration tab starts hidden, which also keeps Update_BuildProgress idle until
        // OnShow finds a room that is building.
        accelerateTab.gameObject.SetActive(false);
        Load_IconShow();
    }

    private void OnClick()
    {
        DebugGame.Log($"点击事件");
    }
    

    protected override void OnFixedUpdate()
    {
        Update_BuildProgress();
    }

    /// <summary>
    /// Subscribing here pairs with the Detach in OnHide; while subscribed, any RefreshResEvent
    /// re-checks whether the current room can be afforded.
    /// </summary>
    protected override void OnAttach(object[] paramObjects)
    {
        base.OnAttach(paramObjects);
        GlobalNotifier.Attach(EventProp.RefreshResEvent.Name, Notify_RefreshResEvent);
    }

    protected override void OnShow(object[] paramObjects)
    {
        SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
        UIMainProp.Inst.OnClickButton(true);
        // Expects the room id as the first parameter, in a form whose string parses as an int; a
        // missing or non-numeric value throws here.
        int _roomId = int.Parse(paramObjects[0].ToString());  //要建造的房间Id
        curRoomId = _roomId;
        bool cancheck = false;//是否显示建造过程条
        DebugGame.Log("check Build"+ _roomId);
        CameraManager.Inst.CameraMoveRoom(_roomId, 0);
        // A room that is building, or that is waiting to build, gets the same acceleration view;
        // its diamond cost is checked against the player's funds to enable the accelerate button.
        if (MapManagerProp.Inst.GetBuildingRoom().IsRoomBuild(_roomId))
        {
            int _diamond = Get_AccelerateDiamond();
            main_accelerateBtn.interactable = MapManagerProp.Inst.IsExpendMoney(_diamond);
           
            Room _room = RoomReader.Lookup(_roomId);
            accelerateTab.Find("Title/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(_room.RoomName);
          
          
            cancheck = true;
            accelerateTab.gameObject.SetActive(true);
        }
        else if (MapManagerProp.Inst.GetBuildingRoom().IsRoomWaitBuild(_roomId))
        {
            int _diamond = Get_AccelerateDiamond();
            main_accelerateBtn.interactable = MapManagerProp.Inst.IsExpendMoney(_diamond);
            Room _room = RoomReader.Lookup(_roomId);
            accelerateTab.Find("Title/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(_room.RoomName);
          
           
            cancheck = true;
            accelerateTab.gameObject.SetActive(true);
        }
        else
        {
            var cur_room = RoomReader.Lookup(_roomId);
            transform.Find("MainTab/Main/name/bag/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(cur_room.RoomName);
            transform.Find("MainTab/Main/name/bag/icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_cn, $"uiicon_icon_{cur_room.IconIndex}");
            transform.Find("MainTab/Main/descrip").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(cur_room.RoomMS);

            var id_list = new List<int>();
            var type = 1;
            // Room type picks both the visible attribute slots and the number in the model image's
            // name; for example, type 8 shows slots 1 and 2 with bg_construct_building_05, type 12
            // shows slot 2 with image 01, and any unlisted type shows slot 0 with image 01.
            switch (cur_room.Type)
            {
                case 3:
                    id_list = new List<int> { 4, 5 };
                    type=2;
                    break;
                case 6:
                    id_list = new List<int> { 1, 2 };
                    type=4;
                    break;
                case 8:
                    id_list = new List<int> { 1, 2 };
                    type=5;
                    break;
                case 10:
                    id_list = new List<int> { 3 };
                    type=3;
                    break;
                case 12:
                    id_list = new List<int> { 2 };
                    break;
                default:
                    id_list = new List<int> { 0 };
                    break;
            }
            transform.Find("MainTab/Main/modelImg/Image").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_buildroom,$"bg_construct_building_0{type}");
            for (int i = 0; i < upgradeBag.childCount; i++)
            {
                upgradeBag.GetChild(i).gameObject.SetActive(id_list.Contains(i));
            }

            var power_transform = transform.Find("MainTab/Main/need/function/power/value");
            power_transform.GetComponent<MultiText>().text = cur_room.PowerConsumption.ToString();
            var iszero = cur_room.PowerConsumption == 0;
            // A need of zero hides its whole row, not just the value, and the same flag later
            // hides the matching cost in the buy button.
            power_transform.parent.gameObject.SetActive(!iszero);
            var water_transform = transform.Find("MainTab/Main/need/function/water/value (1)");
            water_transform.GetComponent<MultiText>().text = cur_room.WaterConsumption.ToString();
            var iszero1 = cur_room.WaterConsumption == 0;
            water_transform.parent.gameObject.SetActive(!iszero1);

            transform.Find("MainTab/Main/need/function/time/value (2)").GetComponent<MultiText>().text = $"{PublicFunction.GetTimeMinutes(cur_room.BuildTime)}";
            List<int> list = new List<int>();
            // Besides the yes/no result, the out list marks what falls short: an entry 0 paints
            // the money cost red, 1 the water and 2 the power, as the lines below read it.
            bool cheack = MapManagerProp.Inst.IsUnLockBaseRoom(_roomId, out list);
            buyRoomBtn.interactable = cheack;

            // The comparison is inclusive, so a player whose level equals UnlockPre still sees the
            // unlock button rather than the buy button.
            if (CheckpointProp.Inst.GetLevel <= cur_room.UnlockPre)
            {
                main_unlockBtn.transform.Find("text2").GetComponent<MultiText>().text = PublicFunction.ReplaceSwap(string.Format(UIMainProp.Inst.GetLanguage(10007), cur_room.UnlockPre));
                main_unlockBtn.SetActive(true);
                buyRoomBtn.gameObject.SetActive(false);
            }
            else
                {
                main_unlockBtn.SetActive(false);
                buyRoomBtn.gameObject.SetActive(true);
                // When the room is affordable, the button text and every cost are white; when it
                // is not, the text turns red, and the costs also go red, including those not
                // marked in the list.
                QuickColor _col = cheack ? QuickColor.White : QuickColor.Red_Fail;
                buyRoomBtn.transform.Find("buyBtnName").GetComponent<MultiText>().text = PublicFunction.PaintText(UIMainProp.Inst.GetLanguage(210), _col);
                buyRoomBtn.transform.Find("costBag/buy/money/value").GetComponent<MultiText>().text = PublicFunction.PaintText(cur_room.UnlockPrice.ToString(), list.Contains(0) ? QuickColor.Red_Fail : _col);
                buyRoomBtn.transform.Find("costBag/buy/water/value").GetComponent<MultiText>().text = PublicFunction.PaintText(cur_room.WaterConsumption.ToString(), list.Contains(1) ? QuickColor.Red_Fail : _col);
                buyRoomBtn.transform.Find("costBag/buy/water").gameObject.SetActive(!iszero1);
                buyRoomBtn.transform.Find("costBag/buy/ele/value").GetComponent<MultiText>().text = PublicFunction.PaintText(cur_room.PowerConsumption.ToString(), list.Contains(2) ? QuickColor.Red_Fail : _col);
                buyRoomBtn.transform.Find("costBag/buy/ele").gameObject.SetActive(!iszero);
            }
        }
        // Exactly one tab is shown: the acceleration tab when a task exists, otherwise the
        // purchase tab.
        mainTab.gameObject.SetActive(!cancheck);
    }

    protected override void OnHide()
    {
        // Clearing the freeze flag here lets the progress display run again the next time the
        // panel opens on a building room.
        _isput = false;
        accelerateTab.gameObject.SetActive(false);
        UIMainProp.Inst.OnClickButton(false);
        GlobalNotifier.Detach(EventProp.RefreshResEvent.Name, Notify_RefreshResEvent);
    }
    /// <summary>
    /// 购买新的房间并且开始建造
    /// </summary>
    private void BuyBuildBtn()
    {
        int _roomId = curRoomId;  //要建造的房间Id
        Room _room = RoomReader.Lookup(_roomId);
        DebugGame.Log("购买房间" + _roomId + ":::" + _room.BuildTime);
        CS.BuildTaskData _task = new CS.BuildTaskData();
        _task.buildTargetId = _roomId;
        // A start time of zero marks the task as not yet started when it is posted.
        _task.buildStartRealTime = 0;//开始建造时间点。如为0则这次修建任务未开始。
        _task.duration = (int)_room.BuildTime;//修建任务持续时间（修改这个值可以缩短修建时间）。单位毫秒。
        _task.needPeople = false;//如为true则为没有空闲小人，需要小人建造。

        // When a worker is returned, it is queued for building, and the task is flagged as needing
        // people.
        var worker = AIManager.Inst.GetAIRepairman_CouldBuild();
        if (worker != null)
        {
            AIManager.Inst.aIRepairmen_BuildQueue.Enqueue(worker);
            _task.needPeople = true;
        }

        //如果不需要等待建造时间，直接建成
        if (_room.BuildTime<=0)
        {
            MapManagerProp.Inst.UnLockBaseRoom(_roomId);
        } else {
            DateHandle.Inst.PostCreateBuildTask(_task, CallBack_CreateBuildTask_Click);
        }
        
        // The panel closes straight after posting, before the callback has run.
        UIManager.Hide<UIBuild>();
    }

    /// <summary>
    /// 新建造榜单
    /// </summary>
    /// <param name="_task"></param>
    private void CallBack_CreateBuildTask_Click(CS.BuildTaskData _task)
    {
        // Runs once the posted task comes back: it registers the building, takes the unlock price,
        // applies the room's power and water use, and broadcasts a resource refresh so that
        // listeners redraw.
        MapManagerProp.Inst.GetBuildingRoom().AddBuilding(_task);
        var tem_revise = RoomReader.Lookup(_task.buildTargetId);
        MapManagerProp.Inst.ControlMapResources(tem_revise.UnlockPrice, false, true);
        MapManagerProp.Inst.RefreshElecticty(tem_revise.PowerConsumption);
        MapManagerProp.Inst.RefreshWater(tem_revise.WaterConsumption);
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(0));
    }
    /// <summary>
    /// 加速建造
    /// </summary>
    private void AccelerateBuildBtn()
    {
        int _roomId = curRoomId;//要建造的房间Id
        // Finds the room's current task; with no task, only an error is logged, yet the freeze
        // flag below is still set.
        CS.BuildTaskData _task = MapManagerProp.Inst.GetBuildingRoom().GetBuildTaskDataWithId(_roomId);
        if (_task != null)
        {
            DateHandle.Inst.PostAccelerateBuildTask(_task, MapManagerProp.Inst.GetBuildingRoom().Callback_AccelerateBuildTask);
        }
        else
        {
            DebugGame.LogError("Error : 未存在 " + _roomId + " 的修建任务");
        }
        // Freezes Update_BuildProgress until OnHide, so the accelerate result is not overwritten
        // by the stale timer and cost values.
        _isput = true;
    }

    public void JumpTest()
    {
        UIManager.Jump<UIHire, UIBuild>(true);
    }

    private void Load_IconShow()
    {
        // The water, power and time icons use the fixed indices 102, 101 and 103, which
        // GetRegularAttr returns unchanged as attribute ids.
        Transform _waterT = transform.Find("MainTab/Main/need/function/water/water");
        _waterT.gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            Click_Iconshow(_waterT.GetComponent<RectTransform>(), 102);
        }, () =>
        {
            UIManager.Hide<UIIconShow>();
        });

        Transform _eleT = transform.Find("MainTab/Main/need/function/power/power");
        _eleT.gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            Click_Iconshow(_eleT.GetComponent<RectTransform>(), 101);
        }, () =>
        {
            UIManager.Hide<UIIconShow>();
        });

        Transform _timeT = transform.Find("MainTab/Main/need/function/time/time");
        _timeT.gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            Click_Iconshow(_timeT.GetComponent<RectTransform>(), 103);
        }, () =>
        {
            UIManager.Hide<UIIconShow>();
        });
    }
    private void Click_Iconshow(RectTransform _rectT, int _index)
    {
        // The index is a slot number (0 to 5) or one of 101 to 103; GetRegularAttr turns it into
        // the attribute whose title and description ids the tooltip receives.
        Attributes _attributes = AttributesReader.Lookup(GetRegularAttr(_index));
        UIManager.Show<UIIconShow>(_rectT, _attributes.attrTextId, _attributes.descId);
    }

    private int GetRegularAttr(int _index)
    {
        // Maps slot positions to attribute ids and passes 101 to 103 through unchanged; any other
        // index falls back to attribute 1, the same as slot 0.
        switch (_index)
        {
            case 0:
                return 1;
            case 1:
                return 4;
            case 2:
                return 3;
            case 3:
                return 42;
            case 4:
                return 20;
            case 5:
                return 21;
            case 101:
                return 101;
            case 102:
                return 102;
            case 103:
                return 103;
            default:
                return 1;
        }
    }

    private void Notify_RefreshResEvent(NotifyEvent notifyEvent)
    {
        // Recomputes affordability and cost colours whenever resources change, using the same
        // rules as OnShow; the money line written inside the if is replaced a few lines further
        // down.
        if (notifyEvent is EventProp.RefreshResEvent)
        {
            var _curRoom = RoomReader.Lookup(curRoomId);
            var cost_li = new List<int>();
            var cheack = MapManagerProp.Inst.IsUnLockBaseRoom(curRoomId, out cost_li);
            buyRoomBtn.interactable = cheack;
            if (cheack)
            {
                buyRoomBtn.transform.Find("costBag/buy/money/value").GetComponent<MultiText>().text = PublicFunction.PaintText(_curRoom.UnlockPrice.ToString(), QuickColor.Brown);   //修建价格
            }
            QuickColor _col = cheack ? QuickColor.White : QuickColor.Red_Fail;
            buyRoomBtn.transform.Find("buyBtnName").GetComponent<MultiText>().text = PublicFunction.PaintText(UIMainProp.Inst.GetLanguage(210), _col);
            buyRoomBtn.transform.Find("costBag/buy/money/value").GetComponent<MultiText>().text = PublicFunction.PaintText(_curRoom.UnlockPrice.ToString(), cost_li.Contains(0) ? QuickColor.Red_Fail : _col);
            buyRoomBtn.transform.Find("costBag/buy/water/value").GetComponent<MultiText>().text = PublicFunction.PaintText(_curRoom.WaterConsumption.ToString(), cost_li.Contains(1) ? QuickColor.Red_Fail : _col);
            buyRoomBtn.transform.Find("costBag/buy/ele/value").GetComponent<MultiText>().text = PublicFunction.PaintText(_curRoom.PowerConsumption.ToString(), cost_li.Contains(2) ? QuickColor.Red_Fail : _col);

            // The accelerate button is re-evaluated only for a room that is building, not for one
            // that is waiting.
            if (MapManagerProp.Inst.GetBuildingRoom().IsRoomBuild(curRoomId))
            {
                int _diamond = Get_AccelerateDiamond();
                main_accelerateBtn.interactable = MapManagerProp.Inst.IsExpendMoney(_diamond);
            }
        }
    }

    /// <summary>
    /// Called from OnFixedUpdate, and does nothing unless the acceleration tab is visible and not
    /// frozen.
    /// </summary>
    private void Update_BuildProgress()
    {
        if (!accelerateTab.gameObject.activeSelf)
        {
            return;
        }
        if (_isput)
        {
            return;
        }
        float _f = MapManagerProp.Inst.GetBuildingRoom().GetBuildingTask_RestTime(curRoomId);
        int _diamond = Get_AccelerateDiamond();
        accelerateTab_diamond.text = _diamond.ToString();
        accelerateTab_timer.text = PublicFunction.GetTime(_f);
        // The bar's full width is 620, scaled by the task's completion fraction; for example, 0.5
        // gives 310, while 0.005 gives 3.1, which falls under 5 and becomes -1, so a nearly empty
        // bar collapses instead of showing a sliver.
        var weth = 620 * MapManagerProp.Inst.GetBuildingRoom().GetBuildingTask_Percent(curRoomId);
        if (weth<=5)
        {
            weth = -1;
        }    
        accelerateTab_slider.sizeDelta = new Vector2(weth, 45);
        main_accelerateBtn.interactable = MapManagerProp.Inst.IsExpendMoney(_diamond);
        // Once the remaining time reaches zero, the panel hides itself, and OnHide then resets the
        // tab and flag.
        if (_f <= 0)
        {
            UIManager.Hide<UIBuild>();
        }
    }
    /// <summary>
    /// Charges one diamond per 20 units of remaining time, rounded up: 45 gives (int)2.25 = 2, plus
    /// 1 for the remainder, so 3; 40 gives 2 + 0 = 2; 19.5 gives 0 + 1 = 1; and 0 gives 0.
    /// </summary>
    private int Get_AccelerateDiamond()
    {
        float _f = MapManagerProp.Inst.GetBuildingRoom().GetBuildingTask_RestTime(curRoomId);
        int _x = (int)(_f * 0.05f);
        int _y = _f % 20f == 0 ? 0 : 1;
        return _x + _y;
    }
}
