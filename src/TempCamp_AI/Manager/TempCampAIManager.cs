/*
 * Runs the temp camp battle: facilities (towers and one door plank), hero cards placed on
 * coordinate slots, zombies spawned from a per-level schedule, support cars, roadblocks and
 * ambient zombie cries. Start loads card data and the spawn schedule and deploys the saved card
 * slots; StartGame resets per-round state and re-activates every saved card. Update is called
 * every frame and branches on the shared game state: Prepare spawns and moves cars, Run updates
 * cards, spawns zombies, updates unlocked facilities and plays cries, and zombies update in any
 * state while not suspended. Tower strength totals are recomputed whenever a facility is created,
 * or a non-door facility is unlocked or upgraded, and every card's stats are refreshed afterwards.
 * ExitGame, ExitGameTwo and Exit tear the battle down, Exit being the only one that also empties
 * the tracked lists and facilities.
 */
using UnityEngine;
using System.Collections.Generic;



public class TempCampAIManager
{
    /// <summary>
    /// Shared instance taken from Singleton&lt;TempCampAIManager&gt;.Inst; StartGame itself goes
    /// through this field for CardActive and GetDoor.
    /// </summary>
    public static readonly TempCampAIManager Inst = Singleton<TempCampAIManager>.Inst;

    /// <summary>
    /// Level index row looked up in Start and StartGame; its StartID to EndID range bounds the
    /// zombie rows scanned by UpdateCheckpointZombiesList, and a null row leaves the spawn schedule
    /// empty.
    /// </summary>
    TempcampIndex tempcampIndex;

    /// <summary>
    /// Slot index to the card hero standing there; when a card is moved or taken down its slot
    /// keeps the key with a null value, so readers must check for null.
    /// </summary>
    private Dictionary<int, AICardHero_TempCamp> cardInfoDic = new Dictionary<int, AICardHero_TempCamp>();


    /// <summary>
    /// Every deployed card hero; GenerateCardHero adds, CardDownarray removes, and Update and
    /// RefreshCardStats walk it.
    /// </summary>
    private List<AICardHero_TempCamp> cardHeroList = new List<AICardHero_TempCamp>();
    /// <summary>
    /// Copy of the possessed hero attributes made in Start and sorted through CardManage; null
    /// until Start runs.
    /// </summary>
    private List<HeroAttribute> cardHeroDatas;

    /// <summary>
    /// Spawn schedule for the current level in table order, consumed one entry at a time by
    /// ZombiesGenerated through zombiesGenerateIndex.
    /// </summary>
    private List<TempcampZombie> zombiesStartList = new List<TempcampZombie>();
    /// <summary>
    /// Live zombies; each creation path appends here and ZombiesDie removes.
    /// </summary>
    private List<AIZombies_TempCamp> zombiesList = new List<AIZombies_TempCamp>();

    /// <summary>
    /// Paused and resumed by StopAI along with zombiesList, and cleared of a zombie by ZombiesDie.
    /// </summary>
    private List<AIZombies_TempCamp> controlZombies = new List<AIZombies_TempCamp>();
    
    /// <summary>
    /// Summoned objects; StartGame empties the list and both exit methods deactivate each entry.
    /// </summary>
    public List<GameObject> zombiesSummons = new List<GameObject>();

    /// <summary>
    /// Index in zombiesStartList of the next zombie to spawn; StartGame sets it back to 0.
    /// </summary>
    private int zombiesGenerateIndex = 0;

    /// <summary>
    /// Every facility keyed by its attribute object; all position lookups scan it linearly, and
    /// UnlockAIInstrument and UpAIInstrument index it, so the attribute they receive must be a key
    /// from here, for example one returned by GetInstrumentAttr.
    /// </summary>
    Dictionary<AIInstrument_Tempcamp_Attr, AIInstrument> allAIInstrumentDic = new Dictionary<AIInstrument_Tempcamp_Attr, AIInstrument>();
    List<AITower_TempCamp> tempcamp_towers;

    List<AIZombies_TempCamp> checkpointZombiesList;

    /// <summary>
    /// Scratch list of per-facility strengths, rebuilt by UpdateMaxTowerStrength and then sorted in
    /// place by RefreshTotalTowerStrengthSpecial.
    /// </summary>
    List<float> towerStrengths = new List<float>();

    /// <summary>
    /// UpdateMaxTowerStrength only raises this through Mathf.Max and does not reset it, so it holds
    /// the highest single strength computed since construction.
    /// </summary>
    float maxTowerStrength = 0;
    public float MaxTowerStrength
    {
        get { return maxTowerStrength; }
    }

    /// <summary>
    /// Plain sum of the strengths of all unlocked non-door facilities.
    /// </summary>
    float totalTowerStrength = 0;
    public float TotalTowerStrength
    {
        get { return totalTowerStrength; }
    }

    /// <summary>
    /// Weighted sum of the strongest facilities, using the config weights TCardTowerStrength.
    /// </summary>
    float totalTowerStrengthSpecial = 0;
    public float TotalTowerStrengthSpecial => totalTowerStrengthSpecial;


    /// <summary>
    /// Five cry slots: index i holds when slot i last played, and the matching entry of
    /// zombieCryIntervalTimes holds the random wait before it may play again.
    /// </summary>
    private float[] zombieCryStartTimes = new float[5];
    private float[] zombieCryIntervalTimes = new float[5];


