/*
 * Drives the camp overview screen, which shows zombie pressure, camp morale and needs, and one row
 * per employee type with hire, fire and schedule buttons. OnLoad caches UI nodes, builds the rows
 * and the schedule dropdown, and hides every sub-tab; OnShow and the hourly UIHourRefresh event
 * rerun ShowRefresh to repaint the numbers. The fire tab is built per employee type by
 * Refresh_FireTab_main into UICamp_FireObject slots cached in uICamp_FireObjects. Clicking a slot
 * stores curSelectFO and curFireAI, which the fire confirmation, exchange mode (IsExchange) and
 * the mask methods all read. The schedule tab maps dropdown positions to an employee id plus shift
 * and caches one timeline per pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;
using static EventProp;

public class UICamp : UIBase
{
    /// <summary>
    /// Each starting/target pair holds the value shown on screen and the value read on the latest
    /// refresh. OnHide copies target into starting, so the next show compares against what the
    /// player last saw and animates only a change.
    /// </summary>
    private float startingNoise;
    private float targetNoise;
    private float startingContact;
    private float targetContact;
    private float startingSchedule;
    private float targetSchedule;
    private int startingLv;
    private int targetLv;
    private MultiText zombieInfo_noise;
    /// <summary>
    /// Change effect for the noise value. It is created the first time the noise changes and reused
    /// after that; touch_UecardnumObj does the same for contact.
    /// </summary>
    private GameObject noise_UecardnumObj;
    private MultiText zombieInfo_touch;
    private GameObject touch_UecardnumObj;
    private MultiText zombieInfo_percent;
    private MultiText zombieInfo_strength;
    private Slider zombieInfo_strengthSlider;
    /// <summary>
    /// Added at load to the strength slider. RefreshZombieInfoStrengthSlider feeds it the starting
    /// and target progress and level.
    /// </summary>
    private ProgressDarAdvanced strengthSlider;

    private MultiText campInfo_morale;
    private GameObject campInfo_moraleUp;
    private GameObject campInfo_moraleDown;
    private Image campInfo_cleanliness;
    private Image campInfo_happiness;
    private Image campInfo_health;
    private Image campInfo_foodness;
    private MultiText campInfo_description;

    private Transform scheduleTab;
    private MultiText schedule_time;
    private MultiText schedule_job;
    private Dropdown schedule_Dropdown;
    private Transform schedule_allbag;
    private Transform employeeInfoContent;
    public override UILayer Layer => UILayer.Back;

    Transform EmployeeInfo;
    Transform TotalInfo;
    Animator mani;

    Transform noPeopleT;

    /// <summary>
    /// Display order of employee ids in the employee list. Row k is created for employeeSort[k], so
    /// the first row is id 7 and the second is id 1. ShowRefresh maps child index k back through
    /// this same list, so the list and the row order must stay in step.
    /// </summary>
    List<int> employeeSort = new List<int>() { 7, 1, 5, 4, 2, 3, 8, 6 };

    Transform fireT;
    Transform fireTab_normal;
    Transform fireTab_Shift;
    Transform fireTab_main;

    Transform fireTab_main_content;
    GameObject fireTab_main_mask;
    /// <summary>
    /// Employee type id of the fire tab being worked on. Refresh_FireTab_main and OpenFireTab set
    /// it; Click_FireBtn, ShowFireTab and IsShowExchange read it.
    /// </summary>
    int fireEmployeeId;
    /// <summary>
    /// Human in the currently selected slot. It is null when an empty slot is selected or nothing
    /// is selected. Switch_Mask_OnExchange, Cancel_Mask_OnExchange and RefreshMask index
    /// uICamp_FireObjects by its ID, so they need it non-null.
    /// </summary>
    AIHuman curFireAI;

    Tween flashTween;
    Tween numTween;
    /// <summary>
    /// When nonzero, Click_FireBtn fires by shift, passing whether it equals 1, and then resets it
    /// to 0.
    /// </summary>
    int fireShift = 0;
    /// <summary>
    /// Slot container of the type currently shown in the fire tab. It is hidden on close, on fire
    /// and on hide.
    /// </summary>
    Transform curFireBag;
    /// <summary>
    /// Slot whose "selected" highlight is on; it is cleared together with that highlight.
    /// </summary>
    UICamp_FireObject curSelectFO;
    /// <summary>
    /// Slot arrays per employee type, built once the first time that type's fire tab opens and
    /// reused after that. Array position equals each slot's index field, which RefreshListInfo
    /// returns.
    /// </summary>
    Dictionary<EmployeeType, UICamp_FireObject[]> uICamp_FireObjects = new Dictionary<EmployeeType, UICamp_FireObject[]>();

    GameObject helpRed;

    /// <summary>
    /// Exchange mode flag set by Click_PreExchange. While it is on, a click on a second slot in
    /// Click_FirePeople moves or swaps people instead of changing the selection.
    /// </summary>
    bool IsExchange;

    /// <summary>
    /// Selects which child of a slot is visible; close hides the whole slot.
    /// </summary>
    public enum FireObjState
    {
        none,
        people,
        unlock,
        close,
    }


    /// <summary>
    /// Wraps one "firepeople" slot instance, whose children people, none, unlock, mask and selected
    /// are found by name. It tracks the slot's display state and the NameID of its occupant.
    /// </summary>
    internal class UICamp_FireObject
    {
        public int index;
        public FireObjState state;
        public Transform t;
        public GameObject t_people;
        public GameObject t_none;
        public GameObject t_unlock;

        /// <summary>
        /// Only the five-argument constructor sets facid and roomId; slots built with the
        /// three-argument one keep 0 in both.
        /// </summary>
        private int facid;
        private int roomId;
        private bool isdayshift;
        /// <summary>
        /// NameID of the occupant, or 0 after Change2None. GetTran_withName matches on it before
        /// anything else.
        /// </summary>
        public long ainameId;


        public int FacId { get => facid; }
        public int RoomId { get => roomId; }
        public bool Isdayshift { get => isdayshift; }
        public long AINameId { get => ainameId; }

        /// <summary>
        /// Starts in state none and hides the people and unlock children; the none child is left as
        /// the prefab has it.
        /// </summary>
        public UICamp_FireObject(int _index, Transform _t, bool _isdayshift)
        {
            index = _index;
            state = FireObjState.none;
            t = _t;
            isdayshift = _isdayshift;
            t_people = _t.Find("people").gameObject;
            t_none = _t.Find("none").gameObject;
            t_unlock = _t.Find("unlock").gameObject;
            t_people.SetActive(false);
            t_unlock.SetActive(false);
        }

        /// <summary>
        /// Same setup as the three-argument constructor, plus the room and facility id.
        /// EmployeeExchange(UICamp_FireObject) uses these to move a worker into this slot.
        /// </summary>
        public UICamp_FireObject(int _index, Transform _t, bool _isdayshift, int _roomId, int _facid)
        {
            index = _index;
            state = FireObjState.none;
            t = _t;
            isdayshift = _isdayshift;
            t_people = _t.Find("people").gameObject;
            t_none = _t.Find("none").gameObject;
            t_unlock = _t.Find("unlock").gameObject;
            t_people.SetActive(false);
            t_unlock.SetActive(false);

            roomId = _roomId;
            facid = _facid;
        }

        /// <summary>
        /// Shows only the child matching the state, and close deactivates the slot itself. Every
        /// call moves the slot to the last sibling, which is why RefreshListInfo repositions the
        /// occupied slots afterwards with AdjustPos.
        /// </summary>
        public void ChangeState(FireObjState _state)
        {
            state = _state;
            t_people.SetActive(state == FireObjState.people);
            t_unlock.SetActive(state == FireObjState.unlock);
            t_none.SetActive(state == FireObjState.none);
            t.gameObject.SetActive(state != FireObjState.close);

            t.SetAsLastSibling();
        }

        public void AdjustPos(int _index)
        {
            t.SetSiblingIndex(_index);
        }

        /// <summary>
        /// Clears the occupant id to 0 and turns off the selected highlight, so the slot no longer
        /// matches anyone in GetTran_withName.
        /// </summary>
        public void Change2None()
        {
            ChangeState(FireObjState.none);
            ainameId = 0;
            if (t != null)
                t.Find("selected").gameObject.SetActive(false);
        }

        public void Change2People(long _ainameId)
        {
            ChangeState(FireObjState.people);
            ainameId = _ainameId;
        }

        /// <summary>
        /// Used while an exchange target is being chosen. Slots of the given shift get their people
        /// button enabled and their mask hidden according to _ison, and the empty-slot button is
        /// clickable only on slots of the other shift. For example, Click_PreExchange passes
        /// _isdayshift false for a night worker, so night slots are masked and only empty day slots
        /// accept the click.
        /// </summary>
        public void Switch_mask(EmployeeType type, bool _ison, bool _isdayshift)
        {
            if (t != null)
            {
                if (this.Isdayshift == _isdayshift)
                {
                    t.Find("people").GetComponent<Button>().interactable = _ison;
                    t.Find("mask").gameObject.SetActive(!_ison);
                }

                t.Find("none").GetComponent<Button>().interactable = this.Isdayshift != _isdayshift;
            }
        }

        /// <summary>
        /// Empty-slot buttons are forced off for every type except Explorer and Partrol; the people
        /// button and mask then follow _ison.
        /// </summary>
        public void RefreshMask(bool _ison, EmployeeType type)
        {
            switch (type) 
            {
                case EmployeeType.Explorer:
                case EmployeeType.Partrol:
                    break;
                default:
                    t.Find("none").GetComponent<Button>().interactable = false;
                    break;
            }
            t.Find("people").GetComponent<Button>().interactable = _ison;
            t.Find("mask").gameObject.SetActive(!_ison);
        }

    }


    /// <summary>
    /// One-time setup. It finds and caches nodes, sets localized labels, creates the employee rows
    /// and dropdown options, and hides the schedule, no-people and fire tabs. Refresh_IconOnLoad
    /// runs last because it reads TotalInfo, which is assigned at the top.
    /// </summary>
    protected override void OnLoad()
    {
        transform.Find("MainTab/Title/titleBack/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4900);

        #region TotalInfo
        TotalInfo = transform.Find("MainTab/Main/Viewport/Content/TotalInfo");

        TotalInfo.Find("title/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4906);
        TotalInfo.Find("title/tipBtn").GetComponent<Button>().onClick.AddListener(() => { Click_TipBtn(); });
        helpRed = TotalInfo.Find("title/tipBtn/red").gameObject;
        helpRed.SetActive(false);

        TotalInfo.Find("zombieInfo/noise/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4907);
        TotalInfo.Find("zombieInfo/health/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4909);
        TotalInfo.Find("zombieInfo/touch/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4908);

        zombieInfo_noise = TotalInfo.Find("zombieInfo/noise/value").GetComponent<MultiText>();
        zombieInfo_percent = TotalInfo.Find("zombieInfo/health/value").GetComponent<MultiText>();
        zombieInfo_touch = TotalInfo.Find("zombieInfo/touch/value").GetComponent<MultiText>();
        zombieInfo_strength = TotalInfo.Find("zombieInfo/strength/strLv").GetComponent<MultiText>();
        zombieInfo_strengthSlider = TotalInfo.Find("zombieInfo/strength/strSlider").GetComponent<Slider>();
        // The progress helper is added at runtime and given the slider plus the level text it
        // updates.
        strengthSlider = zombieInfo_strengthSlider.gameObject.AddComponent<ProgressDarAdvanced>();
        strengthSlider.InitProgressDarAdvanced(zombieInfo_strengthSlider, zombieInfo_strength);

        TotalInfo.Find("campInfo/happy/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4910);

        campInfo_morale = TotalInfo.Find("campInfo/happy/value").GetComponent<MultiText>();
        campInfo_moraleUp = TotalInfo.Find("campInfo/happyIcon/up").gameObject;
        campInfo_moraleDown = TotalInfo.Find("campInfo/happyIcon/down").gameObject;
        campInfo_cleanliness = TotalInfo.Find("campInfo/cleanliness/back/fill").GetComponent<Image>();
        campInfo_happiness = TotalInfo.Find("campInfo/happiness/back/fill").GetComponent<Image>();
        campInfo_health = TotalInfo.Find("campInfo/health/back/fill").GetComponent<Image>();
        campInfo_foodness = TotalInfo.Find("campInfo/foodness/back/fill").GetComponent<Image>();
        campInfo_description = TotalInfo.Find("campInfo/description/text").GetComponent<MultiText>();
        #endregion

        #region EmployeeInfo
        EmployeeInfo = transform.Find("MainTab/Main/Viewport/Content/EmployeeInfo");
        employeeInfoContent = transform.Find("MainTab/Main/Viewport/Content/EmployeeInfo/Content");
        transform.Find("MainTab/Main/Viewport/Content/EmployeeInfo/title/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(5100);

        // Index 9 is skipped, and each remaining index i builds the row for employeeSort[i - 1].
        // For example, i = 3 builds the row for id 5, named "5".
        for (int i = 1; i <= EmployeeReader.dataCount; i++)
        {
            if (i == 9)
                continue;
            int num = employeeSort[i - 1];
            Employee employee = EmployeeReader.Lookup(num);
            var tran = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_camp, "employeeInfo", true);
            tran.transform.SetParent(employeeInfoContent, false);
            tran.name = num.ToString();
            Transform pTransform = tran.transform;
            pTransform.Find("modelImg/people").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_human, num.ToString());
            pTransform.Find("peopleNum/people").GetComponent<MultiText>().text = AIManager.Inst.GetWorkHumanNumber(num).ToString();
            pTransform.Find("employeeName").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(employee.Name);
            pTransform.Find("employeeDescription").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(employee.Description);
            // The employee variable is declared inside the loop body, so each row's button lambdas
            // capture their own id. The fire button casts that id to EmployeeType, relying on the
            // two using the same numbers.
            pTransform.Find("hireBtn").GetComponent<Button>().onClick.AddListener(() => { Click_HireBtn(employee.Id); });
            pTransform.Find("hireBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(2500);
            pTransform.Find("fireBtn").GetComponent<Button>().onClick.AddListener(() => { Refresh_FireTab_main((EmployeeType)employee.Id); });
            pTransform.Find("fireBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(5101);
            pTransform.Find("timeBtn").GetComponent<Button>().onClick.AddListener(() => { Click_ScheduleTab(employee.Id); });
            pTransform.Find("timeBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(5102);
            // Finds the row by the name just assigned and sets its counts, buttons and red dots.
            RefreshPeopleNum(num, employeeInfoContent.Find(num.ToString()));
            tran.SetActive(true);
        }
        #endregion

        #region ScheduleTab
        scheduleTab = transform.Find("ScheduleTab");
        scheduleTab.gameObject.SetActive(false);
        scheduleTab.Find("back").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            Click_CloseSchedule();
        });
        schedule_time = scheduleTab.Find("Title/time").GetComponent<MultiText>();
        schedule_job = scheduleTab.Find("Title/job").GetComponent<MultiText>();
        schedule_Dropdown = scheduleTab.Find("Title/Dropdown").GetComponent<Dropdown>();

        schedule_allbag = scheduleTab.Find("Main/AllBag");

        // Ids 5 and 6 each add two options, the Name+1 text for day and the Name+2 text for night,
        // and id 6 only when a hospital room exists; other ids add one option. With a hospital,
        // the 1-based positions are: 1-4 for ids 1-4, 5/6 for id 5 day/night, 7/8 for id 6
        // day/night, then 9 and 10 for ids 7 and 8.
        schedule_Dropdown.ClearOptions();
        for (int i = 1; i <= EmployeeReader.dataCount; i++)
        {
            if (i == 9)
                continue;
            if (i == 5 || i == 6)
            {
                if (MapManagerProp.Inst.GetHospitalRoom() != null || i != 6)
                {
                    Dropdown.OptionData option = new Dropdown.OptionData();
                    option.text = UIMainProp.Inst.GetLanguage(EmployeeReader.Lookup(i).Name + 1);
                    schedule_Dropdown.options.Add(option);
                    Dropdown.OptionData option_night = new Dropdown.OptionData();
                    option_night.text = UIMainProp.Inst.GetLanguage(EmployeeReader.Lookup(i).Name + 2);
                    schedule_Dropdown.options.Add(option_night);
                }
            }
            else
            {
                Dropdown.OptionData option = new Dropdown.OptionData();
                option.text = UIMainProp.Inst.GetLanguage(EmployeeReader.Lookup(i).Name);
                schedule_Dropdown.options.Add(option);
            }
        }

        // Passes the 1-based position with _isEnter set, so Click_ScheduleTab decodes it as a
        // dropdown position rather than an employee id.
        schedule_Dropdown.onValueChanged.AddListener((int a) =>
        {
            DebugGame.Log("check schedule_Dropdown.onValueChanged " + schedule_Dropdown.value);
            Click_ScheduleTab(schedule_Dropdown.value + 1, true);
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
        });
        #endregion

        noPeopleT = transform.Find("NoPeopleTab");
        noPeopleT.gameObject.SetActive(false);

        fireT = transform.Find("FireTab");
        fireTab_normal = transform.Find("FireTab/AppointTab");
        fireTab_Shift = transform.Find("FireTab/AppointTab_Shift");
        fireTab_normal.gameObject.SetActive(false);
        fireTab_Shift.gameObject.SetActive(false);
        fireTab_normal.Find("back").GetComponent<Button>().onClick.AddListener(() => { fireTab_normal.gameObject.SetActive(false); });
        fireTab_Shift.Find("back").GetComponent<Button>().onClick.AddListener(() => { fireTab_Shift.gameObject.SetActive(false); });

        fireTab_Shift.Find("opptions/title1").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(QuickLanguage.temp);
        // Both shift buttons call the parameterless SwitchingShift, which moves the selected
        // worker to the other shift. The gray overlays set in Refresh_FireTab_Shift decide which
        // of the two can be pressed.
        fireTab_Shift.Find("opptions/bag1/Scroll View/Viewport/Content/shift").GetComponent<Button>().onClick.AddListener(() => { SwitchingShift(); });
        fireTab_Shift.Find("opptions/bag1/Scroll View/Viewport/Content/shift2").GetComponent<Button>().onClick.AddListener(() => { SwitchingShift(); });

        fireTab_main = transform.Find("FireTab/main");
        fireTab_main_content = transform.Find("FireTab/main/main/Scroll View/Viewport/Content");
        fireTab_main.Find("back").GetComponent<Button>().onClick.AddListener(() => { Click_CloseFireTab(); });
        fireTab_main.Find("main/btns/exchangeBtn").GetComponent<Button>().onClick.AddListener(() => { Click_PreExchange(); });
        fireTab_main.Find("main/btns/exchangeBtn/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(5123);
        fireTab_main.Find("main/btns/firebtn").GetComponent<Button>().onClick.AddListener(() => { ShowFireTab(); });
        fireTab_main.Find("main/btns/firebtn/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(5122);

        fireTab_main_mask = fireTab_main.Find("exchange_mask").gameObject;

        DebugGame.Log("check uicamp " + fireTab_main.GetComponent<RectTransform>().anchoredPosition + " : " + fireTab_main.GetComponent<RectTransform>().sizeDelta.x + " : " + fireTab_main.GetComponent<RectTransform>().sizeDelta.y + " : " + fireTab_main_mask.GetComponent<Image>().material);
        // Sets the mask material's shader parameters once at load, before the mask is first shown
        // during exchange mode.
        fireTab_main_mask.GetComponent<Image>().material.SetVector("_Center", new Vector3(0, 19, 0));
        fireTab_main_mask.GetComponent<Image>().material.SetFloat("_SliderX", 485);
        fireTab_main_mask.GetComponent<Image>().material.SetFloat("_SliderY", 544);


        // Tapping the dimmed mask leaves the exchange view through Cancel_Mask_OnExchange.
        fireTab_main_mask.GetComponent<Button>().onClick.AddListener(() => { Cancel_Mask_OnExchange(); });

        fireTab_main_mask.SetActive(false);

        fireTab_main.gameObject.SetActive(false);


        mani = this.GetComponent<Animator>();

        // Flash on the strength fill: a tween drives the local _alpha from 0 to 0.6 over 0.5 s,
        // and on completion a second tween brings it back to 0. Each update writes _alpha to the
        // flash CanvasGroup. Refresh_ShowAnim appends this tween to a sequence.
        float _alpha = 0;
        flashTween = DOTween.To(() => _alpha, x => _alpha = x, 0.6f, 0.5f).OnUpdate(() =>
         {
             zombieInfo_strengthSlider.transform.Find("Fill Area/Fill/flash").GetComponent<CanvasGroup>().alpha = _alpha;
         }).OnComplete(() =>
         {
             DOTween.To(() => _alpha, x => _alpha = x, 0f, 0.5f).OnUpdate(() =>
            {
                zombieInfo_strengthSlider.transform.Find("Fill Area/Fill/flash").GetComponent<CanvasGroup>().alpha = _alpha;
            });
         });

        // Noise is shown with one decimal from the start; RefreshNoiseTouchInfo later keeps the
        // same format.
        zombieInfo_noise.text = MapManagerProp.Inst.GetNoise().ToString("f1");

        Refresh_IconOnLoad();
    }

    private void OnClick()
    {


        DebugGame.Log("点击事件");
    }

    /// <summary>
    /// The two subscriptions made here are removed in OnHide, so refreshes arrive only while the
    /// screen is attached and not hidden.
    /// </summary>
    protected override void OnAttach(object[] paramObjects)
    {
        base.OnAttach(paramObjects);
        GlobalNotifier.Attach(EventProp.UIHourRefresh.Name, Refresh_Notify);
        GlobalNotifier.Attach(EventProp.RefreshPerHour.Name, Notify_ScheduleTab);
    }


    /// <summary>
    /// Keeps the schedule clock text current every fixed step while the schedule tab is open.
    /// </summary>
    protected override void OnFixedUpdate()
    {
        Update_ScheduleTab();
    }

    /// <summary>
    /// Switches to the employ camera, hides the blood overlay and jumps to UIEmploy with one
    /// refugee from AIManager. The employee id argument is not read.
    /// </summary>
    private void Click_HireBtn(int _employeeId)
    {
        CameraManager.Inst.Switch_CameraView(CameraView.EmployCamera);

        UIProp.Inst.TempHideBloodTran(true);
        UIManager.Jump<UIEmploy, UICamp>(false, AIManager.Inst.Get_OneAIRefugees());
    }

    /// <summary>
    /// Fires in one of three ways: the selected human, a whole shift when fireShift is nonzero, or
    /// otherwise by employee id alone. It then empties the selected slot, repaints that type's row,
    /// closes every fire panel and sends the same UIMain2 notification (20, true) as
    /// Click_CloseFireTab.
    /// </summary>
    private void Click_FireBtn()
    {
        if (CurFireAI != null)
        {
            AIManager.Inst.FireHuman(CurFireAI);
            curFireAI = null;
        }
        else if (fireShift != 0)
        {
            AIManager.Inst.FireHuman(fireEmployeeId, fireShift == 1);
            fireShift = 0;
        }
        else
        {
            AIManager.Inst.FireHuman(fireEmployeeId);
        }

        if (curSelectFO != null)
        {
            curSelectFO.Change2None();
            curSelectFO = null;
        }

        RefreshPeopleNum(fireEmployeeId, employeeInfoContent.Find(fireEmployeeId.ToString()));
        fireTab_normal.gameObject.SetActive(false);
        fireTab_Shift.gameObject.SetActive(false);
        fireTab_main.gameObject.SetActive(false);
        if (curFireBag != null)
            curFireBag.gameObject.SetActive(false);
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(20, true));
    }

    AIHuman CurFireAI { get => curFireAI; }

    /// <summary>
    /// Asks for confirmation, with text 5116 formatted with the employee type's name; Click_FireBtn
    /// runs only when the dialog confirms.
    /// </summary>
    private void ShowFireTab()
    {
        string t1 = UIMainProp.Inst.GetLanguage(5101);
        string t2 = string.Format(UIMainProp.Inst.GetLanguage(5116), UIMainProp.Inst.GetLanguage(EmployeeReader.Lookup(fireEmployeeId).Name));
        UITIPSMessage message = new UITIPSMessage(t1, t2, Click_FireBtn);
        UIManager.Show<UITIPS>(message);
    }

    /// <summary>
    /// Routes by id: 7 opens the tower list, 1 the exploration list, 5 and 6 the shift panel, and
    /// any other id goes straight to fire confirmation. Both option panels are then placed 1.5 and
    /// 1.0 world units above the given rect.
    /// </summary>
    private void OpenFireTab(RectTransform _rect, int _employeeId)
    {
        fireEmployeeId = _employeeId;
        if (_employeeId == 7)
        {
            Refresh_FireTab_Partrol();
        }
        else if (_employeeId == 1)
        {
            Refresh_FireTab_Explorer();
        }
        else if (_employeeId == 6 || _employeeId == 5)
        {
            Refresh_FireTab_Shift();
        }
        else
        {
            ShowFireTab();
        }
        fireTab_normal.Find("opptions").GetComponent<RectTransform>().position = _rect.position + new Vector3(0, 1.5f, 0);
        fireTab_Shift.Find("opptions").GetComponent<RectTransform>().position = _rect.position + new Vector3(0, 1.0f, 0);
    }

    /// <summary>
    /// Rebuilds two facility lists from the two groups returned by GetAllAITower(false), skipping
    /// turrets. Each entry's click moves CurFireAI to that tower's room on its current shift and
    /// reopens the main tab, passing the worker's NameID. CurFireAI must be set before an entry is
    /// clicked.
    /// </summary>
    private void Refresh_FireTab_Partrol()
    {
        fireTab_normal.Find("opptions/title1").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(26);
        fireTab_normal.Find("opptions/title2").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(27);
        // Old entries are destroyed before the new ones are added, so reopening the panel does not
        // duplicate them.
        Transform bagCon = fireTab_normal.Find("opptions/bag1/Scroll View/Viewport/Content");
        for (int i = 0; i < bagCon.childCount; i++)
        {
            Destroy(bagCon.GetChild(i).gameObject);
        }

        List<AITower>[] allAITower = MapManagerProp.Inst.GetAllAITower(false);
        for (int i = 0; i < allAITower[0].Count; i++)
        {
            if (allAITower[0][i] is AITurret)
            {
                continue;
            }
            Transform tran = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_employ, "tower").transform;
            tran.SetParent(bagCon, false);
            tran.Find("on").gameObject.SetActive(false);
            AITower _tower = allAITower[0][i];
            int facId = _tower.ID;
            tran.name = facId.ToString();
            TRoomcontent t_facItem = TRoomcontentReader.Lookup(facId);
            tran.Find("icon").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.ContentIcon_unlock, int.Parse(t_facItem.Resources2));
            // The index label is the number that GetNumInStr pulls out of the unit's localized
            // name.
            tran.Find("index").GetComponent<MultiText>().text = PublicFunction.GetNumInStr(UIMainProp.Inst.GetLanguage(t_facItem.UnitnameId)).ToString();

            tran.GetComponent<Button>().onClick.AddListener(() =>
            {
                DebugGame.LogError("Continue...");

                EmployeeType employeeType = (EmployeeType)CurFireAI.ID;
                long nameId = CurFireAI.NameID;
                AIManager.Inst.EmployeeExchange(CurFireAI, CurFireAI.IsNight, _tower.RoomId, _tower.Roomenuid);
                Refresh_FireTab_main(employeeType, nameId);
            });

        }


        bagCon = fireTab_normal.Find("opptions/bag2/Scroll View/Viewport/Content");
        for (int i = 0; i < bagCon.childCount; i++)
        {
            Destroy(bagCon.GetChild(i).gameObject);
        }

        for (int i = 0; i < allAITower[1].Count; i++)
        {
            if (allAITower[1][i] is AITurret)
            {
                continue;
            }

            Transform tran = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_employ, "tower").transform;

            tran.SetParent(bagCon, false);
            tran.Find("on").gameObject.SetActive(false);
            AITower _tower = allAITower[1][i];
            int facId = _tower.ID;
            tran.name = facId.ToString();
            TRoomcontent t_facItem = TRoomcontentReader.Lookup(facId);
            tran.Find("icon").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.ContentIcon_unlock, int.Parse(t_facItem.Resources2));
            tran.Find("index").GetComponent<MultiText>().text = PublicFunction.GetNumInStr(UIMainProp.Inst.GetLanguage(t_facItem.UnitnameId)).ToString();
            tran.GetComponent<Button>().onClick.AddListener(() =>
            {
                DebugGame.LogError("Continue...");

                EmployeeType employeeType = (EmployeeType)CurFireAI.ID;
                long nameId = CurFireAI.NameID;
                AIManager.Inst.EmployeeExchange(CurFireAI, CurFireAI.IsNight, _tower.RoomId, _tower.Roomenuid);
                Refresh_FireTab_main(employeeType, nameId);
            });
        }

        fireTab_normal.gameObject.SetActive(true);
    }

    /// <summary>
    /// Same structure as the tower lists, built from the two groups of exploration equipment; the
    /// second group may be null and is then left empty. Entry labels are the facility id minus a
    /// fixed offset per group.
    /// </summary>
    private void Refresh_FireTab_Explorer()
    {
        fireTab_normal.Find("opptions/title1").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(12);
        fireTab_normal.Find("opptions/title2").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(12);

        Transform bagCon = fireTab_normal.Find("opptions/bag1/Scroll View/Viewport/Content");
        List<AIExplorationEquipment>[] explorationEquipments = MapManagerProp.Inst.GetAllAIExplorationEquipment();
        for (int i = 0; i < bagCon.childCount; i++)
        {
            Destroy(bagCon.GetChild(i).gameObject);
        }
        for (int i = 0; i < explorationEquipments[0].Count; i++)
        {
            Transform tran = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_employ, "tower").transform;
            tran.SetParent(bagCon, false);
            tran.Find("on").gameObject.SetActive(false);
            AIExplorationEquipment _exploration = explorationEquipments[0][i];
            int facId = _exploration.ID;
            tran.name = facId.ToString();
            TRoomcontent t_facItem = TRoomcontentReader.Lookup(facId);
            tran.Find("icon").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.ContentIcon_unlock, int.Parse(t_facItem.Resources2));
            tran.Find("index").GetComponent<MultiText>().text = (t_facItem.Facid - 32).ToString();
            tran.GetComponent<Button>().onClick.AddListener(() =>
            {
                // In the first group, a worker in the Work state cannot be moved. The click shows
                // hint 10022, leaves exchange mode, clears the highlight and selection, and
                // returns before any exchange.
                if (CurFireAI.State == EmployeeActivityEnum.Work)
                {
                    GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new HintMessageEvent((int)HintMessageType.RedBeep, UIMainProp.Inst.GetLanguage(10022)));
                    IsExchange = false; Switch_Mask_OnExchange(true); if (curSelectFO != null) curSelectFO.t.Find("selected").gameObject.SetActive(false); if (CurFireAI != null) { curFireAI = null; }
                    return;
                }
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                DebugGame.LogError("Continue...");

                EmployeeType employeeType = (EmployeeType)CurFireAI.ID;
                long nameId = CurFireAI.NameID;
                AIManager.Inst.EmployeeExchange(CurFireAI, CurFireAI.IsNight, _exploration.RoomId, _exploration.Roomenuid); Refresh_FireTab_main(employeeType);
            });
        }


        bagCon = fireTab_normal.Find("opptions/bag2/Scroll View/Viewport/Content");
        for (int i = 0; i < bagCon.childCount; i++)
        {
            Destroy(bagCon.GetChild(i).gameObject);
        }
        if (explorationEquipments[1] != null)
            for (int i = 0; i < explorationEquipments[1].Count; i++)
            {
                Transform tran = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_employ, "tower").transform;

                tran.SetParent(bagCon, false);
                tran.Find("on").gameObject.SetActive(false);
                AIExplorationEquipment _exploration = explorationEquipments[1][i];
                int facId = _exploration.ID;
                tran.name = facId.ToString();
                TRoomcontent t_facItem = TRoomcontentReader.Lookup(facId);
                tran.Find("icon").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.ContentIcon_unlock, int.Parse(t_facItem.Resources2));
                tran.Find("index").GetComponent<MultiText>().text = (t_facItem.Facid - 43).ToString();
                tran.GetComponent<Button>().onClick.AddListener(() =>
                {
                    SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                    DebugGame.LogError("Continue...");

                    EmployeeType employeeType = (EmployeeType)CurFireAI.ID;
                    long nameId = CurFireAI.NameID;
                    AIManager.Inst.EmployeeExchange(CurFireAI, CurFireAI.IsNight, _exploration.RoomId, _exploration.Roomenuid);
                    Refresh_FireTab_main(employeeType);
                });
            }

        fireTab_normal.gameObject.SetActive(true);
    }

    /// <summary>
    /// Gray covers the first shift button when the day position is unavailable or the worker is
    /// already on days. Gray2 covers the second when the night position is unavailable or the
    /// worker is already on nights. For example, a night worker with maximumPos[0] true sees only
    /// the first button enabled.
    /// </summary>
    private void Refresh_FireTab_Shift()
    {
        bool[] maximumPos = AIManager.Inst.GetHumanMaximumPos((EmployeeType)CurFireAI.ID);
        fireTab_Shift.Find("opptions/bag1/Scroll View/Viewport/Content/gray").gameObject.SetActive(!maximumPos[0] || !CurFireAI.IsNight);
        fireTab_Shift.Find("opptions/bag1/Scroll View/Viewport/Content/gray2").gameObject.SetActive(!maximumPos[1] || CurFireAI.IsNight);
        DebugGame.Log("交换__显示换班" + CurFireAI.IsNight);
        fireTab_Shift.gameObject.SetActive(true);
    }

    /// <summary>
    /// Calls EmployeeExchange on the selected worker's own work room with the flag false, then
    /// rebuilds the main tab and repaints the counts through ShowRefresh.
    /// </summary>
    private void SwitchingShift()
    {
        SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
        EmployeeType employeeType = (EmployeeType)CurFireAI.ID;
        long nameId = CurFireAI.NameID;
        AIManager.Inst.EmployeeExchange(CurFireAI, CurFireAI.WorkRoom, 0, false);
        Refresh_FireTab_main(employeeType);

        DebugGame.Log("交换__调用刷新" + CurFireAI.IsNight);

        ShowRefresh();
    }

    /// <summary>
    /// Swaps shifts between two workers of one type. It returns early when both are on the same
    /// shift. Otherwise each is exchanged on its own work room with the flag true, and then the tab
    /// and counts are redrawn. The log lines dereference both arguments, and Click_FirePeople calls
    /// this only with a non-null ai.
    /// </summary>
    private void SwitchingShift(AIHuman ai)
    {
        if (CurFireAI != null && ai != null && CurFireAI.IsNight == ai.IsNight)
            return;
        DebugGame.Log("check uicamp SwitchingShift " + CurFireAI.DorRoom + " : " + ai.DorRoom);

        AIManager.Inst.EmployeeExchange(CurFireAI, CurFireAI.WorkRoom, 0, true);
        AIManager.Inst.EmployeeExchange(ai, ai.WorkRoom, 0, true);

        EmployeeType employeeType = (EmployeeType)CurFireAI.ID;
        Refresh_FireTab_main(employeeType);


        ShowRefresh();


        DebugGame.Log("check uicamp SwitchingShift 2 " + CurFireAI.DorRoom + " : " + ai.DorRoom);
    }

    /// <summary>
    /// Lets AIManager swap the selected worker with another worker, then redraws the fire tab and
    /// the counts.
    /// </summary>
    private void EmployeeExchange(AIHuman ai)
    {
        EmployeeType employeeType = (EmployeeType)CurFireAI.ID;
        AIManager.Inst.EmployeeExchange(CurFireAI, ai);
        Refresh_FireTab_main(employeeType);
        ShowRefresh();
    }
    /// <summary>
    /// Moves the selected worker into the facility of an empty slot, using that slot's RoomId and
    /// FacId and keeping the worker's shift.
    /// </summary>
    private void EmployeeExchange(UICamp_FireObject _fo)
    {
        SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
        int _employeeType = CurFireAI.ID;

        AIManager.Inst.EmployeeExchange(CurFireAI, CurFireAI.IsNight, _fo.RoomId, _fo.FacId);
        Refresh_FireTab_main((EmployeeType)CurFireAI.ID);
        ShowRefresh();
    }

    /// <summary>
    /// Opens the fire tab for one type. The first time a type is shown, it clones the template bag
    /// named "1", renames the clone after the type and builds that type's slots unless they are
    /// already cached. It then places the current workers, updates the empty, closed and unlock
    /// slots, resets both action buttons to disabled and notifies UIMain2 with (20, false). The
    /// close, fire and hide paths send (20, true).
    /// </summary>
    private void Refresh_FireTab_main(EmployeeType _type, long _nameId = -1)
    {
        fireEmployeeId = (int)_type;
        curFireBag = fireTab_main_content.Find(_type.ToString());
        if (curFireBag == null)
        {
            curFireBag = Instantiate(fireTab_main_content.Find("1"));
            curFireBag.SetParent(fireTab_main_content, false);
            curFireBag.name = _type.ToString();
            if (!uICamp_FireObjects.ContainsKey(_type))
            {
                int len = EmployeeReader.Lookup((int)_type).Max;
                // Partrol slot count is forced to 16, matching its 16 facility ids; other types
                // size the array with the table's Max.
                if (_type == EmployeeType.Partrol)
                    len = 16;
                UICamp_FireObject[] army = new UICamp_FireObject[len];
                List<int> bagList;
                switch (_type)
                {
                    case EmployeeType.Explorer:
                        bagList = new List<int>() { 1366, 1391, 1416, 1441, 1588, 1613, 1638, 1663 };
                        for (int i = 0; i < bagList.Count; i++)
                        {
                            TRoomcontent t_facItem = TRoomcontentReader.Lookup(bagList[i]);
                            Transform fireObjT = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_camp, "firepeople").transform;
                            fireObjT.name = t_facItem.Facid.ToString();
                            fireObjT.SetParent(curFireBag, false);
                            // The first half of the explorer slots map to room 4 and the rest to
                            // room 5; the partrol slots use rooms 2 and 3. These are the same
                            // rooms whose instruments are read below. With len 8, slot 5 gets room
                            // 5 and label text 31 plus "2" (i - 3).
                            UICamp_FireObject _tempfo = army[i] = new UICamp_FireObject(i, fireObjT, true, i < (len / 2) ? 4 : 5, t_facItem.Facid);

                            fireObjT.Find("people/placeBtn/tower/icon").GetComponent<Image>().sprite = fireObjT.Find("none/placeBtn/tower/icon").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.ContentIcon_unlock, int.Parse(t_facItem.Resources2));
                            fireObjT.Find("people/placeBtn/tower/pos").GetComponent<MultiText>().text = fireObjT.Find("none/placeBtn/tower/pos").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(i < (len / 2) ? 30 : 31) + ((i < 4 ? i + 1 : i - 3));

                            fireObjT.Find("none/placeBtn/tower/lv").gameObject.SetActive(true);
                            fireObjT.Find("none/placeBtn/tower/pos").gameObject.SetActive(true);

                            fireObjT.Find("none/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(466);
                            // An empty slot's view button goes home and opens UIEmploy with a
                            // refugee.
                            fireObjT.Find("none/viewBtn").GetComponent<Button>().onClick.AddListener(() => { UIManager.Home(); UIManager.Show<UIEmploy>(AIManager.Inst.Get_OneAIRefugees()); });
                            // Existing listeners are removed first so the empty slot keeps a
                            // single handler. The null AI tells Click_FirePeople that an empty
                            // slot was clicked.
                            fireObjT.Find("none").GetComponent<Button>().onClick.RemoveAllListeners();
                            fireObjT.Find("none").GetComponent<Button>().onClick.AddListener(() => { Click_FirePeople(_tempfo, null); });


                            fireObjT.Find("unlock/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3112);
                            fireObjT.Find("selected").gameObject.SetActive(false);
                        }
                        break;
                    case EmployeeType.Partrol:
                        bagList = new List<int>() { 426, 486, 546, 606, 666, 706, 746, 771, 896, 956, 1016, 1076, 1136, 1176, 1216, 1241 };
                        for (int i = 0; i < bagList.Count; i++)
                        {
                            TRoomcontent t_facItem = TRoomcontentReader.Lookup(bagList[i]);
                            Transform fireObjT = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_camp, "firepeople").transform;
                            fireObjT.SetParent(curFireBag, false);
                            UICamp_FireObject _tempfo = army[i] = new UICamp_FireObject(i, fireObjT, false, i < (len / 2) ? 2 : 3, t_facItem.Facid);
                            fireObjT.name = t_facItem.Facid.ToString();
                            fireObjT.Find("people/placeBtn/tower/icon").GetComponent<Image>().sprite = fireObjT.Find("none/placeBtn/tower/icon").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.ContentIcon_unlock, int.Parse(t_facItem.Resources2));

                            // Partrol labels: slots 0-3 and 7-10 count 1-4 through (i % 4) + 1, so
                            // 7 gives 4 and 8 gives 1. Every other slot alternates 1 and 2 by
                            // parity, so 4 gives 1, 5 gives 2 and 15 gives 2.
                            int num = 0;
                            if (i <= 3 || (i >= 7 && i <= 10))
                            {
                                num = (i % 4) + 1;
                            }
                            else
                            {
                                num = i % 2 == 0 ? 1 : 2;
                            }
                            fireObjT.Find("people/placeBtn/tower/pos").GetComponent<MultiText>().text = fireObjT.Find("none/placeBtn/tower/pos").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(i < (len / 2) ? 30 : 31) + num;
                            fireObjT.Find("none/placeBtn/tower/lv").gameObject.SetActive(true);
                            fireObjT.Find("none/placeBtn/tower/pos").gameObject.SetActive(true);

                            fireObjT.Find("none/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(466);
                            fireObjT.Find("none/viewBtn").GetComponent<Button>().onClick.AddListener(() => { UIManager.Home(); UIManager.Show<UIEmploy>(AIManager.Inst.Get_OneAIRefugees()); });
                            fireObjT.Find("none").GetComponent<Button>().onClick.RemoveAllListeners();
                            fireObjT.Find("none").GetComponent<Button>().onClick.AddListener(() => { Click_FirePeople(_tempfo, null); });

                            fireObjT.Find("unlock/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3112);
                            fireObjT.Find("selected").gameObject.SetActive(false);
                        }
                        break;
                    case EmployeeType.Repairman:
                    case EmployeeType.Cleaner:
                    case EmployeeType.Cook:
                    case EmployeeType.Warehouse:
                    case EmployeeType.Doctor:
                    case EmployeeType.Guard:
                        for (int i = 0; i < len; i++)
                        {
                            Transform fireObjT = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_camp, "firepeople").transform;
                            fireObjT.SetParent(curFireBag, false);
                            fireObjT.name = i.ToString();
                            // Repairman, Cleaner and Cook slots are all day slots and Guard slots
                            // are all night slots. None of them show a facility icon, board or
                            // shift portrait.
                            if (_type == EmployeeType.Repairman || _type == EmployeeType.Cleaner || _type == EmployeeType.Cook || _type == EmployeeType.Guard)
                            {
                                UICamp_FireObject _tempfo = army[i] = new UICamp_FireObject(i, fireObjT, _type == EmployeeType.Guard ? false : true);

                                fireObjT.Find("people/placeBtn/tower/icon").gameObject.SetActive(false);
                                fireObjT.Find("none/placeBtn/tower/icon").gameObject.SetActive(false);
                                fireObjT.Find("people/placeBtn/tower/board").gameObject.SetActive(false);
                                fireObjT.Find("none/placeBtn/tower/board").gameObject.SetActive(false);

                                fireObjT.Find("people/portrait/day").gameObject.SetActive(false);
                                fireObjT.Find("none/portrait/day").gameObject.SetActive(false);

                                fireObjT.Find("none").GetComponent<Button>().onClick.RemoveAllListeners();
                                fireObjT.Find("none").GetComponent<Button>().onClick.AddListener(() => { Click_FirePeople(_tempfo, null); });

                            }
                            else
                            {
                                // Warehouse and Doctor: the first half are day slots with sprite
                                // "28" and the rest are night slots with "29". This matches
                                // Refresh_SingleFireGuy, which picks "29" for night workers.
                                UICamp_FireObject _tempfo = army[i] = new UICamp_FireObject(i, fireObjT, i < (len / 2) ? true : false);
                                Image peoImg = fireObjT.Find("people/placeBtn/tower/icon").GetComponent<Image>();
                                Image noneImg = fireObjT.Find("none/placeBtn/tower/icon").GetComponent<Image>();
                                Image dayImg = fireObjT.Find("people/portrait/day/Image").GetComponent<Image>();
                                Image nightImg = fireObjT.Find("none/portrait/day/Image").GetComponent<Image>();
                                dayImg.sprite = nightImg.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, i < (len / 2) ? "28" : "29");
                                peoImg.sprite = noneImg.sprite = nightImg.sprite;
                                noneImg.GetComponent<Image>().SetNativeSize();
                                peoImg.GetComponent<Image>().SetNativeSize();

                                fireObjT.Find("none").GetComponent<Button>().onClick.RemoveAllListeners();
                                fireObjT.Find("none").GetComponent<Button>().onClick.AddListener(() => { Click_FirePeople(_tempfo, null); });
                            }
                            fireObjT.Find("none/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(466);
                            fireObjT.Find("none/viewBtn").GetComponent<Button>().onClick.AddListener(() => { UIManager.Home(); UIManager.Show<UIEmploy>(AIManager.Inst.Get_OneAIRefugees()); });


                            // Level and position labels are hidden for these types; only Explorer
                            // and Partrol slots show facility data.
                            fireObjT.Find("people/placeBtn/tower/lv").gameObject.SetActive(false);
                            fireObjT.Find("none/placeBtn/tower/lv").gameObject.SetActive(false);
                            fireObjT.Find("people/placeBtn/tower/pos").gameObject.SetActive(false);
                            fireObjT.Find("none/placeBtn/tower/pos").gameObject.SetActive(false);

                            fireObjT.Find("selected").gameObject.SetActive(false);


                        }
                        break;
                    default:
                        break;
                }
                // Caching here means later calls skip the whole build, so slot layout changes only
                // take effect for types not yet opened.
                uICamp_FireObjects.Add(_type, army);
            }
        }

        // Places the current workers into slots and returns the indices of the slots filled on
        // this pass.
        List<int> indexList = RefreshListInfo(_type);


        switch (_type)
        {
            case EmployeeType.Explorer:
            case EmployeeType.Partrol:
                // Collects the Roomenuid of every instrument in the two rooms, the first room's
                // list followed by the second's. A missing second room counts as an empty list.
                List<AIInstrument> instrumentsBag1 = MapManagerProp.Inst.GetRoom(_type == EmployeeType.Explorer ? 4 : 2).InstrumentList;
                BaseRoom exploreRoomBase = MapManagerProp.Inst.GetRoom(_type == EmployeeType.Explorer ? 5 : 3);
                List<AIInstrument> instrumentsBag2 = exploreRoomBase == null ? new List<AIInstrument>() : exploreRoomBase.InstrumentList;
                List<int> instrumentIdList = instrumentsBag1.Concat(instrumentsBag2).ToList().Select(x => x.Roomenuid).ToList();

                UICamp_FireObject _fo = null;
                for (int i = 0; i < uICamp_FireObjects[_type].Length; i++)
                {
                    UICamp_FireObject fo = uICamp_FireObjects[_type][i];
                    int curId = fo.FacId;
                    // Slots filled on this pass are skipped, so their people state survives this
                    // loop.
                    if (fo.state == FireObjState.people && indexList.Contains(fo.index))
                        continue;

                    // A slot whose facility is built shows as empty with its level, and every
                    // other slot is closed.
                    if (instrumentIdList.Contains(curId))
                    {
                        fo.Change2None();
                        int index = instrumentIdList.IndexOf(curId);
                        // A position in the combined list below the first room's count maps into
                        // the first list, and the rest map into the second with an offset. For
                        // example, with 3 instruments in the first room, position 4 reads the
                        // second room's entry 1.
                        int _levelId = index < instrumentsBag1.Count ? instrumentsBag1[index].Menulevel : instrumentsBag2[index - instrumentsBag1.Count].Menulevel;
                        fo.t_none.transform.Find("placeBtn/tower/lv").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(QuickLanguage.lv) + _levelId;
                    }
                    else
                    {
                        fo.ChangeState(FireObjState.close);
                    }
                    _fo = fo;
                }
                // When fewer instruments exist than slots, the last slot processed by the loop
                // becomes the unlock slot. For example, 10 built towers out of 16 slots leaves
                // slot 15 as unlock and the other unbuilt ones closed, provided slot 15 was not
                // just filled.
                if (instrumentIdList.Count < uICamp_FireObjects[_type].Length && _fo != null)
                {
                    _fo.ChangeState(FireObjState.unlock);
                }
                break;
            case EmployeeType.Repairman:
            case EmployeeType.Cleaner:
            case EmployeeType.Cook:
            case EmployeeType.Warehouse:
            case EmployeeType.Doctor:
            case EmployeeType.Guard:
                Refresh_RestFireObj(_type);
                break;
            default:
                break;
        }

        curFireBag.gameObject.SetActive(true);
        // The exchange button appears only for Partrol, Explorer, Doctor and Warehouse. Both
        // buttons stay disabled until Click_FirePeople selects a slot.
        fireTab_main.Find("main/btns/exchangeBtn").gameObject.SetActive(IsShowExchange());
        fireTab_main.Find("main/btns/exchangeBtn").GetComponent<Button>().interactable = false;
        fireTab_main.Find("main/btns/firebtn").GetComponent<Button>().interactable = false;
        fireTab_main.Find("main/icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_occupationicon, EmployeeReader.Lookup((int)_type).Icon);
        fireTab_main.Find("main/title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(GetLanguageIdWithType(_type));
        fireTab_main.gameObject.SetActive(true);
        fireTab_normal.gameObject.SetActive(false);
        fireTab_Shift.gameObject.SetActive(false);

        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(20, false));
    }

    /// <summary>
    /// For each worker of the type, it finds a slot with GetTran_withName, marks it occupied and
    /// fills its details. A worker with no slot is logged and skipped. Occupied slots are then
    /// moved to the top in array order, and every slot left unmatched, closed ones included, is
    /// reset to none. That last step also moves them below the occupied ones because ChangeState
    /// sends each to the last sibling.
    /// </summary>
    private List<int> RefreshListInfo(EmployeeType _type)
    {
        List<AIHuman> aIHumans = AIManager.Inst.GetAIHumans(_type);
        DebugGame.Log("交换__获得新的职业列表" + aIHumans.Count);
        List<int> _indexList = new List<int>();
        List<UICamp_FireObject> _fofoList = new List<UICamp_FireObject>(uICamp_FireObjects[_type]);
        int len = EmployeeReader.Lookup((int)_type).Max;

        for (int i = 0; i < aIHumans.Count; i++)
        {
            AIHuman _ai = aIHumans[i];
            UICamp_FireObject _fo = GetTran_withName(_type, _ai);
            if (_fo == null)
            {
                DebugGame.LogError("Error:出现超出范围的人员！！！！" + (EmployeeType)_ai.ID);
                continue;
            }
            _fo.Change2People(_ai.NameID);
            _indexList.Add(_fo.index);
            Transform civilianTrans = Refresh_SingleFireGuy(_fo, _ai);
            _fofoList.Remove(_fo);
        }

        int _i = 0;
        for (int i = 0; i < uICamp_FireObjects[_type].Length; i++)
        {
            UICamp_FireObject _fo = uICamp_FireObjects[_type][i];
            if (_fo.state == FireObjState.people)
            {
                _fo.AdjustPos(_i);
                _i++;
            }
        }

        for (int i = 0; i < _fofoList.Count; i++)
        {
            _fofoList[i].ChangeState(FireObjState.none);
        }

        return _indexList;
    }


    /// <summary>
    /// Fills an occupied slot from the worker and rebinds its click and view handlers so they refer
    /// to this worker. The facility level comes from the patrol tower or explorer instrument and is
    /// 0 for other types. The attribute bars scale by 0.001, so a value of 500 fills half a bar.
    /// </summary>
    private Transform Refresh_SingleFireGuy(UICamp_FireObject _fo, AIHuman _ai)
    {
        Transform _fireGuy = _fo.t.Find("people");
        _fireGuy.Find("name").GetComponent<MultiText>().text = _ai.Name;
        _fireGuy.Find("portrait/icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_human, _ai.ID.ToString());
        _fireGuy.Find("portrait/day/Image").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, _ai.IsNight ? "29" : "28");

        _fireGuy.GetComponent<Button>().onClick.RemoveAllListeners();
        _fireGuy.GetComponent<Button>().onClick.AddListener(() => { Click_FirePeople(_fo, _ai); });

        _fireGuy.Find("viewBtn").GetComponent<Button>().onClick.RemoveAllListeners();
        _fireGuy.Find("viewBtn").GetComponent<Button>().onClick.AddListener(() => { Click_ViewPeople(_ai); });
        _fireGuy.Find("viewBtn").GetChild(0).gameObject.SetActive(false);
        int facLv = 0;
        if (_ai is AIPatrol)
            facLv = (_ai as AIPatrol).M_Tower.Menulevel;
        else if (_ai is AIExplore)
            facLv = (_ai as AIExplore).M_Instrument.Menulevel;
        _fireGuy.Find("placeBtn/tower/lv").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(QuickLanguage.lv) + facLv;

        _fireGuy.Find("attr/happiness/back/fill").GetComponent<Image>().fillAmount = _ai.Mood * 0.001f;
        _fireGuy.Find("attr/cleanliness/back/fill").GetComponent<Image>().fillAmount = _ai.Health * 0.001f;
        _fireGuy.Find("attr/health/back/fill").GetComponent<Image>().fillAmount = _ai.Fitness * 0.001f;
        _fireGuy.Find("attr/foodness/back/fill").GetComponent<Image>().fillAmount = _ai.FeedDegree * 0.001f;

        return _fireGuy;
    }

    /// <summary>
    /// Leaves the camp screen for the main view and hands the worker to AIManager.SetTargetAI.
    /// </summary>
    private void Click_ViewPeople(AIHuman _ai)
    {
        UIManager.Hide<UICamp>();
        UIManager.Show<UIMain>();
        AIManager.Inst.SetTargetAI(_ai);
        DebugGame.LogError("移动镜头" + _ai.Tran.name + "____" + _ai.Tran.position);
    }

    /// <summary>
    /// Clears the highlight and, when a worker was selected, restores the slot masks before setting
    /// curFireAI to null. Switch_Mask_OnExchange reads CurFireAI, so this order matters. It then
    /// hides every fire panel, scrolls the list back to the top and notifies UIMain2 with (20,
    /// true).
    /// </summary>
    private void Click_CloseFireTab()
    {

        DebugGame.Log("check uicamp curfirebag " + curFireBag);
        if (curFireBag != null)
            curFireBag.gameObject.SetActive(false);
        if (curSelectFO != null)
        {
            curSelectFO.t.Find("selected").gameObject.SetActive(false);
            curSelectFO = null;
        }

        if (CurFireAI != null)
        {
            Switch_Mask_OnExchange(true);
            curFireAI = null;
        }
        fireTab_main.gameObject.SetActive(false);
        fireTab_normal.gameObject.SetActive(false);
        fireTab_Shift.gameObject.SetActive(false);
        fireTab_main_content.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(20, true));
    }

    /// <summary>
    /// Runs in two modes. If exchange mode is on and a worker other than the clicked one is
    /// selected, the click performs the move and exchange mode ends. Otherwise the click selects
    /// the slot and enables the fire and exchange buttons.
    /// </summary>
    private void Click_FirePeople(UICamp_FireObject _nextfo, AIHuman _ai)
    {
        DebugGame.Log("check uicamp Click_FirePeople " + IsExchange + " : " + (CurFireAI != null) + " : " + (!(CurFireAI == _ai)));

        if (IsExchange && CurFireAI != null && CurFireAI != _ai)
        {
            DebugGame.Log("check uicamp Click_FirePeople " + (EmployeeType)CurFireAI.ID + " : " + _ai);
            // For types other than 1 and 7, the move is a shift change: clicking another worker
            // swaps both shifts, and clicking an empty slot moves the selected worker to the other
            // shift.
            if (CurFireAI.ID != 1 && CurFireAI.ID != 7)
            {
                if (_ai != null)
                {
                    // Slot occupant ids are updated before the exchange call. The exchange then
                    // rebuilds the tab from AIManager's lists.
                    curSelectFO.Change2People(_ai.NameID);
                    _nextfo.Change2People(CurFireAI.NameID);
                    SwitchingShift(_ai);
                }
                else
                {
                    curSelectFO.Change2None();
                    _nextfo.Change2People(CurFireAI.NameID);
                    SwitchingShift();
                }
            }
            else
            {
                if (_ai != null)
                {
                    // A selected explorer in the Work state cannot be swapped. The click cancels
                    // exchange mode with hint 10022 and changes nothing.
                    if (CurFireAI.ID == 1 && CurFireAI.State == EmployeeActivityEnum.Work)
                    {
                        IsExchange = false; Switch_Mask_OnExchange(true); if (curSelectFO != null) curSelectFO.t.Find("selected").gameObject.SetActive(false); if (CurFireAI != null) { curFireAI = null; }
                        GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new HintMessageEvent((int)HintMessageType.RedBeep, UIMainProp.Inst.GetLanguage(10022)));
                        return;
                    }
                    curSelectFO.Change2People(_ai.NameID);
                    _nextfo.Change2People(CurFireAI.NameID);
                    EmployeeExchange(_ai);
                }
                else
                {
                    curSelectFO.Change2None();
                    _nextfo.Change2People(CurFireAI.NameID);
                    // For Explorer and Partrol, an empty target moves the selected worker into
                    // that slot's facility.
                    EmployeeExchange(_nextfo);
                }
            }
            IsExchange = false;
            Switch_Mask_OnExchange(true);

            if (curSelectFO != null)
                curSelectFO.t.Find("selected").gameObject.SetActive(false);
            return;
        }


        // Outside exchange mode, clicking an empty slot does nothing. Inside it, when no worker or
        // the same worker is selected, the empty slot becomes the selection and curFireAI becomes
        // null.
        if (_ai == null && !IsExchange)
            return;
        if (curSelectFO != null)
            curSelectFO.t.Find("selected").gameObject.SetActive(false);

        curSelectFO = _nextfo;
        curFireAI = _ai;
        _nextfo.t.Find("selected").gameObject.SetActive(true);
        fireTab_main.Find("main/btns/exchangeBtn").GetComponent<Button>().interactable = true;
        fireTab_main.Find("main/btns/firebtn").GetComponent<Button>().interactable = true;
    }


    #region 换人系列方法
    /// <summary>
    /// Turns exchange mode on. The mask is applied only when a worker is selected, and passing
    /// !IsNight leaves the opposite shift's empty slots as the valid targets.
    /// </summary>
    private void Click_PreExchange()
    {
        IsExchange = true;
        if (CurFireAI != null)
            Switch_Mask_OnExchange(false, !CurFireAI.IsNight);
    }

    /// <summary>
    /// Shows the dimming mask when _ison is false, disables each slot's view button and shows its
    /// indicator child. For types other than 1 and 7 it also applies shift masking per slot. It
    /// needs CurFireAI set and that type's slots already built.
    /// </summary>
    private void Switch_Mask_OnExchange(bool _ison, bool _isdayshift = true)
    {
        fireTab_main_mask.SetActive(!_ison);
        foreach (UICamp_FireObject item in uICamp_FireObjects[(EmployeeType)CurFireAI.ID])
        {
            DebugGame.Log("check uicamp Switch_Mask_OnExchange " + item.t.name + " : " + _ison);
            item.t_people.transform.Find("viewBtn").GetComponent<Button>().interactable = _ison;
            item.t_people.transform.Find("viewBtn").GetChild(0).gameObject.SetActive(_ison ? false : true);
            if (CurFireAI.ID != 1 && CurFireAI.ID != 7)
                item.Switch_mask((EmployeeType)CurFireAI.ID, _ison, _isdayshift);
        }
    }

    /// <summary>
    /// Hides the mask and re-enables each slot's view button. For types other than 1 and 7 it
    /// re-enables people buttons and disables empty-slot buttons. IsExchange is not changed here.
    /// </summary>
    private void Cancel_Mask_OnExchange()
    {
        fireTab_main_mask.SetActive(false);
        foreach (UICamp_FireObject item in uICamp_FireObjects[(EmployeeType)CurFireAI.ID])
        {
            item.t_people.transform.Find("viewBtn").GetComponent<Button>().interactable = true;
            item.t_people.transform.Find("viewBtn").GetChild(0).gameObject.SetActive(false);
            if (CurFireAI.ID != 1 && CurFireAI.ID != 7)
            {
                item.t.Find("people").GetComponent<Button>().interactable = true;
                item.t.Find("mask").gameObject.SetActive(false);
                item.t.Find("none").GetComponent<Button>().interactable = false;
            }
        }
    }

    /// <summary>
    /// ShowRefresh calls this with true when a worker is selected, so each slot's button and mask
    /// state is reapplied.
    /// </summary>
    private void RefreshMask(bool _ison)
    {
        foreach (UICamp_FireObject item in uICamp_FireObjects[(EmployeeType)CurFireAI.ID])
        {
            item.RefreshMask(_ison, (EmployeeType)CurFireAI.ID);
        }
    }

    private bool IsShowExchange()
    {
        EmployeeType _type = (EmployeeType)fireEmployeeId;
        return _type == EmployeeType.Partrol || _type == EmployeeType.Explorer || _type == EmployeeType.Doctor || _type == EmployeeType.Warehouse;
    }
    #endregion

    private void BroadcastBtn()
    {
        DebugGame.Log("广告时间");
        OnBroadcast();
    }

    /// <summary>
    /// Asks for five random positions and spawns a refugee at each, so the list must hold at least
    /// five entries. It notifies a refugee refresh only when refugees exist and the population is
    /// below total dormitory capacity, then saves refugee data and hides the no-people tab.
    /// </summary>
    private void OnBroadcast()
    {
        List<Vector3> ReufussPosList = AIManager.Inst.GetRandomRefugessPos(5);
        for (int i = 0; i < 5; i++)
        {
            AIManager.Inst.CreatAIRefugees(ReufussPosList[i]);
        }
        if (AIManager.Inst.RefugeesCount > 0 && AIManager.Inst.HumanNum < AIManager.Inst.Get_AllDormitory())
            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new RefreshResEvent((int)AIUpdateType.Refugees));
        AIManager.Inst.SetAIRefugessJson(true);
        noPeopleT.gameObject.SetActive(false);
    }

    private void OnBroadcastFail()
    {
        noPeopleT.gameObject.SetActive(false);
    }

    protected override void OnShow(params object[] paramObjects)
    {
        UIMainProp.Inst.OnClickButton(true);
        if (paramObjects.Length != 0)
        {
            // The first parameter is cast to int, and a value of 1 plays the show animation before
            // the refresh.
            if ((int)paramObjects[0] == 1)
                Refresh_ShowAnim();
        }

        ShowRefresh();
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(3, true));
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(4, 3));
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(9));

        Refresh_Helpred();
    }

    protected override void OnHide()
    {
        RectTransform rect = transform.Find("MainTab/Main/Viewport/Content").GetComponent<RectTransform>();
        // Subtracting the current y offset returns the list to the top and keeps x unchanged.
        rect.anchoredPosition -= new Vector2(0, rect.anchoredPosition.y);
        strengthSlider?.Exit();

        // Storing the latest targets makes the next RefreshNoiseTouchInfo and strength update
        // compare against what was last shown.
        startingNoise = targetNoise;
        startingContact = targetContact;
        startingSchedule = targetSchedule;
        startingLv = targetLv;

        UIMainProp.Inst.OnClickButton(false);
        if (curFireBag != null)
            curFireBag.gameObject.SetActive(false);
        scheduleTab.gameObject.SetActive(false);
        noPeopleT.gameObject.SetActive(false);
        fireTab_main.gameObject.SetActive(false);
        fireTab_normal.gameObject.SetActive(false);
        fireTab_Shift.gameObject.SetActive(false);
        GlobalNotifier.Detach(EventProp.UIHourRefresh.Name, Refresh_Notify);
        GlobalNotifier.Detach(EventProp.RefreshPerHour.Name, Notify_ScheduleTab);
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(20, true));
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(13));

        CameraManager.Inst.ControlGameCamera2(false);
    }

    /// <summary>
    /// Repaints every number on the main tab. AIManager's human dictionary is refreshed first so
    /// the row counts read current data.
    /// </summary>
    private void ShowRefresh()
    {
        AIManager.Inst.Refresh_HumanDict();
        for (int i = 0; i < employeeInfoContent.childCount; i++)
        {
            Transform t = employeeInfoContent.GetChild(i).transform;
            // Child i is matched to employeeSort[i], which relies on OnLoad having created the
            // rows in that list's order.
            int id = employeeSort[i];
            RefreshPeopleNum(id, t);
        }

        if (CurFireAI != null)
            RefreshMask(true);


        DebugGame.Log("check " + AIManager.Inst.HumanNum);
        EmployeeInfo.Find("title/Nightnum/value").GetComponent<MultiText>().text = MapManagerProp.Inst.GetNightDormitoryRoom().PeopleNumber + "/" + MapManagerProp.Inst.GetNightDormitoryRoom().MaxPeopleNumber;
        EmployeeInfo.Find("title/Daynum/value").GetComponent<MultiText>().text = MapManagerProp.Inst.GetDayDormitoryRoom().PeopleNumber + "/" + MapManagerProp.Inst.GetDayDormitoryRoom().MaxPeopleNumber;

        zombieInfo_percent.text = PublicFunction.Float2Percentfour(AIManager.Inst.ZWaveProbability);

        DebugGame.Log("check zombieInfo" + MapManagerProp.Inst.GetAttribute().noise + ":" + MapManagerProp.Inst.GetAttribute().contact);
        RefreshNoiseTouchInfo();
        RefreshZombieInfoStrengthSlider();

        float moraleFloat = MapManagerProp.Inst.GetMorale();
        campInfo_morale.text = PublicFunction.Float2Percentfour(moraleFloat, 1f);
        // Morale above 50 shows the up arrow and below 50 the down arrow; exactly 50 shows
        // neither.
        campInfo_moraleUp.gameObject.SetActive((moraleFloat > 50));
        campInfo_moraleDown.gameObject.SetActive((moraleFloat < 50));

        // Each camp bar fills by value × 0.001, so 1000 is a full bar.
        campInfo_cleanliness.fillAmount = MapManagerProp.Inst.GetHealth() * 0.001f;
        campInfo_foodness.fillAmount = AIManager.Inst.FeedDegree * 0.001f;
        campInfo_happiness.fillAmount = AIManager.Inst.Mood * 0.001f;
        campInfo_health.fillAmount = AIManager.Inst.Fitness * 0.001f;
        campInfo_description.text = UIMainProp.Inst.GetLanguage(UIProp.Inst.GetCampDescriptionText());

        Refresh_Doctor();
    }
    /// <summary>
    /// Targets are truncated to int before comparing. For example, with a starting noise of 12 and
    /// a current noise of 14.6, the target is 14 and the values differ. The new text and the change
    /// effect then appear after 0.2 s, and starting is updated inside that delay. A starting value
    /// of 0 and changes within one whole number skip the effect and update the text immediately.
    /// </summary>
    private void RefreshNoiseTouchInfo()
    {
        targetNoise = (int)MapManagerProp.Inst.GetNoise();
        targetContact = (int)MapManagerProp.Inst.GetContact();
        if (startingNoise != 0 && startingNoise != targetNoise)
        {
            if (noise_UecardnumObj == null)
            {
                // The effect object is created once, under the value's parent and at its position,
                // then hidden so it can be re-shown for each change.
                noise_UecardnumObj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_effect, "Uecardnum");
                noise_UecardnumObj.transform.SetParent(zombieInfo_noise.transform.parent);
                noise_UecardnumObj.transform.position = zombieInfo_noise.transform.position;
            }
            noise_UecardnumObj.SetActive(false);

            DoTweenManager.Inst.DelayFunction(0.2f, () => { zombieInfo_noise.text = MapManagerProp.Inst.GetNoise().ToString("f1"); noise_UecardnumObj.SetActive(true); startingNoise = targetNoise; });
        }
        else
        {
            if (noise_UecardnumObj != null)
                noise_UecardnumObj.SetActive(false);
            zombieInfo_noise.text = MapManagerProp.Inst.GetNoise().ToString("f1");
        }

        if (startingContact != 0 && startingContact != targetContact)
        {
            if (touch_UecardnumObj == null)
            {
                touch_UecardnumObj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_effect, "Uecardnum");
                touch_UecardnumObj.transform.SetParent(zombieInfo_touch.transform.parent);
                touch_UecardnumObj.transform.position = zombieInfo_touch.transform.position;
            }
            touch_UecardnumObj.SetActive(false);

            DoTweenManager.Inst.DelayFunction(0.2f, () => { zombieInfo_touch.text = MapManagerProp.Inst.GetContact().ToString("f1"); touch_UecardnumObj.SetActive(true); startingContact = targetContact; });
        }
        else
        {
            if (touch_UecardnumObj != null)
                touch_UecardnumObj.SetActive(false);
            zombieInfo_touch.text = MapManagerProp.Inst.GetContact().ToString("f1");
        }
    }
    /// <summary>
    /// Runs only when an attack module exists. The slider animates with the last flag true only
    /// when a previous progress value exists and the new one is higher.
    /// </summary>
    private void RefreshZombieInfoStrengthSlider()
    {
        TAttackModule attackModle = AIManager.Inst.GetTAttackModuleID(true);
        if (attackModle != null)
        {
            targetSchedule = BattleProp.Inst.zombieStrLv;
            targetLv = attackModle.ID;
            strengthSlider.SetInfo(startingSchedule, targetSchedule, startingLv, targetLv, startingSchedule != 0 && targetSchedule > startingSchedule ? true : false);
        }
    }
    /// <summary>
    /// The Doctor row (id 6) is visible only when a hospital room exists and its build is complete.
    /// If a hospital now exists but dropdown position 6 lacks the doctor's name, it inserts night
    /// and then day at 6. That leaves day at 6 and night at 7, the layout OnLoad builds when a
    /// hospital exists.
    /// </summary>
    private void Refresh_Doctor()
    {
        int index = 6;
        employeeInfoContent.Find(index.ToString()).gameObject.SetActive(MapManagerProp.Inst.GetHospitalRoom() != null && MapManagerProp.Inst.GetHospitalRoom().isBuildAchieve);
        if (MapManagerProp.Inst.GetHospitalRoom() != null)
            if (!schedule_Dropdown.options[index].text.Contains(UIMainProp.Inst.GetLanguage(EmployeeReader.Lookup(index).Name)))
            {

                Dropdown.OptionData option_night = new Dropdown.OptionData();
                option_night.text = UIMainProp.Inst.GetLanguage(EmployeeReader.Lookup(index).Name + 2);
                schedule_Dropdown.options.Insert(index, option_night);
                Dropdown.OptionData option = new Dropdown.OptionData();
                option.text = UIMainProp.Inst.GetLanguage(EmployeeReader.Lookup(index).Name + 1);
                schedule_Dropdown.options.Insert(index, option);
            }
    }

    /// <summary>
    /// 刷新界面上某类人物的当前人数和最大当前可操作的人数数值
    /// </summary>
    private int RefreshPeopleNum(int id, Transform t)
    {
        // Shows "working/max", with a zero painted red. Hiring is disabled when the type is full,
        // or for Doctor when there is no hospital. Firing is disabled, and the row's red dot
        // shown, when nobody works, except for the hospital-less Doctor case.
        int workNum = AIManager.Inst.GetWorkHumanNumber(id);
        int maxNum = AIManager.Inst.GetHumanMax(id);
        bool isFull = workNum >= maxNum;
        DebugGame.Log("check RefreshPeopleNum " + workNum + ":" + maxNum + " : " + id);
        bool flag = id == 6 && MapManagerProp.Inst.GetHospitalRoom() == null;

        t.Find("peopleNum/people").GetComponent<MultiText>().text = (workNum == 0 ? PublicFunction.PaintText(workNum.ToString(), QuickColor.Red_People) : workNum.ToString() )+ "/" + maxNum;

        if (workNum >= maxNum || flag)
        {
            t.Find("hireBtn").GetComponent<Button>().interactable = false;
            t.Find("hireBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(2500);
        }
        else
        {
            t.Find("hireBtn").GetComponent<Button>().interactable = true;
            t.Find("hireBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(2500);
        }

        if (workNum <= 0 && !flag)
        {
            t.Find("fireBtn").GetComponent<Button>().interactable = false;
            t.Find("fireBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(5101);
            t.Find("red").gameObject.SetActive(true);
        }
        else
        {
            t.Find("fireBtn").GetComponent<Button>().interactable = true;
            t.Find("fireBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(5101);
            t.Find("red").gameObject.SetActive(false);
        }

        // The hire red dot uses the open-position flags: Warehouse and Doctor use either shift,
        // Partrol and Guard the night flag, and every other type the day flag, and the dot never
        // shows when the type is full. For example, a Cook at 2/3 with the day flag set shows the
        // dot. The return value is the maximum.
        bool isDayEnterLock = AIManager.Inst.GetHumanMaximumPos((EmployeeType)id)[0];
        bool isNightEnterLock = AIManager.Inst.GetHumanMaximumPos((EmployeeType)id)[1];
        bool isIntoLock = false;
        switch ((EmployeeType)id)
        {
            case EmployeeType.Warehouse:
            case EmployeeType.Doctor:
                isIntoLock = (isDayEnterLock || isNightEnterLock) && !isFull;
                break;
            case EmployeeType.Partrol:
            case EmployeeType.Guard:
                isIntoLock = isNightEnterLock && !isFull;
                break;
            default:
                isIntoLock = isDayEnterLock && !isFull;
                break;
        }

        t.Find("hireBtn/red").gameObject.SetActive(isIntoLock);
        return maxNum;
    }

    private void Refresh_Helpred()
    {
        // The help dot stays on until the help record for uicamp entry 0 is set.
        helpRed.SetActive(!GameProp.Inst.Get_HelpData(HelpTypeEnum.uicamp, 0));
    }

    private void RefreshAllHireBtn(Transform _t)
    {

    }

    private void RefreshNoPeopleTab()
    {

    }

    private void Extra_Refresh_PeopleStr()
    {

    }

    /// <summary>
    /// Only state 0 of the hourly UI event triggers a full repaint.
    /// </summary>
    private void Refresh_Notify(NotifyEvent _event)
    {
        UIHourRefresh ARE = _event as UIHourRefresh;
        if (ARE != null)
        {
            switch (ARE.state)
            {
                case 0:
                    ShowRefresh();
                    break;
            }
        }
    }

    /// <summary>
    /// Builds a sequence that appends flashTween and inserts numTween at time 0.
    /// </summary>
    private void Refresh_ShowAnim()
    {
        Sequence s = DOTween.Sequence();
        s.Append(flashTween);
        s.Insert(0, numTween);
    }

    private void Refresh_IconOnLoad()
    {
        // Each icon gets a ButtonDUCheck. Its first action opens a UIIconShow tooltip for the
        // given attribute id at the icon, and its second action hides the tooltip.
        TotalInfo.Find("zombieInfo/noise/back").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(
           () => { Click_Iconshow(TotalInfo.Find("zombieInfo/noise/back").GetComponent<RectTransform>(), 5); },
           () => { UIManager.Hide<UIIconShow>(); }, false);
        TotalInfo.Find("zombieInfo/health/back").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(
            () => { Click_Iconshow(TotalInfo.Find("zombieInfo/health/back").GetComponent<RectTransform>(), 104); },
            () => { UIManager.Hide<UIIconShow>(); }, false);
        TotalInfo.Find("zombieInfo/touch/back").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(
            () => { Click_Iconshow(TotalInfo.Find("zombieInfo/touch/back").GetComponent<RectTransform>(), 6);}, 
            () => { UIManager.Hide<UIIconShow>(); }, false);
        TotalInfo.Find("zombieInfo/strength/strIcon").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(
            () => { Click_Iconshow(TotalInfo.Find("zombieInfo/strength/strIcon").GetComponent<RectTransform>(), 105);}, 
            () => { UIManager.Hide<UIIconShow>(); }, false);
        TotalInfo.Find("campInfo/happy/back").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(
            () => { Click_Iconshow(TotalInfo.Find("campInfo/happy/back").GetComponent<RectTransform>(), 106); },
            () => { UIManager.Hide<UIIconShow>(); }, true);
        TotalInfo.Find("campInfo/happyIcon/Image").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(
            () => { Click_Iconshow(TotalInfo.Find("campInfo/happyIcon/Image").GetComponent<RectTransform>(), 107); },
            () => { UIManager.Hide<UIIconShow>(); }, false);
        TotalInfo.Find("campInfo/cleanliness/icon").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(
            () => { Click_Iconshow(TotalInfo.Find("campInfo/cleanliness/icon").GetComponent<RectTransform>(), 41); },
            () => { UIManager.Hide<UIIconShow>(); }, false);
        TotalInfo.Find("campInfo/happiness/icon").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(
            () => { Click_Iconshow(TotalInfo.Find("campInfo/happiness/icon").GetComponent<RectTransform>(), 40); },
            () => { UIManager.Hide<UIIconShow>(); }, false);
        TotalInfo.Find("campInfo/health/icon").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(
            () => { Click_Iconshow(TotalInfo.Find("campInfo/health/icon").GetComponent<RectTransform>(), 43); },
            () => { UIManager.Hide<UIIconShow>(); }, false);
        TotalInfo.Find("campInfo/foodness/icon").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(
            () => { Click_Iconshow(TotalInfo.Find("campInfo/foodness/icon").GetComponent<RectTransform>(), 2); },
            () => { UIManager.Hide<UIIconShow>(); }, false);
    }

    private void Click_TipBtn()
    {
        UIManager.Show<UIHelp>("UICamp");
        Refresh_Helpred();
    }

    /// <summary>
    /// Accepts either an employee id (row button, _isEnter false) or a 1-based dropdown position
    /// (_isEnter true). Without a hospital, ids from 7 up are first shifted by 2 so both paths use
    /// the numbering that includes the hospital.
    /// </summary>
    private void Click_ScheduleTab(int _id = 0, bool _isEnter = false)
    {
        DebugGame.LogError("点击状态" + _id + "   " + _isEnter);

        if (MapManagerProp.Inst.GetHospitalRoom() == null && _id >= 7)
        {
            _id += 2;
        }

        string _name = "";
        bool isChangeName = false;

        if (_isEnter)
        {
            // Dropdown decoding: positions below 5 are ids, positions above 8 minus 2 give ids 7
            // and 8, 5/6 give id 5 day/night and 7/8 give id 6 day/night. For example, position 6
            // without a hospital becomes 8 after the shift and then id 6 night.
            if (_id < 5)
            {
                curEmployId = _id;
            }
            else if (_id > 8)
            {
                curEmployId = _id - 2;
            }
            else
            {
                if (_id <= 6)
                {
                    curEmployId = 5;
                    isNight = _id == 5 ? false : true;
                }
                else
                {
                    curEmployId = 6;
                    isNight = _id == 7 ? false : true;
                }
                _name = UIMainProp.Inst.GetLanguage(EmployeeReader.Lookup(curEmployId).Name + (isNight ? 2 : 1));
                isChangeName = true;
            }
        }
        else
        {
            // The row path undoes the earlier shift, so a row button's id passes through
            // unchanged. Ids 5 and 6 default to the day timeline.
            if (MapManagerProp.Inst.GetHospitalRoom() == null && _id >= 7)
            {
                _id -= 2;
            }
            curEmployId = _id;
            if (curEmployId == 5 || curEmployId == 6)
            {
                isNight = false;
                _name = UIMainProp.Inst.GetLanguage(EmployeeReader.Lookup(curEmployId).Name + (isNight ? 2 : 1));
                isChangeName = true;
            }
        }
        if (!isChangeName)
        {
            _name = UIMainProp.Inst.GetLanguage(EmployeeReader.Lookup(curEmployId).Name);
            // For single-shift types, night is chosen when the id appears in the camp table's
            // NightManID list for the current map id plus one.
            isNight = PublicFunction.SplitStringToInt(CampDateReader.Lookup(MapManagerProp.Inst.CurrentMapID() + 1).NightManID, ',').Contains(curEmployId);
        }
        DebugGame.Log("点击结果" + curEmployId + "   " + isNight);


        if (curTime != null)
            curTime.gameObject.SetActive(false);
        // Timelines are cached under names like "5_False" (id and shift) and built only the first
        // time that pair is shown.
        string _name2 = curEmployId + "_" + isNight;
        Transform trans = schedule_allbag.Find(_name2);
        DebugGame.Log("check Click_ScheduleTab " + trans);
        if (trans == null)
        {
            var tran = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_camp, "singleSchedule");
            tran.name = _name2;
            tran.transform.SetParent(schedule_allbag, false);
            Transform tran2 = tran.transform.Find("Viewport/Content");


            List<EmployeeTimeAxis> timeAxiss = MapManagerProp.Inst.GetEmpolyeeTime(curEmployId, isNight);
            DebugGame.Log("check Click_ScheduleTab " + curEmployId + " : " + timeAxiss.Count);
            for (int i = 0; i < timeAxiss.Count; i++)
            {
                var tran3 = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_camp, "scheduleObj");
                tran3.transform.SetParent(tran2, false);
                EmployeeTimeAxis time = timeAxiss[i];

                tran3.transform.Find("normal/icon/icon").GetComponent<Image>().sprite = tran3.transform.Find("cur/icon/icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_timeicon, time.ArtIcon);
                tran3.transform.Find("normal/name").GetComponent<MultiText>().text = tran3.transform.Find("cur/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(time.ActivityName);
                tran3.transform.Find("normal/des").GetComponent<MultiText>().text = tran3.transform.Find("cur/des").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(time.ActivityDescription);

                // Each entry shows its start and end in 12-hour form on separate lines, joined by
                // "~".
                tran3.transform.Find("normal/time/text").GetComponent<MultiText>().text = tran3.transform.Find("cur/time/text").GetComponent<MultiText>().text = PublicFunction.float2_12Hour(time.StartTime) + "\n~\n" + PublicFunction.float2_12Hour(time.EndTime);
                tran3.name = time.Id.ToString();
                tran3.transform.Find("cur").gameObject.SetActive(false);
            }

            trans = tran.transform;
        }
        // Highlights the entry active at the current game time by finding the child named after
        // its Id.
        EmployeeTimeAxis timeCur = MapManagerProp.Inst.GetTimeAxisWithTime(curEmployId, isNight);
        curTime = trans.Find("Viewport/Content/" + timeCur.Id + "/cur");
        curTime.gameObject.SetActive(true);
        schedule_time.text = TimeManager.Inst.GameTimeStr.Replace("_", " ");
        schedule_job.text = _name;

        // Brings this timeline in front of cached ones and scrolls it back to the top.
        trans.SetAsLastSibling();
        RectTransform rect = trans.Find("Viewport/Content").GetComponent<RectTransform>();
        rect.anchoredPosition -= new Vector2(0, rect.anchoredPosition.y);

        scheduleTab.gameObject.SetActive(true);

        schedule_Dropdown.transform.Find("MyTime").GetComponent<MultiText>().text = _name;
        DebugGame.LogError(_name);
    }

    /// <summary>
    /// On each hourly event while the tab is open, it turns curEmployId and isNight back into a
    /// dropdown position and reopens the tab. Ids below 5 map to themselves; ids 5/6 map to id × 2
    /// − 5, plus 1 for night, giving 5 to 8; higher ids add 2 only when a hospital exists, because
    /// Click_ScheduleTab adds that 2 itself when there is none.
    /// </summary>
    private void Notify_ScheduleTab(NotifyEvent _event)
    {
        EventProp.RefreshPerHour ARE = _event as EventProp.RefreshPerHour;
        DebugGame.Log("check uicamp Notify_ScheduleTab " + ARE);
        if (ARE != null)
        {
            int state = ARE.state;
            if (scheduleTab.gameObject.activeSelf)
                Click_ScheduleTab(curEmployId < 5 ? curEmployId : curEmployId > 6 ? curEmployId + (MapManagerProp.Inst.GetHospitalRoom() != null ? 2 : 0) : curEmployId * 2 - 5 + (isNight ? 1 : 0), true);
        }
    }

    private void Update_ScheduleTab()
    {
        if (scheduleTab.gameObject.activeSelf)
            schedule_time.text = TimeManager.Inst.GameTimeStr.Replace("_", " ");
    }

    /// <summary>
    /// Title language id per type: Explorer (1) gives 5103 and Partrol (7) gives 5113, Doctor is
    /// fixed at 5110, and unlisted types fall back to 5102.
    /// </summary>
    public int GetLanguageIdWithType(EmployeeType _type)
    {
        switch (_type)
        {
            case EmployeeType.Repairman:
            case EmployeeType.Cleaner:
            case EmployeeType.Cook:
            case EmployeeType.Explorer:
            case EmployeeType.Warehouse:
                return 5102 + (int)_type;
            case EmployeeType.Doctor:
                return 5110;
            case EmployeeType.Partrol:
            case EmployeeType.Guard:
                return 5106 + (int)_type;
            default:
                return 5102;
        }
    }

    private void Click_SwitchEmployee()
    {
        if (curTime != null)
        {
            curTime.gameObject.SetActive(false);
        }
    }

    private void Click_CloseSchedule()
    {
        if (curTime != null)
        {
            curTime.gameObject.SetActive(false);
        }
        scheduleTab.gameObject.SetActive(false);
    }

    /// <summary>
    /// Looks up the attribute's name and description text ids and opens the tooltip at the given
    /// rect.
    /// </summary>
    private void Click_Iconshow(RectTransform _rect, int _effectId)
    {
        int name = AttributesReader.Lookup(_effectId).attrTextId;
        int desc = AttributesReader.Lookup(_effectId).descId;
        DebugGame.Log("check iconshow Click_Iconshow " + _rect + " : " + _effectId);
        UIManager.Show<UIIconShow>(_rect, name, desc);
    }

    /// <summary>
    /// A slot already holding this worker's NameID is returned at once. Otherwise the first
    /// candidate is kept: for explorers and patrols, the slot whose FacId equals their facility's
    /// Roomenuid. For other types it is the first unoccupied slot whose shift matches. Slots are
    /// marked occupied as RefreshListInfo goes, so two day workers land in different slots. The
    /// result is null when nothing fits.
    /// </summary>
    private UICamp_FireObject GetTran_withName(EmployeeType _type, AIHuman _ai)
    {
        UICamp_FireObject _fo = null;
        foreach (UICamp_FireObject item in uICamp_FireObjects[_type])
        {
            if (item.AINameId == _ai.NameID)
                return item;
            switch (_type)
            {
                case EmployeeType.Explorer:
                    if (_fo == null && item.FacId == (_ai as AIExplore).M_Instrument.Roomenuid)
                        _fo = item;
                    else
                        continue;
                    break;
                case EmployeeType.Partrol:
                    if (_fo == null && item.FacId == (_ai as AIPatrol).M_Tower.Roomenuid)
                        _fo = item;
                    else
                        continue;
                    break;
                default:
                    DebugGame.Log("check uicamp UICamp_FireObject " + item.state + "  :  " + item.Isdayshift + " : " + _ai.IsNight);
                    if (_fo == null && item.state != FireObjState.people && item.Isdayshift != _ai.IsNight)
                        _fo = item;
                    break;
            }
        }
        return _fo;
    }

    /// <summary>
    /// 刷新未被角色占用的不可工作的设施 与 还有空位的可工作设施。
    /// </summary>
    private void Refresh_RestFireObj(EmployeeType _type)
    {
        // Resets every slot that is neither occupied nor closed to none.
        foreach (UICamp_FireObject item in uICamp_FireObjects[_type])
        {
            if (item.state != FireObjState.people && item.state != FireObjState.close)
                item.ChangeState(FireObjState.none);
        }
    }













    int[] all800 = new int[] { 5001, 5002 };
    int[] health800 = new int[] { 5003, 5004 };
    int[] health600 = new int[] { 5005, 5006 };
    int[] health400 = new int[] { 5007, 5008 };
    int[] health200 = new int[] { 5009, 5010 };
    int[] health100 = new int[] { 5011, 5012 };
    int[] fitness800 = new int[] { 5013, 5014 };
    int[] fitness600 = new int[] { 5015, 5016 };
    int[] fitness400 = new int[] { 5017, 5018 };
    int[] fitness200 = new int[] { 5019, 5020 };
    int[] fitness100 = new int[] { 5021, 5022 };
    int[] foodness800 = new int[] { 5023, 5024 };
    int[] foodness600 = new int[] { 5025, 5026 };
    int[] foodness400 = new int[] { 5027, 5028 };
    int[] foodness200 = new int[] { 5029, 5030 };
    int[] foodness100 = new int[] { 5031, 5032 };
    int[] mood800 = new int[] { 5033, 5034 };
    int[] mood600 = new int[] { 5035, 5036 };
    int[] mood400 = new int[] { 5037, 5038 };
    int[] mood200 = new int[] { 5039, 5040 };
    int[] mood100 = new int[] { 5041, 5042 };
    int[] all100 = new int[] { 5043, 5044 };



    /// <summary>
    /// Employee id and shift of the schedule being shown. Click_ScheduleTab writes them and
    /// Notify_ScheduleTab reads them back.
    /// </summary>
    int curEmployId = 0;
    bool isNight;

    /// <summary>
    /// "cur" highlight node of the current activity. It is hidden before another timeline is shown
    /// and when the tab closes.
    /// </summary>
    Transform curTime;

}
