/*
 * Runs the AI side of one level: zombies, card heroes, turrets, and roadblocks including the door.
 * DataInit must run first: it resolves the parent transforms, clears the lists, reads spawn points
 * and paths from the map, and builds the door and its blockers. While the state is Run and play is
 * not suspended, Update spawns zombies from CheckpointProp's schedule by elapsed time and then
 * ticks every list. The Creat methods add each new AI to its list, and the Remove methods and
 * ZombiesDie take entries out. ZombiesDie and AddControlZombies then re-check whether the level is
 * cleared, using the shared zombiesGenerateIndex that StartGame resets.
 */
using System.Collections.Generic;
using UnityEngine;

public class CheckpointAIManager
{
    /// <summary>
    /// Static readonly, so the instance is read from Singleton once, when the type is initialised,
    /// and every caller shares it.
    /// </summary>
    public static readonly CheckpointAIManager Inst = Singleton<CheckpointAIManager>.Inst;

    /// <summary>
    /// Read through CheckpointManager on every access, so DataInit's Find calls depend on
    /// CheckpointManager having its aiTransform set first.
    /// </summary>
    public Transform aiTransform { get { return CheckpointManager.Inst.aiTransform; } }
    public Transform aiZomTransform;
    /// <summary>
    /// Update ticks these zombies, and JudgmentClearance needs this list empty before the level can
    /// clear. AddControlZombies moves entries out of it into controlZombies.
    /// </summary>
    private List<AIZombiesCheckoint> zombiesList = new List<AIZombiesCheckoint>(); // 僵尸列表
    /// <summary>
    /// Position in CheckpointProp.Inst.CheckpointZombiesList of the next zombie to spawn. It only
    /// grows here and StartGame resets it to 0. Once it reaches the list's Count, spawning stops
    /// and clearance becomes possible.
    /// </summary>
    private int zombiesGenerateIndex;
    public Dictionary<int, AIZombiesCheckoint[]> bloodZombiesDic = new Dictionary<int, AIZombiesCheckoint[]>(); // 血量百分比对应的僵尸列表
    /// <summary>
    /// These are ticked, paused and exited like zombiesList, but JudgmentClearance does not count
    /// them.
    /// </summary>
    private List<AIZombiesCheckoint> controlZombies = new List<AIZombiesCheckoint>(); // 受控制的僵尸

    /// <summary>
    /// Slot k holds the child named with number k+1 after the underscore, so CreatAIZombie indexes
    /// it with Point - 1.
    /// </summary>
    public Transform[] zombiesBornPoints; // 僵尸出生点
    public List<Transform> LineWayParentNode = new List<Transform>(); // 路线父级节点

    public Transform aiCardTransform;
    private List<AICardHero_Checkpoint> cardHeroList = new List<AICardHero_Checkpoint>(); // 卡片列表
    /// <summary>
    /// Backing field for AtkSpd_heroSkill_fx. Assign through the property so the towers are
    /// refreshed.
    /// </summary>
    private float atkSpd_heroSkill_fx;

    public Transform aiTowerTransform;
    public ProcessState state { get { return CheckpointManager.Inst.GameState; } }
    public float StateTime { get { return CheckpointManager.Inst.StateTime; } }
    /// <summary>
    /// ZombiesGenerated takes timeTime - StateTime as the time elapsed in the current state and
    /// compares it to each entry's Time.
    /// </summary>
    public float timeTime { get { return TimeManager.TimeTime; } }

    public List<AIZombiesCheckoint> ZombiesList { get { return zombiesList; } } // 僵尸列表

    public List<AICardHero_Checkpoint> CardHeroList { get { return cardHeroList; } } // 卡片列表

    private List<HeroSkill_Summon> skillAIList = new List<HeroSkill_Summon>(); // 统计场景存在技能AI
    public List<HeroSkill_Summon> SkillAIList { get { return skillAIList; } }

    public void ChangeSkillStartTime()
    {// 关卡重试
        // Forwards the retry to each card hero. The backward loop stays valid if a hero drops out
        // of the list meanwhile.
        for (int i = cardHeroList.Count - 1; i >= 0; i--)
        {
            cardHeroList[i].ChangeSkillStartTime();
        }
    }

    // 技能加成  锁定Atk用法， atk_heroSkill_atk * dropDownMul	
    public float atk_heroSkill_fx { get; set; }

    /// <summary>
    /// The setter calls TowerAtkInterval, so every tower already in towerList recomputes its
    /// interval at once. Towers created later are not touched by this setter.
    /// </summary>
    public float AtkSpd_heroSkill_fx
    {// 技能加成  攻速    
        get { return atkSpd_heroSkill_fx; }
        set { atkSpd_heroSkill_fx = value; TowerAtkInterval(); }
    }

    public void StartAITower()
    {
        // The chained assignment sets AtkSpd_heroSkill_fx to 0 first, which refreshes the towers,
        // and then sets atk_heroSkill_fx to 0.
        atk_heroSkill_fx = AtkSpd_heroSkill_fx = 0;
    }

    private List<AITower_Checkpoint> towerList = new List<AITower_Checkpoint>();
    public List<AITower_Checkpoint> TowerList { get { return towerList; } }  // 炮塔列表（增加射速倍率）