    /// <summary>
    /// Strength is attack divided by the final attack interval, scaled by 2.5 for molotov and 5 for
    /// snowball; for example Atk 10 with interval 0.5 gives 20 for a weapon station and 100 for a
    /// snowball. Locked facilities and the door are skipped, while any other type adds a zero
    /// strength to the list.
    /// </summary>
    private void UpdateMaxTowerStrength()
    {
        towerStrengths.Clear();
        totalTowerStrength = 0;
        totalTowerStrengthSpecial = 0;

        foreach (var item in allAIInstrumentDic)
        {
            var contentType = item.Key.ContentType;


            if (item.Key.IsUnlock && item.Key.ContentType != ContentType.DOORPANEL)
            {
                // Non-door facilities are built as AITower_TempCamp in CreatAIInstrument, which is
                // what this cast relies on.
                AITower_TempCamp mT = item.Value as AITower_TempCamp;


                var towerStrength = 0f;

                switch (contentType)
                {
                    case ContentType.WEAPONSTATION:
                        towerStrength = mT.Atk / mT.FinalAtkInterval;
                        maxTowerStrength = Mathf.Max(maxTowerStrength, towerStrength);
                        break;
                    case ContentType.MOLOTOVCOCKTAIL:
                        towerStrength = mT.Atk / mT.FinalAtkInterval * 2.5f;
                        maxTowerStrength = Mathf.Max(maxTowerStrength, towerStrength);
                        break;
                    case ContentType.SNOWBALL:
                        towerStrength = mT.Atk / mT.FinalAtkInterval * 5f;
                        maxTowerStrength = Mathf.Max(maxTowerStrength, towerStrength);
                        break;
                    default:
                        break;
                }

                totalTowerStrength += towerStrength;
                towerStrengths.Add(towerStrength);
            }
        }

        // The weighted total needs towerStrengths filled first, and card stats are refreshed only
        // after both totals are final.
        RefreshTotalTowerStrengthSpecial();
        RefreshCardStats();
    }

    /// <summary>
    /// Bubble-sorts the strengths into descending order, then multiplies the strongest ones by the
    /// config weights in order, stopping at the shorter of the two arrays. Example: strengths 20,
    /// 50, 30 and weights 1, 0.5 sort to 50, 30, 20 and give 50*1 + 30*0.5 = 65, with the third
    /// getting no weight. It adds onto the existing total, so the caller has to zero
    /// totalTowerStrengthSpecial first.
    /// </summary>
    private void RefreshTotalTowerStrengthSpecial()
    {
        for (int j = 0; j < towerStrengths.Count; j++)
        {
            for (int i = 0; i < towerStrengths.Count - j - 1; i++)
            {
                if (towerStrengths[i] < towerStrengths[i + 1])
                {
                    float tmpValue = towerStrengths[i];
                    towerStrengths[i] = towerStrengths[i + 1];
                    towerStrengths[i + 1] = tmpValue;
                }
            }
        }

        float[] ratioList = TempCampProp.Inst.config.TCardTowerStrength;
        int min = Mathf.Min(towerStrengths.Count, ratioList.Length);
        for (int i = 0; i < min; i++)
        {
            totalTowerStrengthSpecial += towerStrengths[i] * ratioList[i];
        }
    }


    /// <summary>
    /// Sets the shader float _IsRole to 1 on entering battle and 0 otherwise, on two renderers of
    /// each facility except position 1 and any facility without a body. A MaterialPropertyBlock
    /// overrides the value per renderer without creating material copies, and reading the current
    /// block first keeps the other values already set in it.
    /// </summary>
    public void ChangeTowerOnBattle(bool _isenter)
    {
        int temp = _isenter ? 1 : 0;

        foreach (var item in allAIInstrumentDic)
        {
            if (item.Key.PosID != 1)
            {
                if (item.Value.Tran == null) continue;

                DebugGame.Log($"check tc ChangeTowerOnBattle {item.Value.Tran} : {item.Value.Tran.parent}");

                // The body's second child is the first renderer updated.
                var target1 = item.Value.Tran.GetChild(1);
                if (target1 != null)
                {
                    
                    MaterialPropertyBlock mpb1 = new MaterialPropertyBlock();
                    target1.GetComponent<Renderer>().GetPropertyBlock(mpb1);

                    mpb1.SetFloat("_IsRole", temp);

                    target1.GetComponent<Renderer>().SetPropertyBlock(mpb1);
                }

                // The second renderer lies at child 0, then child 0, then child 1 under the body.
                if (item.Value.Tran.GetChild(0) != null && item.Value.Tran.GetChild(0).GetChild(0) != null && item.Value.Tran.GetChild(0).GetChild(0).GetChild(1) != null)
                {
                    var target = item.Value.Tran.GetChild(0).GetChild(0).GetChild(1);


                    MaterialPropertyBlock mpb = new MaterialPropertyBlock();
                    target.GetComponent<Renderer>().GetPropertyBlock(mpb);
                    mpb.SetFloat("_IsRole", temp);

                    target.GetComponent<Renderer>().SetPropertyBlock(mpb);
                }

               
            }
        }
    }

    /// <summary>
    /// The door facility, replaced each time CreatAIInstrument builds a DOORPANEL; GetDoor returns
    /// null until one has been created.
    /// </summary>
    AIDoorPlank_Tempcamp doorPlank;
    public AIDoorPlank_Tempcamp GetDoor()
    {
        return doorPlank;
    }

    /// <summary>
    /// This and the properties below read through to TempCampManage, TimeManager, TempCampProp and
    /// TempCampCardProp on each access, so they reflect the current shared values rather than
    /// cached copies.
    /// </summary>
    public ProcessStateAug state
    {
        get { return TempCampManage.Inst.GameState; }
    }

    public float StateTime
    {
        get { return TempCampManage.Inst.StateTime; }
    }

    public float timeTime
    {
        get { return TimeManager.TimeTime; }
    }

    public int Level
    {
        get { return TempCampProp.Inst.Level; }
    }

    private TempcampConfig config
    {
        get { return TempCampProp.Inst.config; }
    }

    private Transform aiCardTransform
    {
        get { return TempCampManage.Inst.CardsParent; }
    }

