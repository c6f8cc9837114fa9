/*
 * Runs one explore session. Start hides the other screens, loads the explore scene additively and
 * enters the Prepare state. StartTran then binds the scene's transforms and builds the floor
 * through CreatMap and ReadMap; it has to run after the scene exists, because it finds LittleMain
 * by name. During Prepare, heroes placed on the start grid are kept by slot name in creatAIDic,
 * saved as a "slot,cardID;" string and restored from it when the start grid loads. StartGame saves
 * that placement and switches to Run, so Update begins driving ExploreAIManager. Exit tears the
 * session down and shows whichever screen its type argument selects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ExploreManager
{
    public static readonly ExploreManager Inst = Singleton<ExploreManager>.Inst;
    /// <summary>
    /// Root of the loaded explore scene. Start sets it to null, only StartTran sets it again, and
    /// CreatObj parents its preview objects under it.
    /// </summary>
    public Transform mainTran;
    public Camera GameCamera;
    public Transform aiTransform;
    public Transform mapTransform;
    public Transform propT;
    public TouchExplore touch;
    public Image center;
    public Image land;
    /// <summary>
    /// True from Start until Exit.
    /// </summary>
    public bool IsExplore;
    public GameObject fog;
    public GameObject fogPlayer;
    public GameObject fogPlayerOther;
    public TouchCreatManager_Explore touchCreatManager;
    /// <summary>
    /// Entries are UI IDs (positions in ExploreProp's card list, as PrepareAutoRead computes them),
    /// not card IDs. CreatObjType adds one entry per placement, and RemoveObj removes one matching
    /// entry.
    /// </summary>
    private List<int> obbHeroIDList = new List<int>();   //已经占用的英雄列表
    /// <summary>
    /// Keyed by slot name, which is a child name under the start grid's born transform. RemoveObj
    /// keeps the key but sets its value to null, so presence must be checked through
    /// IsContainsKeyCreatAIDic.
    /// </summary>
    private Dictionary<string, AICardHero_Explore> creatAIDic = new Dictionary<string, AICardHero_Explore>();  //固定英雄

    /// <summary>
    /// First grandchild of the start grid (id "0"), hidden by StartGame. It stays null unless
    /// ReadMap meets such a grid.
    /// </summary>
    public GameObject colPrepar;

    /// <summary>
    /// The enum names double as scene names through ToString, so renaming a member changes which
    /// scene loads or unloads.
    /// </summary>
    private enum SceneName
    {
        explore = 0,
        Main = 1,
    }

    public void Start()
    {
        UIManager.Show<UIMask>();
        UIManager.Hide<UILevel>();
        UIManager.Hide<UIMain>();
        UIManager.Hide<UIMain2>();
        ExploreProp.Inst.ExploreCardListInit();
        mainTran = null;
        // The scene is requested from GameProp under the scene_other enum before LoadSceneAsync
        // loads it additively by the same name.
        GameProp.Inst.GetScene(ABProjectEnum.scene_other, ExploreManager.SceneName.explore.ToString(), true);
        SceneManager.LoadSceneAsync(ExploreManager.SceneName.explore.ToString(), 
            LoadSceneMode.Additive).completed += delegate (AsyncOperation _the)
            {
                DebugGame.Log(GameObject.Find("LittleMain"));
            };
        IsExplore = true;
        GameProp.Inst.FunModule = FunModuleEnum.Explore;
        if (GameProp.Inst.IsTest)
        {
            UIManager.Hide<UITest>();
        }
        StatisticManager.Inst.ClearData();
        // In Prepare, Update advances the clock but leaves ExploreAIManager idle until StartGame
        // switches to Run.
        this.ChangeState(ProcessState.Prepare);
    }


    /// <summary>
    /// 暂时用脚本确定
    /// </summary>
    public void StartTran(TouchExplore _touch,GameObject _fog,GameObject _fogPlayer,GameObject _fogPlayerOther)
    {
        touch = _touch;
        fog = _fog;
        fogPlayer = _fogPlayer;
        fogPlayerOther = _fogPlayerOther;
        // If LittleMain is not present, Find returns null and reading .transform throws, so the
        // explore scene must already be loaded.
        mainTran = GameObject.Find("LittleMain").transform;
        GameCamera = mainTran.Find("GameCamera/rotation/Camera").GetComponent<Camera>();
        aiTransform = mainTran.Find("AIManager");
        mapTransform = mainTran.Find("Map/body/creat");
        propT = mainTran.Find("Map/body/props");
        // Both managers start before CreatMap, because ReadMap creates props through
        // ExploreItemProp and zombies through ExploreAIManager.
        ExploreItemProp.Inst.Start();
        ExploreAIManager.Inst.Start();
        UIManager.Show<UIExplore>();
        // Uses the center and land images, so SetJoyStick must have been called before this.
        IsTouchMove(true);
        CreatMap();
    }

    public ProcessState GameState => state;
    /// <summary>
    /// 设置GameState状态
    /// </summary>
    public void ChangeState(ProcessState _state)
    {
        // Stores the explore clock at the moment of the change. StateTime returns this stored
        // value, so the time spent in a state is ExploreTime minus StateTime.
        state = _state;
        this.stateTime = this.TimeTime;
    }
    private ProcessState state;
    /// <summary>
    /// 当前状态持续运行时间
    /// </summary>
    public float StateTime => stateTime;
    private float stateTime;
    public float ExploreTime => TimeTime;
    /// <summary>
    /// Adds Time.deltaTime on every Update, starting from zero. Neither Start nor Exit resets it,
    /// so it keeps counting across sessions.
    /// </summary>
    private float TimeTime = 0;
    public float secondsTime = 0f;
    public void Update()
    {
        UpdateTime();
        if (state != ProcessState.Prepare)
        {
            ExploreAIManager.Inst.Update();
        }
    }

    public void UpdateTime()
    {
        TimeTime += Time.deltaTime;
        // Marks the most recent whole-second tick at frame resolution. With secondsTime 1.0 and
        // TimeTime 2.02, secondsTime becomes 2.02, so each tick drifts by the frame's overshoot.
        if (TimeTime - secondsTime >= 1f)
        {
            secondsTime = TimeTime;
        }
    }

    public void CreatMap()
    {
        // The whole map set is JSON in the text asset "0" of the resource_other_explore bundle.
        // Each entry of line is one floor layout.
        ExploreMap exploreMap = JsonUtil.fromJson<ExploreMap>(GameProp.Inst.ABGetText(ABProjectEnum.resource_other_explore, "0", true));
        int[] mapIDList = { 6, 22, 27, 28, 36, 43 };
        ReadMap(exploreMap, mapIDList[ExploreProp.Inst.LayerNumber - 1]);
    }

    public void ReadMap(ExploreMap _readExploreMap, int _id)
    {
        // On a null map or an index past the end, nothing is built. UIMask also stays shown,
        // because only the sequence at the end of this method hides it.
        if (_readExploreMap == null || _id >= _readExploreMap.line.Length)
        {
            return;
        }

        Vector3 bornPos = Vector3.zero;
        Vector2 _zooeFogPos = Vector2.zero;
        // Props waiting to be placed. They are consumed from the front, one per shuffled spawn
        // point.
        List<int> creatPropId = ExploreProp.Inst.Get_CreatePropId();
        List<Vector3> EquipmentCreatPos = new List<Vector3>();
        List<Vector3> creatZomiePos = new List<Vector3>();

        foreach (ExploreMapGride _item in _readExploreMap.line[_id].g)
        {
            // The id is parsed to an int before it names the prefab, so "07" and "7" load the same
            // prefab. The grid's x and y become local x and z on the flat map.
            GameObject _gridObj = GameProp.Inst.ABCreatObj(int.Parse(_item.id).ToString(),
                ABProjectEnum.resource_prefab_explore);
            _gridObj.transform.SetParent(mapTransform);
            _gridObj.transform.localPosition = new Vector3((float)_item.x, 0f, (float)_item.y);
            if (_item.id == "0")
            {
                Transform _bornTran = _gridObj.transform.Find(OtherStr.born.ToString());
                // The born point is offset 3 units along x and -3 along z from the start grid's
                // world position.
                bornPos = _gridObj.transform.position + new Vector3(3f, 0f, -3f);
                // The fog centre is (x+53, z+46) times 4. A start grid at world (0,0,0) gives
                // (212,184), and the ±13 window set later spans (199,171) to (225,197).
                _zooeFogPos = new Vector2(_gridObj.transform.position.x+53f, _gridObj.transform.position.z+46f) *4f;
                colPrepar = _gridObj.transform.GetChild(0).GetChild(0).gameObject;
                // Saved heroes are restored onto the born slots while the grid loop is still
                // running, before any props or zombies are placed.
                PrepareAutoRead(_bornTran);
            }
            else if (int.Parse(_item.id) <= 7)
            {
                // Room grids may have born/item and born/zombie children, which hold the prop and
                // zombie spawn points.
                Transform _equipmentCreatTran = _gridObj.transform.Find(OtherStr.born.ToString() + "/item");
                if (_equipmentCreatTran != null)
                {
                    foreach (Transform _creatPos in _equipmentCreatTran)
                    {
                        EquipmentCreatPos.Add(_creatPos.position);
                    }
                }
                // The wall child is required here. If Find returns null, the foreach throws. Each
                // child of the wall is tagged for the nav mesh.
                foreach (Transform _t in _gridObj.transform.Find(OtherStr.wall.ToString()))
                {
                    _t.gameObject.AddComponent<NavMeshSourceTag>();
                }
                Transform _zoomieCreatTran = _gridObj.transform.Find(OtherStr.born.ToString() + "/zombie");

                if (_zoomieCreatTran != null)
                {
                   
                    foreach (Transform T in _zoomieCreatTran)
                    {
                        creatZomiePos.Add(T.position);
                    }
                }
            }
            else
            {
                // Grids with ids above 7 tag the wall object itself rather than its children.
                _gridObj.transform.Find(OtherStr.wall.ToString()).gameObject.AddComponent<NavMeshSourceTag>();
            }
        }
        // Shuffling puts each prop at a random point. With 10 points and 4 props, 4 random points
        // are filled; extra props beyond the point count stay unplaced.
        EquipmentCreatPos = PublicFunction.RandomSort(EquipmentCreatPos);
        foreach (Vector3 _creatPos in EquipmentCreatPos)
        {
            if (creatPropId.Count <= 0)
            {
                break;
            }

            int _propsInt = creatPropId[0];
            GameObject _gridObj = ExploreItemProp.Inst.CreateExploreProp(_propsInt);
            _gridObj.transform.SetParent(propT);
            _gridObj.transform.position = _creatPos;
            // Remove drops the first match, which is index 0, so duplicate prop IDs are placed one
            // at a time.
            creatPropId.Remove(_propsInt);
        }
        // Zombie spawn points are passed unshuffled, in grid order.
        ExploreAIManager.Inst.StartCreatAIZombie(creatZomiePos);


        //fog设置
        this.fogPlayer.transform.position = bornPos;
        // The viewer's sight radius comes from the game config and is truncated to an int.
        this.fogPlayer.GetComponent<FogOfWar.FowViewer>().viewerRange = (int)GameProp.Inst.MyGameConfig.exploreLookView;
        touch.DisVector(bornPos);
        SeqCallback _seq = new SeqCallback();
        // The delays are nested, so each step is scheduled from inside the previous callback:
        // first the fog objects activate, then the fog map bounds are set, then the fog child is
        // repositioned and UIMask is hidden.
        _seq.GetSeq(0.1f, () =>
        {
            this.fog.gameObject.SetActive(true);
            this.fogPlayer.gameObject.SetActive(true);
            _seq.GetSeq(0.2f, () =>
            {
                DebugGame.Log("boom");
                Vector2 startVector = _zooeFogPos - 13 * Vector2.one;
                Vector2 endVector = _zooeFogPos + 13 * Vector2.one;
                this.fog.GetComponent<FogOfWar.InitMapByPhysics>().fowManager.map.SetStartPos(
                    startVector,
                    endVector);
                _seq.GetSeq(0.5f, () =>
                {
                    this.fog.transform.GetChild(0).GetChild(0).localPosition = new Vector3(-0.006f, 0f, 0.041f);
                    UIManager.Hide<UIMask>();
                });
            });
        });
    }
    public void StartGame()
    {
        // Throws if no start grid was read, because colPrepar would then be null.
        colPrepar.gameObject.SetActive(false);
        ExploreAIManager.Inst.ChangeMainAIHero();
        // The placement is saved before entering Run, so the next session's PrepareAutoRead
        // restores this lineup.
        PrepareAutoSave();
        ChangeState(ProcessState.Run);
        ControlIsUpdate(true);
    }
    /// <summary>
    /// 控制触屏
    /// </summary>
    /// <param name="_isUpdate"></param>
    public void ControlIsUpdate(bool _isUpdate)
    {
        touch.IsUpdate = _isUpdate;
    }

    /// <summary>
    /// 暂时采用代码绑定
    /// </summary>
    /// <param name="_center"></param>
    /// <param name="_land"></param>
    public void SetJoyStick(Image _center, Image _land)
    {
        center = _center;
        land = _land;
        // Remembers the knob's rest position, so Cancel_JoyStick can return both images to it.
        moveStatrPos = center.GetComponent<RectTransform>().anchoredPosition;
    }


    #region 摇杆控制
    Vector2 startDis;
    public Vector2 moveStatrPos;
    public void Control_JoyStickStart(Vector2 _dis)
    {
        var _landTran = land.GetComponent<RectTransform>();
        //定点  移动到鼠标位置
        var pos = startDis = _dis * GameProp.Inst.temp;
        center.GetComponent<RectTransform>().anchoredPosition = pos;
        //移动到鼠标位置
        _landTran.anchoredPosition = pos;
    }

    public void Control_JoyStick(Vector2 _dis)
    {
        // 鼠标等比例缩放位置
        float _controlTemp = 0.3f;

        //以定点为基准
        Vector2 keep = new Vector2(Mathf.Clamp(_dis.x * _controlTemp, -150, 150), Mathf.Clamp(_dis.y * _controlTemp,
            -150,
            150)
        );
        center.GetComponent<RectTransform>().anchoredPosition = startDis + keep;
    }

    public void Cancel_JoyStick()
    {
        // The chained assignment puts both the base and the knob back at the rest position.
        center.GetComponent<RectTransform>().anchoredPosition = land.GetComponent<RectTransform>()
                .anchoredPosition =
            moveStatrPos;
    }

    public void IsTouchMove(bool _isMove)
    {
        center.gameObject.SetActive(_isMove);
        land.gameObject.SetActive(_isMove);
        ExploreAIManager.Inst.IsTouchMove(_isMove);
    }
    #endregion

    public List<int> ObbHeroIDList => obbHeroIDList;

    GameObject creatObj = null;
    /// <summary>
    /// Keeps at most one preview at a time, because the previous one is destroyed first. The UI ID
    /// is mapped to a card ID to pick the hero model. The preview gets the check shader, has its
    /// colliders switched off and is scaled to 0.6.
    /// </summary>
    public GameObject CreatObj(int _id)
    {
        DestroyObj();
        int _cardId = ExploreProp.Inst.GetCardData(_id).ID;
        creatObj = ExploreAIManager.Inst.GetCardHeroObj(_cardId);
        GameProp.Inst.ChangeShader(creatObj.transform, GameProp.Inst.ABGetShader(ABProjectEnum.resource_other_shader, "YydCheckShader", true));
        GameProp.Inst.ControlSwitchCol(creatObj.transform, false);
        creatObj.transform.localScale = Vector3.one * 0.6f;
        creatObj.transform.SetParent(mainTran);
        return creatObj;
    }

    public bool IsContainsKeyCreatAIDic(string _key)
    {
        // A key whose hero was removed maps to null and counts as absent.
        return creatAIDic.ContainsKey(_key) && creatAIDic[_key] != null;
    }

    public int RemoveObj(string _name)
    {
        int _cardId = 0;
        // Throws KeyNotFoundException for an unknown slot and NullReferenceException for an
        // emptied one, so callers check IsContainsKeyCreatAIDic first. The method returns the UI
        // ID it freed.
        AICardHero_Explore _aiCardHero = creatAIDic[_name];
        obbHeroIDList.Remove(_cardId = _aiCardHero.uiID);
        _aiCardHero.Exit();
        _aiCardHero = null;
        creatAIDic[_name] = null;
        return _cardId;
    }

    /// <summary>
    /// Places the hero with UI ID _currentID in slot _name. If the slot is occupied and _oldOccID
    /// is 0 or more, the old hero moves to slot _oldDot at _oldPos, which swaps the two. Otherwise
    /// the old hero is removed and its UI ID is freed.
    /// </summary>
    public void CreatObjType(string _name, int _currentID, Vector3 _localPos, int _oldOccID, string _oldDot, Vector3 _oldPos)
    {
        if (IsContainsKeyCreatAIDic(_name))
        {
            //交换位置以后要存储其他位置信息
            if (_oldOccID >= 0)
            {
                DebugGame.Log("替换");
                AICardHero_Explore _ai = creatAIDic[_name];
                creatAIDic[_oldDot] = _ai;
                _ai.Tran.position = _oldPos;
                creatAIDic[_name] = null;
            }
            else
            {
                RemoveObj(_name);
            }
        }

        int _cardId = ExploreProp.Inst.GetCardData(_currentID).ID;
        AICardHero_Explore _aiCardHero = ExploreAIManager.Inst.CreatHero(_cardId, _localPos);
        _aiCardHero.uiID = _currentID;
        if (creatAIDic.ContainsKey(_name))
        {
            creatAIDic[_name] = _aiCardHero;
        } else
        {
            creatAIDic.Add(_name, _aiCardHero);
        }
        // Added even on a swap, since only the removal path takes an entry out of the list.
        obbHeroIDList.Add(_currentID);                                //添加为已经占用的英雄ID
    }

    public void DestroyObj()
    {
        // Unity's overloaded != also treats an already destroyed object as null.
        if (creatObj != null)
        {
            UnityEngine.Object.Destroy(creatObj);
        }
        
        creatObj = null;
    }
    /// <summary>
    /// 存储位置和ID
    /// </summary>
    public void PrepareAutoSave()
    {
        string occpy = "";
        foreach (KeyValuePair<string, AICardHero_Explore> _item in creatAIDic)
        {
            if (_item.Value != null)
            {
                // The format is "slot,cardID;". Slots "1" and "4" holding cards 1003 and 1010 give
                // "1,1003;4,1010;". The card ID is stored, not the UI ID.
                occpy += _item.Key + "," + _item.Value.CardID.ToString() + ";";
            }
        }
        DebugGame.Log("写 占用：" + occpy);
        ReadWrite.Inst.ExploreDot.Write(occpy);
    }

    public void PrepareAutoRead(Transform _tran)
    {
        string occpy = ReadWrite.Inst.ExploreDot.Read(false);
        DebugGame.Log("读 占用：" + occpy);
        if (!string.IsNullOrEmpty(occpy))
        {
            // The trailing ';' yields an empty last piece, which the check below skips. A
            // malformed ID makes int.Parse throw.
            string[] pos = occpy.Split(';');
            foreach (string occ in pos)
            {
                if (string.IsNullOrEmpty(occ))
                {
                    continue;
                }

                DebugGame.Log(occ);
                string[] posoccpy = occ.Split(',');
                string B_Name = posoccpy[0];
                // Slots that no longer exist under the born transform are ignored.
                Transform target = _tran.Find(B_Name);
                if (target != null)
                {
                    int ArrowID = 0;
                    int ReadID = int.Parse(posoccpy[1]);
                    // Converts the saved card ID back to its position in ExploreCardList. If 1010
                    // is third in the list, this calls CreatObjType("4", 2, ...); a card that is
                    // no longer in the list places nothing.
                    foreach (HeroAttribute attribute in ExploreProp.Inst.ExploreCardList)
                    {
                        if (attribute.ID == ReadID)
                        {
                            // Passing -1 as _oldOccID makes an occupied slot clear its hero
                            // instead of swapping it.
                            CreatObjType(B_Name, ArrowID, target.position, -1, "", Vector3.zero);
                            break;
                        }
                        ArrowID++;
                    }
                }
            }
            // The warm-up notice is sent only when a non-empty save string existed.
            GlobalNotifier.Notify(EventProp.UIExploreEvent.Name, new EventProp.UIExploreEvent((int)EventProp.UIExploreEvent.EventClass.showWarmUp));
        }
    }

    #region 开门操作
    private Transform openDoorTran;
    private Transform openDoorBtn;
    public void SetOpenDoorBtn(Transform _tran)
    {
        openDoorBtn = _tran;
    }

    public void ControlDoorBtn(bool _isOpen, Transform _openDoorTran = null)
    {
        // Hiding the button leaves openDoorTran as it was. Only showing it replaces the stored
        // door.
        openDoorBtn.gameObject.SetActive(_isOpen);
        if (_isOpen)
        {
            openDoorTran = _openDoorTran;
        }
    }

    public void EffectDoorBtn()
    {
        if (openDoorTran != null)
        {
            openDoorBtn.gameObject.SetActive(false);
            openDoorTran.gameObject.SetActive(false);

            //范围遮挡与阻挡管理
            string _doorID = openDoorTran.name.Replace("doorOpen", "");
            DebugGame.LogError(_doorID);
            openDoorTran.parent.Find("otherDoor" + _doorID).gameObject.SetActive(false);
            openDoorTran.parent.parent.Find("wall/door" + _doorID).gameObject.SetActive(false);
            openDoorTran.parent.parent.Find("body/door" + _doorID).GetComponent<Animator>().SetInteger("open", 1);
            // The blocking wall is disabled first, so the fog rescan sees the opened passage.
            fog.GetComponent<FogOfWar.InitMapByPhysics>().PhysicsCheck2();
            ExploreAIManager.Inst.MoveFogPlayerOther();
            // Clearing the door makes a second press do nothing until ControlDoorBtn supplies a
            // new door.
            openDoorTran = null;
        }
    }
    #endregion
    /// <summary>
    /// A type of 0 shows the level list, 1 shows the card screen, and any other value hands off to
    /// ExploreAIManager.ExitPre. openDoorBtn must have been set, or the line that hides it throws.
    /// </summary>
    public void Exit(int type = 0, int roomid = 0)
    {
        creatAIDic.Clear();
        DestroyObj();
        obbHeroIDList.Clear();
        SceneManager.UnloadSceneAsync(ExploreManager.SceneName.explore.ToString());
        ExploreAIManager.Inst.Exit();
        ExploreProp.Inst.Exit();
        ExploreItemProp.Inst.Exit();
        IsExplore = false;
        openDoorBtn.gameObject.SetActive(false);
        StatisticManager.Inst.ClearData();
        if(type == 0)
        {
            UIManager.Show<UILevel>(0);
        }
        else if(type == 1)
        {
            UIManager.Show<UICard>();
        }
        else
        {
            ExploreAIManager.Inst.ExitPre();
        }
        
    }


    public void ExploreComplete(bool _issuccess)
    {
        // The session's functional props are posted to DateHandle, with FunctionalPropManager's
        // Add_Props passed as the callback.
        DateHandle.Inst.PostGetProps(ExploreItemProp.Inst.functionalProps, FunctionalPropManager.Inst.Add_Props);
        ExploreProp.Inst.ExploreComplete();
        GlobalNotifier.Notify(EventProp.UIExploreEvent.Name, new EventProp.UIExploreEvent(_issuccess ? (int)EventProp.UIExploreEvent.EventClass.explorecomplete : (int)EventProp.UIExploreEvent.EventClass.showFall));
    }

    public void CallBack_Next()
    {
        // Exit(0) shows UILevel, and the following Start hides it again before loading a fresh
        // explore scene.
        ExploreProp.Inst.CallBack_IncreaseExploreRestTime();
        Exit(0, 0);
        SceneManager.UnloadSceneAsync(ExploreManager.SceneName.explore.ToString());
        Start();
    }

    public void StartOver()
    {
        // -1 takes Exit's else branch, so ExitPre runs before the session restarts.
        Exit(-1, 0);
        Inst.Start();
    }
}