    /// <summary>
    /// Linear search on mAttr.tableID that returns the first match. If nothing matches it logs an
    /// error and returns null.
    /// </summary>
    public AITower_Checkpoint Get_TowerWithId(int _id)
    {
        for (int i = 0; i < towerList.Count; i++)
        {
            if (towerList[i].mAttr.tableID == _id)
            {
                return towerList[i];
            }
        }
        DebugGame.LogError("传递错误AITower Id " + _id);
        return null;
    }

    public void TowerAtkInterval()
    {
        for (int i = 0; i < towerList.Count; i++)
        {
            towerList[i].AtkInterval();
        }
    }

    private List<AIRoadblockBasic_Checkpoint> roadbackList = new List<AIRoadblockBasic_Checkpoint>();
    public Transform aiRoadbackTransform;
    private Transform doorGenerateLocationTransform;
    private Transform roadblockGenerateLocationTransform;

    public List<AIRoadblockBasic_Checkpoint> RoadbackList { get { return roadbackList; } } // 路障列表

    public void Start()
    {

    }

    // 基础数据初始化
    public void DataInit()
    {
        // Each Find looks only at direct children of aiTransform by exact name, and it leaves the
        // field null if that child is absent.
        aiZomTransform = aiTransform.Find("ZombiesParent");
        aiCardTransform = aiTransform.Find("CardsParent");
        aiTowerTransform = aiTransform.Find("TowerParent");
        aiRoadbackTransform = aiTransform.Find("RoadBackParent");
        doorGenerateLocationTransform = CheckpointManager.Inst.mapTransform.Find("DoorGenerateLocation");
        roadblockGenerateLocationTransform = CheckpointManager.Inst.mapTransform.Find("RoadblockGenerateLocation");

        // The lists are cleared before CreatAIDoor runs, because that call adds the door to
        // roadbackList. Clearing afterwards would drop the door.
        cardHeroList.Clear();
        zombiesList.Clear();
        controlZombies.Clear();
        towerList.Clear();
        roadbackList.Clear();

        // ZombiesDataInit fills the born points and paths that CreatAIZombie and the path display
        // need. ZombieCryClear resets the sound timers so cries start fresh.
        ZombiesDataInit();
        CreatAIDoor();
        ZombieCryClear();
    }

    public void Update()
    {
        // Nothing is spawned or ticked outside the Run state or while CheckpointProp reports
        // suspended, so elapsed-time spawns simply wait.
        if (state == ProcessState.Run && !CheckpointProp.Inst.suspended)
        {
            // Spawning happens before the ticks. A zombie added here lands at the end of
            // zombiesList and gets its first Update in this same frame.
            ZombiesGenerated();
            // Iterating backward lets an entry remove itself, for example by dying through
            // ZombiesDie, without the loop skipping the rest. Entries appended during the loop are
            // not visited until the next frame.
            for (int i = zombiesList.Count - 1; i >= 0; i--)
            {
                zombiesList[i].Update();
            }
            for (int u = controlZombies.Count - 1; u >= 0; u--)
            {
                controlZombies[u].Update();
            }
            for (int i = cardHeroList.Count - 1; i >= 0; i--)
            {
                cardHeroList[i].Update();
            }
            for (int i = towerList.Count - 1; i >= 0; i--)
            {
                towerList[i].Update();
            }
            for (int i = roadbackList.Count - 1; i >= 0; i--)
            {
                roadbackList[i].Update();
            }
            UpdateZombieCry();
        }
    }
    /// <summary>
    /// The pause flag goes to zombies, controlled zombies, heroes and towers. Roadblocks are not
    /// given it.
    /// </summary>
    public void StopAI(bool _isPasue)
    {
        for (int i = zombiesList.Count - 1; i >= 0; i--)
        {
            zombiesList[i].AnimPasue(_isPasue);
        }
        for (int u = controlZombies.Count - 1; u >= 0; u--)
        {
            controlZombies[u].AnimPasue(_isPasue);
        }
        for (int i = cardHeroList.Count - 1; i >= 0; i--)
        {
            cardHeroList[i].AnimPasue(_isPasue);
        }
        for (int i = towerList.Count - 1; i >= 0; i--)
        {
            towerList[i].AnimPasue(_isPasue);
        }
    }

    // 退出预备
    public void ExitPre()
    {
        // The pre-exit step covers only the zombie lists and the card heroes.
        for (int i = zombiesList.Count - 1; i >= 0; i--)
        {
            zombiesList[i].ExitPre();
        }
        for (int u = controlZombies.Count - 1; u >= 0; u--)
        {
            controlZombies[u].ExitPre();
        }
        for (int i = cardHeroList.Count - 1; i >= 0; i--)
        {
            cardHeroList[i].ExitPre();
        }
    }

    // 退出Ai
    public void Exit()
    {
        // Each entry's Exit runs, walking backward so self-removal is tolerated. Afterwards the
        // checkpoint pool releases everything and damage popups are recycled. The lists themselves
        // are emptied on the next DataInit.
        for (int i = zombiesList.Count - 1; i >= 0; i--)
        {
            zombiesList[i].Exit();
        }
        for (int u = controlZombies.Count - 1; u >= 0; u--)
        {
            controlZombies[u].Exit();
        }
        for (int i = cardHeroList.Count - 1; i >= 0; i--)
        {
            cardHeroList[i].Exit();
        }
        for (int i = towerList.Count - 1; i >= 0; i--)
        {
            towerList[i].Exit();
        }
        for (int i = roadbackList.Count - 1; i >= 0; i--)
        {
            roadbackList[i].Exit();
        }

        ObjectPoolCheckpoint.GetInstance().RemoveAll();

        UIProp.Inst.RecycleCheckAllDamage();
    }