    public List<HeroAttribute> CardHeroDatas
    {
        get { return cardHeroDatas; }
    }

    public Dictionary<int, int> CardHeroActiveinforDic
    {
        get { return TempCampCardProp.Inst.CardHeroActiveinforDic; }
    }

    public List<AICardHero_TempCamp> CardHeroList
    {
        get { return cardHeroList; }
    }

    public List<TempcampZombie> ZombiesStartList
    {
        get { return zombiesStartList; }
    }

    public Transform aiZomTransform
    {
        get { return TempCampManage.Inst.ZombiesParent; }
    }

    public List<Transform> zombiesBornPoints
    {
        get { return TempCampManage.Inst.ZombieSpawnPoint; }
    }

    public int ZombiesCount
    {
        get { return zombiesList.Count; }
    }

    /// <summary>
    /// Builds a new list of the keys on each call, so changing the returned list leaves the
    /// facilities untouched.
    /// </summary>
    public List<AIInstrument_Tempcamp_Attr> AIInstrument_Tempcamp_Attrs => new List<AIInstrument_Tempcamp_Attr>(allAIInstrumentDic.Keys);





    /// <summary>
    /// 创建炮塔管理
    /// </summary>
    /// <param name="_posid">id</param>
    /// <param name="_level">等级</param>
    public void CreatAIInstrument(int _posid, int _level, bool _isUnlock)
    {
        // Locked facilities read the level 1 table row whatever level is passed; only unlocked
        // ones get a body, so a locked facility has no transform and its TempcampBorn call is
        // skipped.
        TempcampFacility _data = TempCampProp.Inst.GetFacTable( _posid, _isUnlock ? _level : 1);
        ContentType contentType = TempCampProp.Inst.GetContentType(_posid);
        AIInstrument_Tempcamp_Attr attr = new AIInstrument_Tempcamp_Attr();
        attr.Born(_posid, _data.Id, _level, contentType, _isUnlock);
        AIInstrument aIInstrument;

        Transform tran = null;
        if (_isUnlock)
        {
            tran = CreatAIInstrumentBody(_posid, _level);
        }


        switch (contentType)
        {
            case ContentType.WEAPONSTATION:
            case ContentType.MOLOTOVCOCKTAIL:
            case ContentType.SNOWBALL:
               AITower_TempCamp tower =new AITower_TempCamp(attr);
                
                if (tran != null)
                {
                    tower.TempcampBorn(attr, tran.transform, _data.Id); 
                }
                aIInstrument = tower;
                break;
            case ContentType.DOORPANEL:
                // Only the most recently created door is kept in doorPlank.
                doorPlank = null;
                doorPlank = new AIDoorPlank_Tempcamp(attr);
                          
                if (tran != null)
                {
                    doorPlank.TempcampBorn(attr, tran.transform, _data.Id); 
                }

                aIInstrument = doorPlank;
                break;
            // An unsupported type is logged and the method returns before anything is added or
            // recomputed.
            default:
                DebugGame.LogError("暂不支持别的类型");
                return;
        }

        // The attribute is a new object on each call, so this key cannot collide with an existing
        // one.
        allAIInstrumentDic.Add(attr, aIInstrument);

        // Runs for the door as well; the strength calculation skips the door itself.
        UpdateMaxTowerStrength();
    }

