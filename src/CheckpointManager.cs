/*
 * Runs one checkpoint battle as a ProcessState machine: Start loads the Checkpoint scene
 * additively, StartTran wires the scene nodes, resets AI and replays the saved layout, StartGame
 * moves Prepare to Run, Update drives the clock, gold and AI, and CustomsClearanceJudge moves to
 * End once. Placed heroes, turrets and roadblocks are tracked in occupyDic by node name, and
 * placing, one-type removal and StartGame rewrite the save string that PrepareAutoRead replays.
 * Exit tears the battle down and restores the main windows, then can jump to the level list, cards
 * or a room.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 关卡(攻城掠地)流程:
/// Start(关卡) -> 载入关卡场景, Prepare(布置英雄/炮塔/路障) -> StartGame -> Run(僵尸进攻) -> End(胜利: 僵尸清空或坚守倒计时结束; 失败: 大门被破) -> Exit 回营地.
/// 布置的物体记录在占用格子(OccupyGrid)里, 关卡数据在 CheckpointProp, 战斗 AI 在 CheckpointAIManager.
/// </summary>
public class CheckpointManager
{
    public static readonly CheckpointManager Inst = Singleton<CheckpointManager>.Inst;

    /// <summary>
    /// 布置物体类型
    /// </summary>
    public enum CreatType
    {
        /// <summary>
        /// Saved as its int value, so member order is part of the save format (hero 0, turret 1,
        /// roadblock 2); member names are also matched as prefixes of click-area node names, so
        /// renaming one changes which areas show.
        /// </summary>
        hero,
        turret,
        roadblock,
    }

    /// <summary>
    /// 被占用的布置格子
    /// </summary>
    public class OccupyGrid
    {
        /// <summary>
        /// Key in occupyDic and the save string: the click node's name, or type_currentID when no
        /// node was given.
        /// </summary>
        public string name;
        public CreatType type;
        /// <summary>
        /// 布置列表中的序号
        /// </summary>
        public int currentID;
        public Vector3 position;
        public GameObject obj;
        public AIBase ai;
    }

    const string SceneNameCheckpoint = "Checkpoint";

    public Transform mainTran;
    public Camera GameCamera;
    public Transform aiTransform;
    public Transform mapTransform;
    /// <summary>
    /// Cleared only in Exit; while it is non-null StartTran skips looking up or adding
    /// TouchCheckpoint and leaves isEnter untouched.
    /// </summary>
    public TouchCheckpoint touch;
    /// <summary>
    /// 拖动布置时跟随的范围显示
    /// </summary>
    public Transform followObj;
    /// <summary>
    /// 拖动布置时的影子
    /// </summary>
    public Transform shadowObj;
    /// <summary>
    /// 各布置类型的拖动管理
    /// </summary>
    public Dictionary<CreatType, TouchCreatManager_Checkpoint> touchCreatManagerDic = new Dictionary<CreatType, TouchCreatManager_Checkpoint>();

    /// <summary>
    /// One placement per node name; placing on an occupied name replaces the old entry.
    /// </summary>
    Dictionary<string, OccupyGrid> occupyDic = new Dictionary<string, OccupyGrid>();
    GameObject creatObj;
    int level;

    #region 状态与时间
    ProcessState state = ProcessState.Prepare;
    /// <summary>
    /// timeTime at the last ChangeState; StateDurationTime subtracts it to get the time spent in
    /// the current state.
    /// </summary>
    float stateTime;
    /// <summary>
    /// Battle clock in seconds; Start resets it to zero and Update adds deltaTime in every state
    /// unless suspended.
    /// </summary>
    float timeTime;
    float secondsTime;

    public ProcessState GameState { get { return state; } }
    public float StateTime { get { return stateTime; } }
    /// <summary>
    /// E.g. entering Run at 12.5 with timeTime now 20 gives 7.5.
    /// </summary>
    public float StateDurationTime { get { return timeTime - stateTime; } }
    public float CheckpointTime { get { return timeTime; } }

    void ChangeState(ProcessState _state)
    {
        state = _state;
        stateTime = timeTime;
    }
    #endregion

    #region 进入 退出
    /// <summary>
    /// 进入关卡
    /// </summary>
    public void Start(int _level)
    {
        level = _level;
        UIManager.Show<UIMask>();
        UIManager.Hide<UILevel>();
        UIManager.Hide<UIMain>();
        UIManager.Hide<UIMain2>();
        if (GameProp.Inst.IsTest)
            UIManager.Hide<UITest>();
        // mainTran is cleared so the load callback can tell whether the scene's TouchCheckpoint
        // already ran StartTran.
        timeTime = secondsTime = 0;
        mainTran = null;
        // Level data must exist before StartTran, which reads Checkpoint.BackgroundID to pick the
        // map node.
        CheckpointProp.Inst.InitData(_level);
        GameProp.Inst.FunModule = FunModuleEnum.Checkpoint;
        ChangeState(ProcessState.Prepare);
        GameProp.Inst.GetScene(ABProjectEnum.scene_other, SceneNameCheckpoint, true);
        AsyncOperation operation = SceneManager.LoadSceneAsync(SceneNameCheckpoint, LoadSceneMode.Additive);
        if (operation != null)
        {
            operation.completed += (_op) =>
            {
                //场景里的 TouchCheckpoint 会调用 StartTran; 没有时自己建立场景根节点
                if (mainTran == null)
                    StartTran();
            };
        }
        else
        {
            StartTran();
        }
    }

    /// <summary>
    /// 场景载入后取节点, 初始化 AI, 打开关卡界面
    /// </summary>
    public void StartTran()
    {
        GameObject main = GameObject.Find("CheckpointMain");
        if (main == null)
        {
            main = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_checkpoint, "CheckpointMain");
            main.name = "CheckpointMain";
        }
        mainTran = main.transform;
        Transform cameraTran = mainTran.Find("GameCamera/rotation/Camera");
        GameCamera = cameraTran.GetComponent<Camera>();
        if (GameCamera == null)
            GameCamera = cameraTran.gameObject.AddComponent<Camera>();
        //场景里摄像机上挂着 TouchCheckpoint(它的 Start 调用本方法); 自己建立的场景里补上, 不再回调
        if (touch == null)
        {
            touch = cameraTran.GetComponent<TouchCheckpoint>();
            if (touch == null)
                touch = cameraTran.gameObject.AddComponent<TouchCheckpoint>();
            touch.isEnter = false;
        }
        aiTransform = mainTran.Find("AIManager");
        // BackgroundID 3 selects Map/level3; PrepareAutoRead, ChangeClickArea, ControlClickParent
        // and GetGuide return early when this node is missing.
        mapTransform = mainTran.Find("Map/level" + CheckpointProp.Inst.Checkpoint.BackgroundID);
        followObj = mainTran.Find("Other/follow");
        shadowObj = mainTran.Find("Other/shadow");
        followObj.gameObject.SetActive(false);
        shadowObj.gameObject.SetActive(false);

        // Clearing before PrepareAutoRead matters: names left in occupyDic would be skipped as
        // already placed.
        occupyDic.Clear();
        touchCreatManagerDic.Clear();
        CheckpointAIManager.Inst.DataInit();
        UIManager.Hide<UIMask>();
        UIManager.Show<UICheckpoint>();
        ChangeState(ProcessState.Prepare);
        PrepareAutoRead();
    }

    /// <summary>
    /// 重新开始(重试/下一关)
    /// </summary>
    public void StartAllOverAgain(int _level)
    {
        level = _level;
        // Objects are destroyed and occupyDic emptied before level data and AI reset, so the
        // replayed save can fill every node again.
        DestroyAllPlaced();
        CheckpointProp.Inst.InitData(_level);
        CheckpointAIManager.Inst.DataInit();
        ChangeState(ProcessState.Prepare);
        PrepareAutoRead();
        GlobalNotifier.Notify(EventProp.UICheckPointEvent.Name, new EventProp.UICheckPointEvent(0));
    }

    /// <summary>
    /// 退出关卡
    /// </summary>
    /// <param name="_type">-1 只清理战场  0 关卡选择  1 卡牌  3 房间</param>
    /// <param name="_roomId">房间</param>
    /// <param name="_index">房间里的设施</param>
    public void Exit(int _type, int _roomId, int _index)
    {
        // The battlefield is always cleared; with _type -1 the method stops here and the scene, UI
        // and state stay as they are.
        DestroyAllPlaced();
        DestroyObj();
        if (_type == -1)
            return;
        CheckpointProp.Inst.Exit();
        touchCreatManagerDic.Clear();
        UIManager.Hide<UICheckpoint>();
        if (mainTran != null)
            GameObject.Destroy(mainTran.gameObject);
        mainTran = null;
        touch = null;
        SceneManager.UnloadSceneAsync(SceneNameCheckpoint);
        GameProp.Inst.FunModule = FunModuleEnum.Main;
        ChangeState(ProcessState.Prepare);
        UIManager.Home();
        UIManager.Show<UIMain2>();
        UIManager.Show<UIMain>();
        if (GameProp.Inst.IsTest)
            UIManager.Show<UITest>();
        UIJump(_type, _roomId, _index);
    }

    /// <summary>
    /// 退出后跳转界面
    /// </summary>
    public void UIJump(int _type, int _roomId, int _index)
    {
        switch (_type)
        {
            case 0:
                UIManager.Show<UILevel>();
                break;
            case 1:
                UIManager.Show<UICard>();
                break;
            case 3:
                // _index 2 targets "task_2" and 0 or less passes an empty string; _type values
                // other than 0, 1 and 3 open nothing.
                UIProp.Inst.JumpRoom(_roomId.ToString(), _index > 0 ? "task_" + _index : "");
                break;
        }
    }
    #endregion

    #region 战斗
    /// <summary>
    /// 开始战斗
    /// </summary>
    public void StartGame()
    {
        // Only from Prepare, so repeated calls during Run or End are ignored.
        if (state != ProcessState.Prepare)
            return;
        // The layout at battle start is what the next StartTran or StartAllOverAgain restores.
        PrepareAutoSave();
        ChangeState(ProcessState.Run);
        CheckpointAIManager.Inst.StartGame();
    }

    public void Update()
    {
        if (CheckpointProp.Inst.suspended)
            return;
        timeTime += Time.deltaTime;
        if (state != ProcessState.Run)
            return;
        // One gold tick per full second; secondsTime jumps to the current time, so with deltaTime
        // 0.3 ticks land at 1.2 and 2.4 and the excess over one second is not carried.
        if (timeTime - secondsTime >= 1f)
        {
            secondsTime = timeTime;
            CheckpointProp.Inst.EverySecondsGrowthGoldCoins();
        }
        // The countdown check after this call re-tests Run, so a battle already at End this frame
        // is not judged again.
        CheckpointAIManager.Inst.Update();
        //坚守型关卡: 倒计时结束即胜利
        if (state == ProcessState.Run && CheckpointProp.Inst.CheckpointTarget && CheckpointProp.Inst.CountdownTime <= 0)
            CustomsClearanceJudge(true, false);
    }

    /// <summary>
    /// 关卡结算
    /// </summary>
    /// <param name="_isWin">胜利</param>
    /// <param name="_isQuit">主动放弃(不结算奖励)</param>
    public void CustomsClearanceJudge(bool _isWin, bool _isQuit)
    {
        // Settlement runs once per battle; further calls are ignored until a ChangeState back to
        // Prepare.
        if (state == ProcessState.End)
            return;
        ChangeState(ProcessState.End);
        // AI stops before the quit return, so quitting halts the battle without touching failNum
        // or settlement.
        CheckpointAIManager.Inst.StopAI(true);
        if (_isQuit)
            return;
        if (_isWin)
        {
            // A win resets failNum; each non-quit loss increments it and sends
            // CheckpoinGameOverEvent(0).
            CheckpointProp.Inst.failNum = 0;
            CheckpointProp.Inst.CustomsClearanceSettlement();
        }
        else
        {
            CheckpointProp.Inst.failNum++;
            GlobalNotifier.Notify(EventProp.CheckpoinGameOverEvent.Name, new EventProp.CheckpoinGameOverEvent(0));
        }
    }

    /// <summary>
    /// 大门被破: 失败
    /// </summary>
    public void CustomsClearanceFailure()
    {
        CustomsClearanceJudge(false, false);
    }
    #endregion

    #region 布置
    /// <summary>
    /// 开始拖动: 生成预览物体
    /// </summary>
    public GameObject CreatObj(CreatType _type, int _currentID)
    {
        DestroyObj();
        switch (_type)
        {
            case CreatType.hero:
                // For heroes _currentID indexes CheckPointCardList; turrets and roadblocks pass it
                // to GetAITowerData and GetAIRoadbackData.
                creatObj = CheckpointAIManager.Inst.GetCardHeroObj(CheckpointProp.Inst.CheckPointCardList[_currentID].ID);
                break;
            case CreatType.turret:
                creatObj = CheckpointAIManager.Inst.GetTurretObj(CheckpointProp.Inst.GetAITowerData(_currentID).tableID);
                break;
            default:
                creatObj = CheckpointAIManager.Inst.GetRoadbackObj(CheckpointProp.Inst.GetAIRoadbackData(_currentID).type);
                break;
        }
        GameProp.Inst.ControlSwitchCol(creatObj.transform, false);
        if (mainTran != null)
            creatObj.transform.SetParent(mainTran);
        return creatObj;
    }

    /// <summary>
    /// 拖动结束: 删除预览物体
    /// </summary>
    public void DestroyObj()
    {
        if (creatObj != null)
            Object.Destroy(creatObj);
        creatObj = null;
        if (followObj != null) followObj.gameObject.SetActive(false);
        if (shadowObj != null) shadowObj.gameObject.SetActive(false);
    }

    /// <summary>
    /// 在格子上放置
    /// </summary>
    public void CreatObjType(CreatType _type, int _currentID, Vector3 _localPos, Transform _baseTran, bool _isRead)
    {
        // With a node the key is its name; without one, e.g. turret with id 4, it is "turret_4".
        string name = _baseTran != null ? _baseTran.name : _type + "_" + _currentID;
        OccupyGrid old;
        if (occupyDic.TryGetValue(name, out old))
            RemovePlaced(old);
        OccupyGrid grid = new OccupyGrid();
        grid.name = name;
        grid.type = _type;
        grid.currentID = _currentID;
        grid.position = _localPos;
        AIBase ai;
        switch (_type)
        {
            case CreatType.hero:
                grid.obj = CheckpointAIManager.Inst.CreatHero(_currentID, _localPos, out ai, grid);
                break;
            case CreatType.turret:
                grid.obj = CheckpointAIManager.Inst.CreatAITurret(_currentID, _localPos, out ai, 0, 0, 0, grid, _baseTran, name);
                break;
            default:
                grid.obj = CheckpointAIManager.Inst.CreatAIRoadback(_currentID, _localPos, out ai, grid, _baseTran);
                break;
        }
        grid.ai = ai;
        occupyDic[name] = grid;
        // Counts against the type's allowance; RemovePlaced releases it by passing false.
        CheckpointProp.Inst.NumberBattleControl(_type, _currentID, true);
        // Replay passes _isRead true, so restoring does not rewrite the save; the next manual
        // change or StartGame writes it.
        if (!_isRead)
            PrepareAutoSave();
        GlobalNotifier.Notify(EventProp.UICheckPointEvent.Name, new EventProp.UICheckPointEvent(1));
    }

    void RemovePlaced(OccupyGrid _grid)
    {
        occupyDic.Remove(_grid.name);
        CheckpointProp.Inst.NumberBattleControl(_grid.type, _grid.currentID, false);
        // AI-backed entries are torn down via ai.Exit; only entries without AI have obj destroyed
        // here.
        if (_grid.ai != null)
            _grid.ai.Exit();
        else if (_grid.obj != null)
            Object.Destroy(_grid.obj);
    }

    void DestroyAllPlaced()
    {
        List<OccupyGrid> grids = new List<OccupyGrid>(occupyDic.Values);
        occupyDic.Clear();
        foreach (OccupyGrid grid in grids)
        {
            if (grid.obj != null)
                Object.Destroy(grid.obj);
        }
    }

    /// <summary>
    /// 一键下阵某类型
    /// </summary>
    public void Reduction(CreatType _type)
    {
        // Iterates a copy since RemovePlaced edits occupyDic; saves and notifies once afterwards.
        List<OccupyGrid> grids = new List<OccupyGrid>(occupyDic.Values);
        foreach (OccupyGrid grid in grids)
        {
            if (grid.type == _type)
                RemovePlaced(grid);
        }
        PrepareAutoSave();
        GlobalNotifier.Notify(EventProp.UICheckPointEvent.Name, new EventProp.UICheckPointEvent(1));
    }

    /// <summary>
    /// 自动布置: 按上次保存的位置放置
    /// </summary>
    public void PrepareAuto()
    {
        PrepareAutoRead();
    }

    void PrepareAutoSave()
    {
        // Each entry is name,typeInt,currentID; e.g. node hero_1 holding card index 2 saves
        // "hero_1,0,2;". An empty occupyDic writes an empty string, which PrepareAutoRead treats
        // as nothing to restore.
        string str = "";
        foreach (var item in occupyDic)
            str += item.Key + "," + (int)item.Value.type + "," + item.Value.currentID + ";";
        ReadWrite.Inst.CheckpointAuto.Write(str);
    }

    void PrepareAutoRead()
    {
        if (mapTransform == null)
            return;
        string str = ReadWrite.Inst.CheckpointAuto.Read();
        if (string.IsNullOrEmpty(str))
            return;
        foreach (string item in str.Split(';'))
        {
            if (string.IsNullOrEmpty(item)) continue;
            string[] v = item.Split(',');
            int type, id;
            // Skips entries with under three fields or a non-numeric type or id.
            if (v.Length < 3 || !int.TryParse(v[1], out type) || !int.TryParse(v[2], out id)) continue;
            if (occupyDic.ContainsKey(v[0])) continue;
            CreatType creatType = (CreatType)type;
            // A type with no remaining allowance is skipped; heroes must also pass
            // IsContainsCard(id).
            if (CheckpointProp.Inst.NumberBattleMaxAllowsCanGet(creatType) <= 0) continue;
            if (creatType == CreatType.hero && !CheckpointProp.Inst.IsContainsCard(id)) continue;
            // Entries whose name no longer exists under the map's click node are dropped.
            Transform baseTran = mapTransform.Find("click/" + v[0]);
            if (baseTran == null) continue;
            CreatObjType(creatType, id, baseTran.position, baseTran, true);
        }
    }

    /// <summary>
    /// 布置物体的名称与说明
    /// </summary>
    public string GetDesignationInfo(CreatType _type, int _currentID)
    {
        switch (_type)
        {
            case CreatType.hero:
                // Hero and turret names are localised from TCard.Name and TRoomcontent.UnitnameId,
                // or empty when the lookup returns null; roadblocks return their type value as
                // text.
                TCard card = TCardReader.Lookup(CheckpointProp.Inst.CheckPointCardList[_currentID].ID);
                return card != null ? UIMainProp.Inst.GetLanguage(card.Name) : "";
            case CreatType.turret:
                TRoomcontent content = TRoomcontentReader.Lookup(CheckpointProp.Inst.GetAITowerData(_currentID).tableID);
                return content != null ? UIMainProp.Inst.GetLanguage(content.UnitnameId) : "";
            default:
                return CheckpointProp.Inst.GetAIRoadbackData(_currentID).type.ToString();
        }
    }

    /// <summary>
    /// 显示/隐藏布置区域
    /// </summary>
    public void ControlClickParent(bool _isShow)
    {
        if (mapTransform != null)
            mapTransform.Find("click").gameObject.SetActive(_isShow);
    }

    /// <summary>
    /// 切换可点击区域(不同类型布置在不同区域)
    /// </summary>
    public void ChangeClickArea(CreatType _type)
    {
        if (mapTransform == null)
            return;
        Transform click = mapTransform.Find("click");
        for (int i = 0; i < click.childCount; i++)
        {
            Transform area = click.GetChild(i);
            // A child shows only if its name starts with the type name: with turret selected,
            // turret_2 shows and hero_1 hides.
            area.gameObject.SetActive(area.name.StartsWith(_type.ToString()));
        }
    }

    /// <summary>
    /// 布置引导
    /// </summary>
    public void Check_Guide(CreatType _type)
    {
        // Guide 39 for heroes, 40 for turrets and roadblocks, only while isGuide is set.
        if (GameProp.Inst.isGuide)
            GuideManager.Inst.EnterGuideOnce(_type == CreatType.hero ? 39 : 40);
    }

    /// <summary>
    /// 引导手指的目标: 该类型第一个空着的布置格子
    /// </summary>
    public Vector3 GetGuide(CreatType _type, int _item)
    {
        if (mapTransform == null)
            return Vector3.zero;
        Transform click = mapTransform.Find("click");
        for (int i = 0; i < click.childCount; i++)
        {
            Transform area = click.GetChild(i);
            // First child in hierarchy order matching the type prefix with no placement; when all
            // are taken the click node's own position is returned, and Vector3.zero without a map.
            if (area.name.StartsWith(_type.ToString()) && !occupyDic.ContainsKey(area.name))
                return area.position;
        }
        return click.position;
    }
    #endregion
}