    // 关卡开始
    public void StartGame()
    {
        // Heroes start first, then colliders are switched on, tower skill bonuses reset to 0, and
        // the spawn schedule restarts from its first entry.
        for (int i = CardHeroList.Count - 1; i >= 0; i--)
        {
            CardHeroList[i].StartGame();
        }
        ControlSwitchCol(true);//开启物理碰撞触发脚本
        StartAITower();
        zombiesGenerateIndex = 0;
    }

    /// <summary>
    /// Applies to the Tran of every hero, tower and roadblock. Zombies are not included.
    /// </summary>
    public void ControlSwitchCol(bool _isOpen)
    {
        DebugGame.LogError("控制刚体" + _isOpen);

        for (int i = CardHeroList.Count - 1; i >= 0; i--)
        {
            GameProp.Inst.ControlSwitchCol(CardHeroList[i].Tran, _isOpen);
        }

        for (int i = TowerList.Count - 1; i >= 0; i--)
        {
            GameProp.Inst.ControlSwitchCol(TowerList[i].Tran, _isOpen);
        }
        for (int i = RoadbackList.Count - 1; i >= 0; i--)
        {
            GameProp.Inst.ControlSwitchCol(RoadbackList[i].Tran, _isOpen);
        }
    }

    // 拆卸
    public void ReplaceSpecifiedID(CheckpointManager.CreatType _type, int _id)
    {
        // For a roadblock, any entry with this InitialID whose type IsRoadblockRemove rejects
        // makes the call return before anything is counted or removed. This applies to the door
        // and the UntractableObstacle blockers.
        if (_type == CheckpointManager.CreatType.roadblock)
        {
            // 不可拆卸的路障直接返回
            foreach (var road in RoadbackList)
            {
                if (road.InitialID == _id)
                {
                    if (!IsRoadblockRemove(road.AIRoadblockEnum))
                    {
                        return;
                    }
                }
            }
        }
        // The battle count is adjusted before the matching entity exits, with false as its flag.
        CheckpointProp.Inst.NumberBattleControl(_type, _id,false);

        switch (_type)
        {
            case CheckpointManager.CreatType.turret:
                // Only the first tower with a matching InitialID exits. Breaking right after Exit
                // means the enumerator is never advanced again, so it stays valid even if Exit
                // takes the entry out of the list.
                foreach (var tower in TowerList)
                {
                    if (tower.InitialID == _id)
                    {
                        tower.Exit();
                        break;
                    }
                }
                break;

            case CheckpointManager.CreatType.roadblock:
                // Same first-match-then-break pattern as the turret case, so a roadblock removing
                // itself during Exit does not invalidate the foreach.
                foreach (AIRoadblockBasic_Checkpoint road in RoadbackList)
                {
                    if (road.InitialID == _id)
                    {
                        DebugGame.Log(_id);

                        road.Exit();
                        break;
                    }
                }

                break;

            case CheckpointManager.CreatType.hero:
                foreach (var card in CardHeroList)
                {
                    if (card.InitialID == _id)
                    {
                        card.Exit();
                        break;
                    }
                }
                break;

            default:
                break;
        }
        
        // The UI tips refresh is sent whether or not a matching entity was found.
        GlobalNotifier.Notify(EventProp.UICheckPointEvent.Name, new EventProp.UICheckPointEvent((int)EventProp.CheckPointEnum.UpdateInstrumentTips));
    }
    
    public bool IsRoadblockRemove(AIRoadblockEnum _enum)
    {// 判断条件
        // Only Draggable, Mines and SpeedBumps count as removable. Door, UntractableObstacle and
        // any other type return false.
        return _enum == AIRoadblockEnum.Draggable
            || _enum == AIRoadblockEnum.Mines
            || _enum == AIRoadblockEnum.SpeedBumps;
    }

    public GameObject CreatLevelClick(Transform _parent, GameTag _tag, int _currentID, int _layer, int _line, int _row)
    {
        GameObject clickObj = GameProp.Inst.ABCreatObj("levelClick", ABProjectEnum.resource_prefab_other);
        clickObj.tag = _tag.ToString();
        clickObj.name = _currentID + "," + _layer + "," + _line + "," + _row;
        DebugGame.LogError(clickObj.tag);

        clickObj.transform.SetParent(_parent);
        // Local zero puts the click object exactly on the parent's origin.
        clickObj.transform.localPosition = Vector3.zero;

        return clickObj;
    }

    public void SkillDodge_46(float _dodge)
    {// 卡牌闪避
        DebugGame.Log("全局闪避   " + _dodge);

        // Only heroes and roadblocks present at call time get the dodge value. Towers, zombies and
        // anything created afterwards keep their own value.
        for (int i = cardHeroList.Count - 1; i >= 0; i--)
        {
            cardHeroList[i].skill_dodge_46 = _dodge;
        }

        for (int i = roadbackList.Count - 1; i >= 0; i--)
        {
            roadbackList[i].skill_dodge_46 = _dodge;
        }
    }


    #region 僵尸相关