    /// <summary>
    /// 解锁设施
    /// </summary>
    public void UnlockAIInstrument(AIInstrument_Tempcamp_Attr _attr)
    {
        //生成模型
        int posID = _attr.PosID;
        // Unlocking always starts at level 1 and builds that level's body before the attribute is
        // updated.
        var level = 1;

        Transform tran = CreatAIInstrumentBody(posID, level);

        TempcampFacility _data = TempCampProp.Inst.GetFacTable(posID, level);

        //生成数据属性
        _attr.Unlock(_data.Id);

        // unlockCore is indexed from position 1 upward, so PosID 1 reads element 0; the value is
        // handed to TempCampSlotMachine.ControlCore.
        int posid = TempCampProp.Inst.config.unlockCore[_attr.PosID - 1];
        TempCampSlotMachine.Inst.ControlCore(posid, false, true, true);

        allAIInstrumentDic[_attr].UpgradeTempCamp(tran, _data.Id);
        (allAIInstrumentDic[_attr] as AITower).mContentType = _attr.ContentType;

        // Only towers change the strength totals, so the recompute is skipped for the door.
        if ( _attr.ContentType!= ContentType.DOORPANEL)
        {
            UpdateMaxTowerStrength();
        }

        Debug.LogError(posID);
        // Reports a different number for each of the three tower types; the door and any other
        // type report nothing.
        switch (_attr.ContentType)
        {
            case ContentType.WEAPONSTATION:
                SDKManager.inst.BuryThePoint(926);
                break;
            case ContentType.MOLOTOVCOCKTAIL:
                SDKManager.inst.BuryThePoint(927);
                break;
            case ContentType.SNOWBALL:
                SDKManager.inst.BuryThePoint(928);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 升级设施
    /// </summary>
    public void UpAIInstrument(AIInstrument_Tempcamp_Attr _attr)
    {
        //生成模型
        int posID = _attr.PosID;
        // The next level is checked against the table maximum before any money is taken, so a
        // facility at its cap is left unchanged and costs nothing.
        var level = _attr.MenuLevel + 1;
        int lastLevel = TempCampProp.Inst.GetInstrumentMax(posID);
        if (level > lastLevel)
        {
            DebugGame.Log("设施已达到最大等级");
            return;
        }
        //扣除费用
        TempCampProp.Inst.ControlMoney(_attr.Price, false, true);

        Transform tran = CreatAIInstrumentBody(posID, level);

        TempcampFacility _data = TempCampProp.Inst.GetFacTable(posID, level);
        int id = _data.Id;
        _attr.Upgrade(id);
        allAIInstrumentDic[_attr].UpgradeTempCamp(tran.transform, id);

        if ( _attr.ContentType!= ContentType.DOORPANEL)
        {
            UpdateMaxTowerStrength();
        }
        // Position 1 reports one number and every other position another.
        SDKManager.inst.BuryThePoint(posID == 1 ? 924 : 925);
    }

    /// <summary>
    /// 获取指定位置的设施属性
    /// </summary>
    /// <param name="_posid"></param>
    /// <returns></returns>
    public AIInstrument_Tempcamp_Attr GetInstrumentAttr(int _posid)
    {
        // Linear scan returning the first facility attribute at that position, or null when none
        // matches.
        foreach (var item in allAIInstrumentDic)
        {
            if (item.Key.PosID == _posid)
            {
                return item.Key;
            }
        }
        return null;
    }
    /// <summary>
    /// 获取指定位置的设施
    /// </summary>
    /// <param name="_posid"></param>
    /// <returns></returns>
    public AIInstrument GetInstrument(int _posid)
    {
        // Same scan as GetInstrumentAttr but returns the facility and logs each comparison.
        foreach (var item in allAIInstrumentDic)
        {
            DebugGame.LogYellow("check temp " + item.Key.PosID + " : " + _posid);

            if (item.Key.PosID == _posid)
            {
                DebugGame.LogGreen("check temp ");
                return item.Value;
            }
        }
        return null;
    }


    /// <summary>
    /// Returns null when no facility has that position or when its facility is not an
    /// AITower_TempCamp.
    /// </summary>
    public AITower_TempCamp GetInstrumentTower(int _posid)
    {
        foreach (var item in allAIInstrumentDic)
        {
            if (item.Key.PosID == _posid)
            {
                return item.Value as AITower_TempCamp;
            }
        }
        return null;
    }


    /// <summary>
    /// Position 1 ignores the level and returns the first child already under the root node named 1
    /// without creating anything. Any other position finds the root child named after its ID,
    /// clears its old body, and instantiates the prefab named in that level's table row.
    /// </summary>
    public Transform CreatAIInstrumentBody(int _id, int _level)
    {
        if (_id == 1)
        {
            return TempCampManage.Inst.root.Find("1").GetChild(0);
        }

        var target = TempCampManage.Inst.root.Find(_id.ToString());
        GameProp.Inst.ClearTranChild(target);

        TempcampFacility _data = TempCampProp.Inst.GetFacTable(_id, _level);

        GameObject mode = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_instrument, _data.Resources1, true);
        // Rotation is set before parenting, so the world rotation stays at identity.
        mode.transform.rotation = Quaternion.Euler(Vector3.zero);
        mode.transform.SetParent(target);
        mode.transform.localPosition = Vector3.zero;
        // Scales relative to the prefab's own scale, giving 1.4 times its size.
        mode.transform.localScale *= 1.4f;
        // A level 0 body is created but hidden.
        if (_level == 0)
        {
            mode.SetActive(false);
        }

        return mode.transform;
    }







    Transform aiRoadblockTransform
    {
        get { return TempCampManage.Inst.RoadBackParent; }
    }

    //创建载具
    List<AICar_Tempcamp> carList = new List<AICar_Tempcamp>();

    /// <summary>
    /// Earliest Time.time at which the next car may spawn; with CarSpeed 8 and a spawn at t = 3,
    /// the next comes at t &gt;= 11.
    /// </summary>
    private float refuseTime;
    private void CreatAICar()
    {
        // No car spawns without a car parent or before the wait has passed.
        if (TempCampManage.Inst.carParent == null || Time.time < refuseTime) return;

        refuseTime = Time.time + TempCampProp.Inst.tempOut.CarSpeed;

        //创建载具
        GameObject mode = GameObject.Instantiate<GameObject>(TempCampManage.Inst.body.Find("support_car").gameObject);
        mode.transform.SetParent(TempCampManage.Inst.carParent);
        mode.transform.localPosition = Vector3.zero;

        AICar_Tempcamp aICar = new AICar_Tempcamp();
        aICar.Born(mode.transform, TempCampProp.Inst.tempOut.CarMoney);
        carList.Add(aICar);
        mode.gameObject.SetActive(true);
    }

    //移除载具
    public void RemoveAICar(AICar_Tempcamp _car)
    {
        // Only stops tracking the car; nothing is destroyed here.
        carList.Remove(_car);
    }


    public void Start()
    {
        // Card data must exist before anything reads CardHeroDatas; the index and schedule are
        // loaded next, and the saved slots are deployed last.
        cardHeroDatas = new List<HeroAttribute>(CardManage.Inst.GetAttributeHeroPossessList());
        CardManage.Inst.AttributeHeroBubbleSortTC(cardHeroDatas);

        tempcampIndex = TempcampIndexReader.Lookup(Level);
        UpdateCheckpointZombiesList();

        StartDeploy();
    }

    public void StartGame()
    {
        // Both lists are emptied without deactivating their objects; ExitGame and ExitGameTwo are
        // the methods that deactivate them.
        zombiesList.Clear();
        zombiesSummons.Clear();

        tempcampIndex = TempcampIndexReader.Lookup(Level);
        UpdateCheckpointZombiesList();

        // Iterates a copy because CardActive writes into CardHeroActiveinforDic, and changing a
        // dictionary while enumerating it throws.
        var newC = new Dictionary<int, int>(CardHeroActiveinforDic);

        //按原来的激活
        foreach (var item in newC)
        {
            if (item.Value != 0)
            {
                // Each saved slot is already occupied, so CardActive first takes down the card
                // there and then generates a fresh one in the same slot.
                Inst.CardActive(item.Value, item.Key);
            }
        }

        for (int i = carList.Count - 1; i >= 0; i--)
        {
            carList[i].Exit();
        }

        for (int i = cardHeroList.Count - 1; i >= 0; i--)
        {
            cardHeroList[i].StartGame();
        }

  
        // A door facility must have been created, as GetDoor returns null otherwise.
        Inst.GetDoor().ResetHp();

        zombiesGenerateIndex = 0;

        // Clearing the cry timers lets every slot play at its first chance in the new round.
        ZombieCryClear();
    }


    public void Update()
    {
        switch (state)
        {
            case ProcessStateAug.Prepare:
                CreatAICar();

                // Lists are walked backwards so an entry that removes itself during its update
                // does not shift the ones still to visit.
                for (int i = carList.Count - 1; i >= 0; i--)
                {
                    carList[i].Update();
                }
                break;
            case ProcessStateAug.Run:
                if (!TempCampManage.Inst.suspended)
                {
                    for (int i = cardHeroList.Count - 1; i >= 0; i--)
                    {
                        cardHeroList[i].Update();
                    }

                    ZombiesGenerated();

                    foreach (var item in allAIInstrumentDic)
                    {
                        if (item.Key.IsUnlock)
                        {
                            item.Value.Update();
                        }
                    }

                    UpdateZombieCry();
                }
                break;
        }

        // Zombies keep updating outside the Run state as long as the battle is not suspended.
        if (!TempCampManage.Inst.suspended)
        {
            for (int i = zombiesList.Count - 1; i >= 0; i--)
            {
                zombiesList[i].Update();
            }
        }
    }

    /// <summary>
    /// 这个是退出
    /// </summary>
    public void ExitGame()
    {
        // Ends a round: cars exit, cards are recovered but stay in cardHeroList, zombies die,
        // summons are hidden, roadblocks exit, towers end their turn and the level loop sound
        // stops.
        DebugGame.LogError("清除数据");

        for (int i = carList.Count - 1; i >= 0; i--)
        {
            carList[i].Exit();
        }

        for (int i = cardHeroList.Count - 1; i >= 0; i--)
        {
            cardHeroList[i].Recover();
        }

        for (int i = zombiesList.Count - 1; i >= 0; i--)
        {
            zombiesList[i].Die();
        }

        for (int i = zombiesSummons.Count - 1; i >= 0; i--)
        {
            zombiesSummons[i].SetActive(false);
        }

        for (int i = aIRoadblockBasic_Checkpoints.Count - 1; i >= 0; i--)
        {
            aIRoadblockBasic_Checkpoints[i].Exit();
        }

        foreach (var item in allAIInstrumentDic)
        {
            if (item.Key.ContentType != global::ContentType.DOORPANEL)
            {
                ((AITower_TempCamp)item.Value).Exit_OneTurnOver();
            }
        }

        SoundManager.Inst.StopLevelLoopSound();
    }

    /// <summary>
    /// 这个是初始化
    /// </summary>
    public void ExitGameTwo()
    {
        // Same teardown as ExitGame except that cards Exit instead of Recover.
        DebugGame.LogError("清除数据");

        for (int i = carList.Count - 1; i >= 0; i--)
        {
            carList[i].Exit();
        }

        for (int i = cardHeroList.Count - 1; i >= 0; i--)
        {
            cardHeroList[i].Exit();
        }

        for (int i = zombiesList.Count - 1; i >= 0; i--)
        {
            zombiesList[i].Die();
        }

        for (int i = zombiesSummons.Count - 1; i >= 0; i--)
        {
            zombiesSummons[i].SetActive(false);
        }

        for (int i = aIRoadblockBasic_Checkpoints.Count - 1; i >= 0; i--)
        {
            aIRoadblockBasic_Checkpoints[i].Exit();
        }

        foreach (var item in allAIInstrumentDic)
        {
            if (item.Key.ContentType != global::ContentType.DOORPANEL)
            {
                ((AITower_TempCamp)item.Value).Exit_OneTurnOver();
            }
        }

        SoundManager.Inst.StopLevelLoopSound();

    }

    /// <summary>
    /// 结束
    /// </summary>
    public void Exit()
    {
        // The door is exited here directly because the shared teardown only handles non-door
        // facilities.
        doorPlank?.Exit();
        ExitGameTwo();
        carList.Clear();
        cardHeroList.Clear();
        zombiesList.Clear();

        // After this no facilities remain, so CreatAIInstrument must run again before anything
        // looks one up.
        allAIInstrumentDic.Clear();
    }


    /// <summary>
    /// Pauses or resumes animation on zombies, cards and unlocked facilities; position 1 and locked
    /// facilities are skipped.
    /// </summary>
    public void StopAI(bool _isPasue)
    {
        for (int i = zombiesList.Count - 1; i >= 0; i--)
        {
            zombiesList[i].AnimPasue(_isPasue);
        }
        for (int i = controlZombies.Count - 1; i >= 0; i--)
        {
            controlZombies[i].AnimPasue(_isPasue);
        }

        for (int i = cardHeroList.Count - 1; i >= 0; i--)
        {
            cardHeroList[i].AnimPasue(_isPasue);
        }

        foreach (var item in allAIInstrumentDic)
        {
            if (item.Key.IsUnlock && item.Key.PosID != 1)
            {
                item.Value.AnimPasue(_isPasue);
            }
        }
    }

    /// <summary>
    /// Builds a card for each saved non-zero slot directly, without going through CardActive, so
    /// nothing is saved here.
    /// </summary>
    public void StartDeploy()
    {
        foreach (var item in CardHeroActiveinforDic)
        {
            if (item.Value != 0)
            {
                GenerateCardHero(item.Value, item.Key);
            }
        }
    }







    #region 布阵

    //根据坐标点ID 获取坐标
    private Vector3 GetCoordinatePosition(int _coordinateIndex, bool _isClosecombat)
    {
        // CardActiveTranDic maps a slot to its transforms: index 0 is the close combat point and
        // index 1 the other; an unknown slot gives Vector3.zero.
        var test = TempCampManage.Inst.CardActiveTranDic;

        if (test.ContainsKey(_coordinateIndex))
        {
            //可能为空
            return test[_coordinateIndex][_isClosecombat ? 0 : 1].position;
        }
        return Vector3.zero;
    }

    //布阵给予英雄坐标点
    private void GenerateCardHero(int _cardId, int _coordinateIndex)
    {
        // Loads the prefab named cardHero plus the card ID.
        GameObject mode = GetCardHeroObj(_cardId);
        mode.transform.SetParent(aiCardTransform);
        TCard tCard = TCardReader.Lookup(_cardId);

        // Fun equal to 1 selects the close combat point of the slot.
        Vector3 c = GetCoordinatePosition(_coordinateIndex, tCard.Fun == 1);
        mode.transform.position = c;
        mode.transform.rotation = Quaternion.Euler(new Vector3(0, -28.6f, 0));
        mode.transform.localScale *= 1.5f;

        AICardHero_TempCamp card = new AICardHero_TempCamp();
        card.Born(mode.transform, _cardId);

        //塞入坐标点ID 和 坐标数据
        card.SetCoordinateIndex(_coordinateIndex, c);

        // A new card replaces whatever is recorded for the slot; CardHeroActiveinforDic is left to
        // the caller.
        if (!this.cardInfoDic.ContainsKey(_coordinateIndex))
        {
            cardInfoDic.Add(_coordinateIndex, card);
        }
        else
        {
            cardInfoDic[_coordinateIndex] = card;
        }

        cardHeroList.Add(card);
    }

    public GameObject GetCardHeroObj(int _id)
    {
        GameObject mode = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_human_card, "cardHero" + _id, true);

        return mode;
    }

    /// <summary>
    /// 布阵激活
    /// </summary>
    public void CardActive(int _cardid, int _coordinateIndex)
    {
        // An occupied target slot is cleared first. Example: moving card 7 from slot 2 to slot 5,
        // which holds card 3, destroys card 3, then finds card 7 at slot 2, zeroes slot 2, and
        // places card 7 at slot 5 with both records pointing there before saving.
        if (ISPositionCard(_coordinateIndex))
        {
            CardDownarray(_coordinateIndex);
        }

        AICardHero_TempCamp aICardHero_ = GetCard(_cardid);
        //已经激活
        if (aICardHero_ != null)
        {
            int _coordinateindex = aICardHero_.CoordinateIndex;

            CardHeroActiveinforDic[_coordinateindex] = 0;
            cardInfoDic[_coordinateindex] = null;

            TCard tCard = TCardReader.Lookup(_cardid);
            // Uses the position of the new slot, not the old one.
            Vector3 c = GetCoordinatePosition(_coordinateIndex, tCard.Fun == 1);
            aICardHero_.SetCoordinateIndex(_coordinateIndex, c);

            CardHeroActiveinforDic[_coordinateIndex] = _cardid;
            if (!this.cardInfoDic.ContainsKey(_coordinateIndex))
            {
                cardInfoDic.Add(_coordinateIndex, aICardHero_);
            }
            else
            {
                cardInfoDic[_coordinateIndex] = aICardHero_;
            }

            TempCampCardProp.Inst.SaveCardActive();
            return;
        }


        // The card is not deployed anywhere yet, so a new one is generated and the slot record is
        // added or overwritten.
        GenerateCardHero(_cardid, _coordinateIndex);

        if (!CardHeroActiveinforDic.ContainsKey(_coordinateIndex))
        {
            CardHeroActiveinforDic.Add(_coordinateIndex, _cardid);
        }
        else
        {
            CardHeroActiveinforDic[_coordinateIndex] = _cardid;
        }

        TempCampCardProp.Inst.SaveCardActive();
    }