    private void ZombiesDataInit()
    {
        // The array is sized by child count and each child is placed by the number after its first
        // underscore. For example, "born_3" lands in slot 2. A name without a numeric part there
        // makes int.Parse throw, and a number outside 1..childCount is out of range. Any slot left
        // unfilled stays null.
        Transform bornParent = CheckpointManager.Inst.mapTransform.Find("born");
        zombiesBornPoints = new Transform[bornParent.childCount];
        foreach (Transform bornPoint in bornParent)
        {
            int index = int.Parse(bornPoint.name.Split('_')[1]);
            zombiesBornPoints[index - 1] = bornPoint;
        }
        
        LineWayParentNode.Clear();
        Transform pathParent = CheckpointManager.Inst.mapTransform.Find("path");
        // Probes road_1 up to road_N, where N is the number of children, and skips any gap. With
        // children road_1 and road_3, N is 2, so only road_1 is added.
        for (int i = 1; i <= pathParent.childCount; i++)
        {
            if (pathParent.Find("road_" + i) != null)
            {
                Transform wayParent = pathParent.Find("road_" + i);
                LineWayParentNode.Add(wayParent);
            }
        }

        // The display markers come from a pathshow node that sits beside path under the same
        // parent.
        ZombiesLoadShow(pathParent.parent.Find("pathshow"));
    }