    /// <summary>
    /// 布阵解除
    /// </summary>
    public void CardDownarray(int _coordinateIndex)
    {
        // Acts only when the slot is recorded with a non-zero card and a live card; indexing
        // cardInfoDic directly requires that key to exist whenever the saved record is non-zero.
        // The save runs in every case.
        if (CardHeroActiveinforDic.ContainsKey(_coordinateIndex) && CardHeroActiveinforDic[_coordinateIndex] != 0 && cardInfoDic[_coordinateIndex] != null)
        {
            //摧毁
            AICardHero_TempCamp item = cardInfoDic[_coordinateIndex];
            cardHeroList.Remove(item);
            item.CardDownarray();
            item.Exit();
            //将记录的数据设为0
            cardInfoDic[_coordinateIndex] = null;
            CardHeroActiveinforDic[_coordinateIndex] = 0;

        }

        TempCampCardProp.Inst.SaveCardActive();
    }

    /// <summary>
    /// 是否是英雄卡布置
    /// </summary>
    public bool ISPositionCard(int _coordinateIndex)
    {
        return CardHeroActiveinforDic.ContainsKey(_coordinateIndex) && CardHeroActiveinforDic[_coordinateIndex] != 0;
    }

    /// <summary>
    /// 获取卡牌师否激活
    /// </summary>
    private AICardHero_TempCamp GetCard(int _cardId)
    {
        // First non-null card with a matching ID, or null when the card is not deployed.
        foreach (var item in cardInfoDic.Values)
        {
            if (item != null && _cardId == item.ID)
            {
                return item;
            }
        }
        return null;
    }

    public void RefreshCardStats()
    {
        foreach (var item in CardHeroList)
        {
            item.RefreshCardStats();
        }
    }

    #endregion

    #region 检查点丧尸

    //检查点更新
    public void UpdateCheckpointZombiesList()
    {
        // Scans the row IDs from StartID to EndID inclusive and keeps the rows for the current
        // level, skipping missing and lower-level rows and stopping at the first higher-level row.
        // Example: at level 3, rows of levels 2, 3, 3 and 4 keep two and stop at the fourth.
        zombiesStartList.Clear();

        if (tempcampIndex == null) return;

        for (int i = tempcampIndex.StartID; i <= tempcampIndex.EndID; i++)
        {

            var _zdata = TempcampZombieReader.Lookup(i);
            if (_zdata != null && _zdata.Level == this.Level)
            {
                zombiesStartList.Add(_zdata);
            }
            else if (_zdata != null && _zdata.Level > this.Level)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Spawns at most one zombie per frame, once the time since the current state began reaches the
    /// row's Time; with StateTime 100 and Time 5 it spawns when timeTime reaches 105. Rows sharing
    /// a time therefore appear on successive frames.
    /// </summary>
    private void ZombiesGenerated()
    {
        if (zombiesGenerateIndex < this.ZombiesStartList.Count)
        {
            TempcampZombie zombie = this.ZombiesStartList[zombiesGenerateIndex];
            if (timeTime - StateTime >= zombie.Time)
            {
                AIZombies_TempCamp zombies = CreatAIZombie(zombie);

                zombies.names.name = ("丧尸ID_" + zombie.ZombiemanID.ToString() + "_" + zombiesGenerateIndex);

                zombiesGenerateIndex++;
                // Only zombies with a positive Type are passed to the first-appearance check.
                if (zombies.Type > 0)
                {
                    AIManager.Inst.IsZombieFirstAppear(zombie.ZombiemanID);
                }
            }
        }
    }












    /// <summary>
    /// 创建丧尸  初始
    /// </summary>
    /// <param name="_zombiemanData"></param>
    /// <returns></returns>
    public AIZombies_TempCamp CreatAIZombie(TempcampZombie _zombiemanData)
    {
        // The row's Point indexes the spawn point list directly; a null point falls back to (100,
        // 100, 100).
        Transform tan = zombiesBornPoints[_zombiemanData.Point];

        Vector3 c = Vector3.one * 100;
        Vector3 b = Vector3.zero;

        // Spreads spawns by up to 2 units on x and z so zombies from one point do not overlap.
        Vector3 offset = new Vector3(Random.Range(-2f, 2f), 0, Random.Range(-2f, 2f));

        if (tan != null)
        {
            c = new Vector3(tan.position.x, tan.position.y, tan.position.z);
        }

        return GetAIZombie(c + offset, b, _zombiemanData);
    }

    //创建AI对象
    private AIZombies_TempCamp GetAIZombie(Vector3 _bornPos, Vector3 _rotate, TempcampZombie _zombiemanData)
    {
        int zombiemanID = _zombiemanData.ZombiemanID;

        // The body comes from the checkpoint object pool under the name that AIManager gives for
        // the zombie ID.
        GameObject mode = ObjectPoolCheckpoint.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_zombie, "zombie" + AIManager.Inst.GetZombieID(zombiemanID));

        mode.transform.SetParent(aiZomTransform);
        mode.transform.position = _bornPos;
        mode.transform.rotation = Quaternion.Euler(_rotate);

        AIZombies_TempCamp aiZombie = new AIZombies_TempCamp();

        // SkillID is stored as text and parsed with int.Parse, which throws on non-numeric text.
        int skillId = int.Parse(TZombiemanReader.Lookup(zombiemanID).SkillID);
        // Skill 11 needs a summonPoint child: an existing one is reused, otherwise one is taken
        // from the pool, and bornAt records the spawn point index.
        if (skillId == 11)
        {
            var tran = mode.transform.Find("summonPoint");
            if (!tran)
            {
                tran = ObjectPool.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_zombie, "summonPoint").transform;
                tran.name = "summonPoint";
            }

            aiZombie.summonPoint = tran;
            aiZombie.summonPoint.SetParent(mode.transform);
            aiZombie.summonPoint.localPosition = Vector3.zero;
            aiZombie.summonPoint.rotation = Quaternion.Euler(Vector3.one);
            aiZombie.bornAt = _zombiemanData.Point;
        }

        // Initial data is set before Born.
        aiZombie.SetInitData(_zombiemanData);

        aiZombie.Born(mode.transform, zombiemanID);

        zombiesList.Add(aiZombie);

        return aiZombie;
    }

    /// <summary>
    /// 远古丧尸分裂需要生成的丧尸
    /// </summary>
    /// <param name="_state">生成时间</param>
    /// <param name="_id">ID</param>
    /// <param name="_parentPos">生成位置</param>
    /// <param name="_zombiemanData">数据</param>
    /// <param name="_obj">模型 可以为空</param>
    /// <returns></returns>
    public AIZombies_TempCamp CreatAIZombie(int _state, int _id, Vector3 _parentPos, TempcampZombie _zombiemanData, GameObject _obj = null)
    {
        // Only the parent and rotation are set here; the position is left as the object has it.
        Vector3 c = Vector3.zero;

        if (_obj == null)
        {
            _obj = ObjectPoolCheckpoint.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_zombie, "zombie" + AIManager.Inst.GetZombieID(_id));
        }

        _obj.transform.SetParent(aiZomTransform);
        _obj.transform.rotation = Quaternion.Euler(c);

        AIZombies_TempCamp aiZombie = new AIZombies_TempCamp();



        int skillId = int.Parse(TZombiemanReader.Lookup(_id).SkillID);
        if (skillId == 11)
        {
            var tran = _obj.transform.Find("summonPoint");
            if (!tran)
            {
                tran = ObjectPool.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_zombie, "summonPoint").transform;
                tran.name = "summonPoint";
            }