    private void ZombiesLoadShow(Transform _path)
    {
        // Creates one moveShow object under aiTransform per marker, and its CyclicDisplayShow
        // component is born on that marker.
        foreach (Transform show in _path)
        {

            Transform moveshow = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_other_checkpoint, "moveShow", true).transform;
            moveshow.SetParent(this.aiTransform);
            moveshow.gameObject.AddComponent<CyclicDisplayShow>().Born(show);
        }

    }

    public void ZombiesCloseShow()
    {
        // Finds the markers by the exact name moveShow among the direct children of aiTransform,
        // and only deactivates them.
        foreach (Transform show in this.aiTransform)
        {
            if ("moveShow" == show.name)
            {
                show.gameObject.SetActive(false);
            }
        }
    }



    private void ZombiesGenerated()
    {
        // At most one zombie is spawned per frame, and only the entry at the current index is
        // checked. For example, with two entries at Time 0, the first spawns this frame and the
        // second the next. An entry with a smaller Time that sits later in the list waits behind
        // earlier ones.
        if (zombiesGenerateIndex < CheckpointProp.Inst.CheckpointZombiesList.Count)
        {
            CheckpointZombieman zombieman = CheckpointProp.Inst.CheckpointZombiesList[zombiesGenerateIndex];
            if (timeTime - StateTime >= zombieman.Time)
            {
                AIZombiesCheckoint zombie = CreatAIZombie(zombieman);
                // Builds a name from the zombie's type id and its spawn index, for example
                // 丧尸ID_5_4 for type 5 spawned fifth.
                zombie.names.name = "丧尸ID_" + zombieman.ZombiemanID + "_" + zombiesGenerateIndex;

                zombiesGenerateIndex++;

                // Only zombies with a positive Type are reported for the first-appearance check.
                if (zombie.Type > 0)
                {
                    AIManager.Inst.IsZombieFirstAppear(zombieman.ZombiemanID);
                }
            }
        }
    }
    // 创建僵尸基础
    public AIZombiesCheckoint CreatAIZombie(CheckpointZombieman _zombiemanData)
    {
        // Point is 1-based, so 0 or a value above the number of born points is out of range.
        Transform tran = zombiesBornPoints[_zombiemanData.Point - 1]; // 出生
        Vector3 initPosition = Vector3.one * 100;
        Vector3 bornRotate = Vector3.zero;
        // Spreads spawns at one point randomly by up to 2 units on x and z. The y position comes
        // from the born point, or from the (100,100,100) fallback if its slot is null.
        Vector3 rangePosition = new Vector3(Random.Range(-2.0f, 2.0f), 0, Random.Range(-2.0f, 2.0f));
        if (tran != null)
        {
            initPosition = new Vector3(tran.position.x, tran.position.y, tran.position.z);
        }
        return GetAIZombie(initPosition + rangePosition, bornRotate, _zombiemanData);
    }
    // 创建僵尸（瞬间达到）
    public void CreatAIZombie(int _id, Transform _tran)
    {
        // 新生的出生延迟
        SeqCallback sq = new SeqCallback();
        // The zombie appears after a 2-second delay. The data lookup and the read of _tran happen
        // when the callback fires, so the transform must still exist then.
        sq.GetSeq(2.0f, () =>
          {
              CheckpointZombieman zombieData = CheckpointZombiemanReader.Lookup(_id);
              Vector3 initPosition = _tran.position;
              Vector3 initAnlge = DAnalysisMethod.Inst.GetInspectorRotationValueMethod(_tran);

              AIZombiesCheckoint zombie = GetAIZombie(initPosition, initAnlge, zombieData);
              // Unlike the scheduled spawn path, this zombie gets FindFinish called right after it
              // is created.
              zombie.FindFinish();
          });
    }
    // 得到僵尸
    private AIZombiesCheckoint GetAIZombie(Vector3 _bornPos, Vector3 _rotate, CheckpointZombieman _zombiemanData)
    {
        int id = _zombiemanData.ZombiemanID; // 类型
        // Takes a pooled object whose prefab name is "zombie" plus the id that AIManager maps this
        // type to.
        GameObject obj = ObjectPoolCheckpoint.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_zombie, "zombie" + AIManager.Inst.GetZombieID(id));
        obj.transform.SetParent(aiZomTransform);
        obj.transform.position = _bornPos;
        obj.transform.rotation = Quaternion.Euler(_rotate);

        AIZombiesCheckoint ai = new AIZombiesCheckoint(); // 本地计算僵尸类
        ai.InitData(_zombiemanData, false); // 初始化僵尸数据
        // SkillID is stored as text and must parse as an integer, or int.Parse throws. Only
        // zombies whose skill equals the 蚁后 value get a summon point.
        if (int.Parse(TZombiemanReader.Lookup(id).SkillID) == (int)AIZombiesSkillEnum.Summons_lbac.蚁后)
        {
            //蚁后
            Transform summonPoint = obj.transform.Find("summonPoint");
            // A pooled object may already carry the summon point as a child from an earlier use.
            // Only when it is missing is a new one taken from ObjectPool and named so the next
            // Find succeeds.
            if (summonPoint == null)
            {
                summonPoint = ObjectPool.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_zombie, "summonPoint").transform;
                summonPoint.name = "summonPoint";
            }
            ai.summonPoint = summonPoint;
            ai.summonPoint.SetParent(obj.transform);
            ai.summonPoint.localPosition = Vector3.zero;
            ai.summonPoint.rotation = Quaternion.Euler(Vector3.one);
            // The summon point records the born point this zombie came from.
            ai.bornAt = _zombiemanData.Point;
        }

        // Born attaches the object before BornBuffer applies the starting buffer, which receives
        // Strength as both of its first two arguments.
        ai.Born(obj.transform, id); // 赋值物体并出生
        //僵尸创建时自带多层的血瓶
        ai.BornBuffer(_zombiemanData.Strength, _zombiemanData.Strength, _zombiemanData.ID);

        zombiesList.Add(ai); // 添加僵尸管理列表

        return ai;
    }
    // 继承方法丧尸（继承父级的血量）
    public AIZombiesCheckoint CreatAIZombie(int _state, int _id, Vector3 _parentPos, CheckpointZombieman _zombiemanData, GameObject _obj = null)
    {
        Vector3 rotate = Vector3.zero;
        if (_obj == null)
        {
            _obj = ObjectPoolCheckpoint.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_zombie, "zombie" + AIManager.Inst.GetZombieID(_id));
        }
        _obj.transform.SetParent(aiZomTransform);
        _obj.transform.rotation = Quaternion.Euler(rotate);

        AIZombiesCheckoint ai = new AIZombiesCheckoint(); // 本地计算僵尸类
        if (int.Parse(TZombiemanReader.Lookup(_id).SkillID) == (int)AIZombiesSkillEnum.Summons_lbac.蚁后)
        {
            //蚁后
            Transform summonPoint = _obj.transform.Find("summonPoint");
            if (summonPoint == null)
            {
                summonPoint = ObjectPool.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_zombie, "summonPoint").transform;
                summonPoint.name = "summonPoint";
            }
            ai.summonPoint = summonPoint;
            ai.summonPoint.SetParent(_obj.transform);
            ai.summonPoint.localPosition = Vector3.zero;
            ai.summonPoint.rotation = Quaternion.Euler(Vector3.one);
            ai.bornAt = _state;
        }
        ai.InitData(_zombiemanData, true); // 初始化僵尸数据
        ai.Born(_obj.transform, _id); // 赋值物体并出生
        //僵尸创建时自带多层的血瓶
        ai.BornBuffer(_zombiemanData.Strength, _zombiemanData.Strength, _zombiemanData.ID);

        ai.FindFinish();

        zombiesList.Add(ai); // 添加僵尸管理列表

        return ai;
    }

    // 分裂的丧尸 
    public AIZombiesCheckoint CreatAIZombieFission(int _id, Transform _other, CheckpointZombieman _zombiemanData)
    {
        // Tries 0.3 units to the left of the parent and falls back to the parent's own position
        // when AIManager reports that point outside the region.
        Vector3 rang = _other.position + Vector3.left * 0.3f;
        if (!AIManager.Inst.IsWithinRegion(rang))
        {
            rang = _other.position;
        }
        // The split zombie copies the parent's inspector rotation.
        Vector3 rotate = DAnalysisMethod.Inst.GetInspectorRotationValueMethod(_other); // 自身旋转
        GameObject obj = ObjectPoolCheckpoint.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_zombie, "zombie" + AIManager.Inst.GetZombieID(_id));
        obj.transform.SetParent(aiZomTransform);
        obj.transform.position = rang;
        obj.transform.rotation = Quaternion.Euler(rotate);

        AIZombiesCheckoint ai = new AIZombiesCheckoint(); // 本地计算僵尸类
        ai.InitData(_zombiemanData, true); // 初始化僵尸数据
        ai.Born(obj.transform, _id); // 赋值物体并出生
        //僵尸创建时自带多层的血瓶
        ai.BornBuffer(_zombiemanData.Strength, _zombiemanData.Strength, _zombiemanData.ID);

        ai.FindFinish();

        zombiesList.Add(ai); // 添加僵尸管理列表

        return ai;
    }

    public void AddControlZombies(AIZombiesCheckoint _ai)
    {
        // Moves the zombie from zombiesList to controlZombies without duplicating it. The
        // clearance check then runs because zombiesList may now be empty.
        if (zombiesList.Contains(_ai))
        {
            zombiesList.Remove(_ai);
        }
        if (!controlZombies.Contains(_ai))
        {
            controlZombies.Add(_ai);
        }

        JudgmentClearance();
    }

    // 僵尸死亡
    public void ZombiesDie(AIZombiesCheckoint _ai)
    {
        // Removes the zombie from whichever list holds it. For a zombie with isCalled set,
        // CheckpointProp is not told about the death.
        if (zombiesList.Contains(_ai))
        {
            zombiesList.Remove(_ai);
        }
        if (controlZombies.Contains(_ai))
        {
            controlZombies.Remove(_ai);
        }
        if (!_ai.isCalled)
        {
            CheckpointProp.Inst.ZombieDie();
        }

        JudgmentClearance();

        _ai = null;

    }

    private void JudgmentClearance()
    {
        // Clearance fires only when every condition holds: the state is not End, the target number
        // is at or below 0, every scheduled zombie has spawned, play is not suspended, and the
        // shared instance's zombiesList is empty. It is checked only from AddControlZombies and
        // ZombiesDie, not every frame.
        if (state != ProcessState.End && CheckpointProp.Inst.ZombiesTargetNumber <= 0 
            && zombiesGenerateIndex >= CheckpointProp.Inst.CheckpointZombiesList.Count
            && !CheckpointProp.Inst.suspended
            && Inst.zombiesList.Count == 0
            )
        {// 结算连接 
            CheckpointManager.Inst.CustomsClearanceJudge(true, false);
        }
    }

    /// <summary>
    /// Five independent cry channels, each with its own last-play time and random wait.
    /// </summary>
    private float[] zombieCryStartTimes = new float[5];
    private float[] zombieCryIntervalTimes = new float[5];

    private void ZombieCryClear()
    {
        for (int i = 0; i < 5; i++) 
        {
            zombieCryStartTimes[i] = 0;
            zombieCryIntervalTimes[i] = 0;
        } 
    }

    private void UpdateZombieCry()
    {
        // Uses one channel per five zombies, capped at 5, and at least 1 while any zombie is
        // alive. For example, 3 zombies give 0, raised to 1; 12 give 2; 40 give 8, capped to 5.
        int count = System.Math.Min((int)(zombiesList.Count * 0.2f), 5); 
        if (count == 0 && zombiesList.Count > 0)
        {
            count = 1;
        }
        for (int i = 0; i < count; i++)
        {
            // A channel plays once its random wait has passed since its last play. After
            // ZombieCryClear both values are 0, so a newly used channel plays at once.
            if (TimeManager.TimeTime - zombieCryStartTimes[i] >= zombieCryIntervalTimes[i])
            {
                PlayZombieCry(i);
            }
        }
    }

    private void PlayZombieCry(int index)
    {
        // Reschedules this channel with a fresh wait of 5 to 10 seconds before picking a sound.
        zombieCryStartTimes[index] = TimeManager.TimeTime; 
        zombieCryIntervalTimes[index] = Random.Range(5f, 10f);
        SoundEffect soundType = SoundEffect.ZombieCryOne;
        // The integer Random.Range excludes its upper bound, so it yields 0, 1 or 2, one for each
        // cry sound.
        switch(Random.Range(0, 3))
        {
            case 0:
            soundType = SoundEffect.ZombieCryOne;
            break;
            case 1:
            soundType = SoundEffect.ZombieCryTwo;
            break;
            case 2:
            soundType = SoundEffect.ZombieCryThree;
            break;
        }
        SoundManager.Inst.PlayLevelSpecialAmbientSound(soundType);
    }

    #endregion


    #region 卡牌相关
    /// <summary>
    /// 生成卡片英雄
    /// </summary>
    public GameObject CreatHero(int _cardId, Vector3 _initialPosition, out AIBase ai, CheckpointManager.OccupyGrid _occupyGrid = null)
    {
        AICardHero_Checkpoint aiHero = null;
        // Returns null with ai set to null when the card id has no card data. Otherwise it creates
        // the hero and applies that data through Upgrade.
        HeroAttribute card_data = CheckpointProp.Inst.GetCardData(_cardId);
        if (card_data == null)
        {
            ai = null;
            return null;
        }
        aiHero = CreatAICardHero(_cardId, _initialPosition, _occupyGrid);
        aiHero.Upgrade(card_data);
        ai = aiHero;
        return aiHero.Tran.gameObject;
    }

    // 创建卡片英雄
    public AICardHero_Checkpoint CreatAICardHero(int _id, Vector3 _initialPosition, CheckpointManager.OccupyGrid _occupyGrid = null)
    {
        // key keeps the original card id for InitData, while _id is replaced by the card data's ID
        // to pick the prefab. A card id that GetCardData cannot resolve fails here, so callers
        // other than CreatHero must pass a valid one.
        int key = _id;
        _id = CheckpointProp.Inst.GetCardData(_id).ID; // 替换TId
        DebugGame.LogError("创建卡牌英雄:" + _id);

        GameObject obj = GetCardHeroObj(_id);
        obj.transform.SetParent(aiCardTransform); // 根节点
        obj.transform.position = _initialPosition;
        obj.transform.rotation = Quaternion.Euler(new Vector3(0, -28.6f, 0));

        AICardHero_Checkpoint ai = new AICardHero_Checkpoint(); // 卡片类
        ai.InitData(key, _occupyGrid);
        ai.Born(obj.transform, _id); // 赋值物体并出生

        // Registering the hero here makes Update, StopAI, Exit and ControlSwitchCol include it.
        cardHeroList.Add(ai); // 添加卡片管理
        return ai;
    }

    public void AddCardHero(HeroSkill_Summon _ai)
    {
    }

    /// <summary>
    /// Builds a new list on each call, holding every hero whose Fun equals _fun and cast to
    /// AICardHero. The list is empty when none match.
    /// </summary>
    public List<AICardHero> GetAttackTypeCards(int _fun)
    {// 获取具有某功能的英雄集合
        List<AICardHero> result = new List<AICardHero>();
        for (int i = 0; i < cardHeroList.Count; i++)
        {
            if (cardHeroList[i].Fun == _fun)
            {
                result.Add((AICardHero)cardHeroList[i]);
            }
        }
        return result;
    }

    public GameObject GetCardHeroObj(int _id)
    {
        return GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_human_card, "cardHero" + _id, true);
    }

    // 移除卡片
    public void RemoveAICard(AICardHero_Checkpoint _aiCard)
    {
        // Does nothing if the card is not in the list.
        cardHeroList.Remove(_aiCard);
        _aiCard = null;
    }
    #endregion


    #region 炮塔相关

    public GameObject GetTurretObj(int _aiID)
    {
        // The model's asset name comes from the table's Resources1 column.
        string name = TRoomcontentReader.Lookup(_aiID).Resources1;
        GameObject towerObj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_instrument, name, true);
        towerObj.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        // The model is wrapped under a towerCol object at local zero, and that wrapper is what
        // gets returned and positioned.
        GameObject towerParent = GameProp.Inst.ABCreatObj("towerCol", ABProjectEnum.resource_other_checkpoint);
        towerObj.transform.SetParent(towerParent.transform);
        towerObj.transform.localPosition = Vector3.zero;

        return towerParent;
    }

    // 生成炮塔 
    public GameObject CreatAITurret(int _id, Vector3 _initialPosition, out AIBase ai, int _line = 0, int _row = 0, int _layer = 0, CheckpointManager.OccupyGrid _occupyGrid = null, Transform baseTran = null, string _baseName = "")
    {
        ai = null;
        // _id is used as an index into AITowerList. When it is past the end, the method returns
        // null with ai null.
        if (CheckpointProp.Inst.AITowerList.Count <= _id)
            return null;
        AITowerAttribute tower = CheckpointProp.Inst.GetAITowerData(_id); // 炮塔属性

        int towerId = tower.tableID;
        DebugGame.LogError("创建炮塔:" + towerId);

        GameObject towerObj = GetTurretObj(towerId); // 物体
        towerObj.transform.SetParent(aiTowerTransform);
        // Appends the index and the table id to the wrapper's name. For example, index 2 with
        // table id 301 adds ",2,301".
        towerObj.name = towerObj.name + "," + _id + "," + tower.tableID;

        towerObj.transform.position = _initialPosition;
        // Only the wrapper root gets layer 9. Child objects keep their own layer.
        towerObj.layer = 9;

        AITower_Checkpoint aiTower = new AITower_Checkpoint(); // 炮塔类
        // The tower is born on its transform before InitData gives it its attributes and grid
        // placement.
        aiTower.Born(towerObj.transform, _id);
        aiTower.InitData(tower, _id, _line, _row, _layer, _occupyGrid, _baseName);
        ai = aiTower;

        towerList.Add(aiTower);
        return towerObj;
    }

    // 升级炮塔
    public void UpgradeAITurret(int _towerIndex, int _is1)
    {
        // Looks the tower up by table id. The cost is read at the current level and charged before
        // Upgrade_Level raises it.
        AITower_Checkpoint tower = Inst.Get_TowerWithId(_towerIndex);
        float cost = tower.GetCost(_is1);
        CheckpointProp.Inst.CostMoney(cost, true);
        tower.Upgrade_Level(_is1);
    }

    public void RemoveAITurret(AITower_Checkpoint _aiTower)
    {
        towerList.Remove(_aiTower);
    }
    #endregion


    #region 路障相关

    public GameObject GetRoadbackObj(AIRoadblockEnum _type)
    {
        // Roadblock prefabs are named by the enum's integer value.
        return GameProp.Inst.ABCreatObj(((int)_type).ToString(), ABProjectEnum.resource_other_checkpoint);
    }

    // 创建门
    public void CreatAIDoor()
    {
        Transform parent = null;
        // An empty door location gets a freshly loaded Door prefab. Otherwise the existing first
        // child is moved out and used as the door.
        if (doorGenerateLocationTransform.childCount == 0)
        {
            parent = GetRoadbackObj(AIRoadblockEnum.Door).transform;
        }
        else
        {
            parent = doorGenerateLocationTransform.GetChild(0);
        }
        parent.SetParent(aiRoadbackTransform, false);
        parent.position = doorGenerateLocationTransform.position;
        // This check runs after the SetParent above. A location that held exactly one child now
        // reports zero, so both the single-child case and the empty case copy the location's
        // rotation. Only when two or more children were present is the rotation zeroed.
        if (doorGenerateLocationTransform.childCount == 0)
        {
            parent.rotation = doorGenerateLocationTransform.rotation;
        }
        else
        {
            parent.rotation = Quaternion.Euler(Vector3.zero);
        }

        aiDoor = new AIDoor_Checkpoint();
        aiDoor.Born(parent, 0);

        // Looks for one plank per child of the door, named DoorPlank0 up to DoorPlank(n-1). Each
        // plank is linked to aiDoor before it is born, and none is added to roadbackList.
        for (int j = 0; j < parent.childCount; j++)
        {
            Transform tran = parent.Find("DoorPlank" + j);
            AIDoorPlank_Checkpoint aiPlank = new AIDoorPlank_Checkpoint();
            aiPlank.Init(aiDoor);
            aiPlank.Born(tran, 0);
        }

        // Adding the door makes it tick and exit with the other roadblocks. Its Hp then sizes the
        // blockers below.
        roadbackList.Add(aiDoor);

        //依据门的血量：创建阻挡物
        CreatAIRoadblock(aiDoor.Hp);
    }

    // 创建不可拆解的阻挡物
    public void CreatAIRoadblock(float _hp)
    {
        // Does nothing if the location is missing or has no children.
        if (roadblockGenerateLocationTransform == null || roadblockGenerateLocationTransform.childCount == 0)
        {
            return;
        }
        foreach (Transform tran in roadblockGenerateLocationTransform.transform)
        {
            //创建一个名叫UntractableObstacle的路障小障，障碍物等	
            AIRoadblockBasic_Checkpoint aiRoadblock = AddAIRoadback(AIRoadblockEnum.UntractableObstacle, tran, int.MaxValue, null);
            (aiRoadblock as AIRoadblock_Checkpoint).ResetHp(_hp * 0.2f);
        }
    }

    public AIDoor_Checkpoint aiDoor;

    // 生成路障a
    public GameObject CreatAIRoadback(int _id, Vector3 _initialPosition, out AIBase _ai, CheckpointManager.OccupyGrid _occupyGrid = null, Transform _baseTran = null)
    {
        AIRoadblockEnum roadbackId = CheckpointProp.Inst.GetAIRoadbackData(_id).type; // 路障属性
        DebugGame.LogError("创建路障:" + roadbackId);

        GameObject obj = GetRoadbackObj(roadbackId); // 物体
        obj.transform.SetParent(aiRoadbackTransform); // 根节点

        // Half the first child's x scale is the probe distance for all four directions.
        Vector3 scale = obj.transform.GetChild(0).localScale;
        DebugGame.Log(scale);

        // Each probe that lands on the required surface adds nothing, and each miss shifts the
        // position back by that probe's vector. For example, with scale.x 2, a missed left probe
        // adds 1 unit right. If both left and right miss, their shifts cancel.
        Vector3 offset = GetMigration(_initialPosition, Vector3.left * scale.x * 0.5f);
        offset += GetMigration(_initialPosition, Vector3.right * scale.x * 0.5f);
        offset += GetMigration(_initialPosition, Vector3.forward * scale.x * 0.5f);
        offset += GetMigration(_initialPosition, -Vector3.forward * scale.x * 0.5f);


        _initialPosition += offset;
        obj.transform.position = _initialPosition;
        // With a base transform only its yaw is copied. Otherwise the rotation is zero.
        Vector3 rotation = _baseTran == null ? Vector3.zero : new Vector3(0, _baseTran.rotation.eulerAngles.y, 0);
        obj.transform.rotation = Quaternion.Euler(rotation);
        _ai = AddAIRoadback(roadbackId, obj.transform, _id, _occupyGrid); // 创建路障类
        return obj;
    }

    private Vector3 GetMigration(Vector3 _pos, Vector3 _disVe)
    {
        // The ray starts 0.25 above the probe point and reaches 0.5 down, so it finds surfaces
        // within 0.25 of the point's height. The " (Instance)" suffix appears because Unity names
        // material copies made by renderer.material that way.
        if (Physics.Raycast(_pos + _disVe + Vector3.up * 0.25f, -Vector3.up, out RaycastHit hit, 0.5f))
        {
            if (hit.transform.GetComponent<MeshRenderer>().material.name == "can (Instance)")
            {
                return Vector3.zero;
            }
        }
        // A miss, or a hit on any other material, pushes back toward the centre by the probe
        // vector.
        return -_disVe;
    }

    private void BeyondRecoveryRules(GameObject _obj, Vector3 _initialPosition, Transform _baseTran)
    {
        _baseTran = null;
    }

    public AIRoadblockBasic_Checkpoint AddAIRoadback(AIRoadblockEnum _rType, Transform _tran, int _currentID, CheckpointManager.OccupyGrid _occupyGrid)
    {
        AIRoadblockBasic_Checkpoint ai = null;
        // Draggable and UntractableObstacle share one class, Mines and SpeedBumps get their own,
        // and any other type, such as the door, falls to the basic class.
        switch (_rType)
        {
            case AIRoadblockEnum.Draggable:
            case AIRoadblockEnum.UntractableObstacle:
                ai = new AIRoadblock_Checkpoint();
                break;
            case AIRoadblockEnum.Mines:        //炸弹
                ai = new AIExplosiveMines();
                break;
            case AIRoadblockEnum.SpeedBumps:   //减速带
                ai = new AISpeedBumps();
                break;
            default:
                ai = new AIRoadblockBasic_Checkpoint();
                break;
        }
        // Born runs before InItData, and the entry joins roadbackList so it is ticked, exited and
        // searched by ReplaceSpecifiedID.
        ai.Born(_tran, _currentID);
        ai.InItData(_occupyGrid, _rType);
        roadbackList.Add(ai); // 添加路障管理
        return ai;
    }

    // 移除路障
    public void RemoveAIRoadback(AIRoadblockBasic_Checkpoint _aIRoad)
    {
        // Does nothing if the roadblock is not in the list.
        roadbackList.Remove(_aIRoad);
    }
    #endregion
}