            aiZombie.summonPoint = tran;
            aiZombie.summonPoint.SetParent(_obj.transform);
            aiZombie.summonPoint.localPosition = Vector3.zero;
            aiZombie.summonPoint.rotation = Quaternion.Euler(Vector3.one);
            // For this path bornAt takes the passed state value rather than a spawn point.
            aiZombie.bornAt = _state;
        }

        aiZombie.SetInitData(_zombiemanData);

        aiZombie.Born(_obj.transform, _id);
        zombiesList.Add(aiZombie);

        // A zombie created outside the Run state is tracked and then exited immediately.
        if (TempCampManage.Inst.GameState != ProcessStateAug.Run)
        {
            aiZombie.Exit();
        }

        return aiZombie;
    }

    /// <summary>
    /// 陨石兽分裂
    /// </summary>
    public AIZombies_TempCamp CreatAIZombieFission(int _id, Transform _other, TempcampZombie _zombiemanData)
    {

        // Places the split 0.3 units to the world left of the parent, falling back to the parent's
        // own position when that point lies outside the region.
        Vector3 pos = _other.position + Vector3.left * 0.3f;

        if (!AIManager.Inst.IsWithinRegion(pos))
        {
            pos = _other.position;
        }

        // The rotation is copied from the parent through DAnalysisMethod.
        Vector3 c = DAnalysisMethod.Inst.GetInspectorRotationValueMethod(_other);

        GameObject mode = ObjectPoolCheckpoint.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_zombie, "zombie" + AIManager.Inst.GetZombieID(_id));

        mode.transform.SetParent(aiZomTransform);
        mode.transform.position = pos;
        mode.transform.rotation = Quaternion.Euler(c);

        AIZombies_TempCamp aiZombie = new AIZombies_TempCamp();
        aiZombie.SetInitData(_zombiemanData);

        aiZombie.Born(mode.transform, _id);

        zombiesList.Add(aiZombie);

        // As with the other split path, a zombie created outside Run is exited right away.
        if (TempCampManage.Inst.GameState != ProcessStateAug.Run)
        {
            aiZombie.Exit();
        }

        return aiZombie;
    }

    //丧尸死亡
    public void ZombiesDie(AIZombies_TempCamp _ai)
    {
        // Removes the zombie from both lists; a zombie missing from either is ignored.
        if (zombiesList.Contains(_ai))
        {
            zombiesList.Remove(_ai);
        }

        if (controlZombies.Contains(_ai))
        {
            controlZombies.Remove(_ai);
        }
        _ai = null;
    }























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
        // One cry slot for every five zombies, capped at 5 and at least 1 whenever any zombie
        // lives: 3 zombies give 1, 12 give 2 and 40 give 5.
        int count = System.Math.Min((int)(zombiesList.Count * 0.2f), 5);
        if (count == 0 && zombiesList.Count > 0)
        {
            count = 1;
        }

        for (int i = 0; i < count; i++)
        {
            // A slot plays again once its random interval has passed since it last played.
            if (TimeManager.TimeTime - zombieCryStartTimes[i] >= zombieCryIntervalTimes[i])
            {
                PlayZombieCry(i);
            }
        }
    }

    private void PlayZombieCry(int index)
    {
        // Records the play time and draws the next wait of 5 to 10 seconds.
        zombieCryStartTimes[index] = TimeManager.TimeTime;
        zombieCryIntervalTimes[index] = Random.Range(5f, 10f);

        SoundEffect sound = SoundEffect.ZombieCryOne;

        // The integer Random.Range excludes the upper bound, so this picks one of the three cries
        // evenly.
        switch (Random.Range(0, 3))
        {
            case 0:
                sound = SoundEffect.ZombieCryOne;
                break;
            case 1:
                sound = SoundEffect.ZombieCryTwo;
                break;
            case 2:
                sound = SoundEffect.ZombieCryThree;
                break;
            default:
                break;
        }

        SoundManager.Inst.PlayLevelSpecialAmbientSound(sound);
    }

    #endregion





    /// <summary>
    /// Roadblocks created by CreatAIRoadback; both exit methods call Exit on each.
    /// </summary>
    private List<AIRoadblockBasic_Tempcamp> aIRoadblockBasic_Checkpoints = new List<AIRoadblockBasic_Tempcamp>();

    /// <summary>
    /// 创建一个路障
    /// </summary>
    public AIRoadblockSkill_Tempcamp CreatAIRoadback(UnityEngine.Vector3 coordinate)
    {
        AIRoadblockSkill_Tempcamp aiRoadback = new AIRoadblockSkill_Tempcamp();
        GameObject mode = GetRoadbackObj();

        mode.transform.SetParent(aiRoadblockTransform);
        mode.transform.position = coordinate;

        // Born receives 0 for every roadblock created here.
        aiRoadback.Born(mode.transform, 0);

        aIRoadblockBasic_Checkpoints.Add(aiRoadback);
        return aiRoadback;
    }

    public GameObject GetRoadbackObj()
    {
        GameObject mode = GameProp.Inst.ABCreatObj(("3_obblock"), ABProjectEnum.resource_prefab_tempcamp_playerskill);

        return mode;
    }

    /// <summary>
    /// 消失
    /// </summary>
    public void RemoveAIRoadback(AIRoadblockBasic_Tempcamp aiRoad)
    {
        // Only stops tracking the roadblock; its object is not destroyed here.
        aIRoadblockBasic_Checkpoints.Remove(aiRoad);
    }

    /// <summary>
    /// 移除AI炮塔
    /// </summary>
    public void RemoveTower(AITower_TempCamp _tower)
    {
        if (tempcamp_towers.Contains(_tower))
        {
            tempcamp_towers.Remove(_tower);
        }
    }

    public void GuideControlDoor()
    {
        // Requires the door to exist, as GetDoor returns null before one is created.
        GetDoor().GuideHp();

    }
}
