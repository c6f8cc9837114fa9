/*
 * Runs the AI units of the explore map: zombie groups and the player's card heroes. Spawned
 * zombies go into a flat list that Update, ExitPre and Exit walk, and into a dictionary keyed by
 * group number. Only one group can be alarmed at a time; zombieSwarmID holds it until that group's
 * list empties, and the zombies taken over by others are then killed together. Heroes are created
 * into cardHeroList, and ChangeMainAIHero makes the first one the joystick-driven main hero. The
 * others are sent to free points taken from the children of the fog object. Start must run before
 * spawning so the group table and swarm ID are reset.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExploreAIManager
{
    public static readonly ExploreAIManager Inst = Singleton<ExploreAIManager>.Inst;

    public Transform aiTransform
    {
        get { return ExploreManager.Inst.aiTransform; }
    }

    //丧尸
    private List<AIZombiesExplore> zombiesList = new List<AIZombiesExplore>();
    /// <summary>
    /// Group number to its zombies; a zombie stays here until it is controlled or dies while its
    /// group is the alarmed one.
    /// </summary>
    private Dictionary<int, List<AIZombiesExplore>> zombiesListDic = new Dictionary<int, List<AIZombiesExplore>>();
    /// <summary>
    /// Zombies removed from the alarmed group by ZombiesBeControlled; they are killed together by
    /// RemoveBeControlledZombies once that group is empty.
    /// </summary>
    private List<AIZombiesExplore> beControlledZombies = new List<AIZombiesExplore>();
    /// <summary>
    /// 丧尸群ID
    /// </summary>
    private int zombieSwarmID = -1;
    /// <summary>
    /// Looked up by name on every access; each spawned zombie is parented under this child of
    /// aiTransform.
    /// </summary>
    public Transform aiZomTransform
    {
        get { return aiTransform.Find("ZombiesParent"); }
    }
    public int ZombieSwarmID
    {
        get { return zombieSwarmID; }
    }

    /// <summary>
    /// Parent for spawned hero models, looked up by name on every access.
    /// </summary>
    public Transform aiCardTransform
    {
        get { return aiTransform.Find("CardsParent"); }
    }
    //探索保存英雄
    private List<AICardHero_Explore> cardHeroList = new List<AICardHero_Explore>();
    /// <summary>
    /// 保存探索英雄集合
    /// </summary>
    public List<AICardHero_Explore> CardHeroList
    {
        get { return cardHeroList; }
    }
    //探索保存主英雄
    private AICardHero_Explore mainAihero;

    public void Start()
    {
        ZombiesDateInit();
    }

    /// <summary>
    /// 丧尸与英雄逻辑
    /// </summary>
    public void Update()
    {
        // Iterating from the end lets a unit remove itself from the list during its own Update
        // without another unit being skipped.
        for (int i = zombiesList.Count - 1; i >= 0; i--)
        {
            zombiesList[i].Update();
        }
        for (int i = cardHeroList.Count - 1; i >= 0; i--)
        {
            cardHeroList[i].Update();
        }
    }

    public void ExitPre()
    {
        for (int i = zombiesList.Count - 1; i >= 0; i--)
        {
            zombiesList[i].ExitPre();
        }
        for (int i = cardHeroList.Count - 1; i >= 0; i--)
        {
            cardHeroList[i].ExitPre();
        }
    }

    //释放
    public void Exit()
    {
        for (int i = zombiesList.Count - 1; i >= 0; i--)
        {
            zombiesList[i].Exit();
        }
        for (int i = cardHeroList.Count - 1; i >= 0; i--)
        {
            cardHeroList[i].Exit();
        }
        // The lists are left as they are; only the main hero reference is dropped.
        mainAihero = null;
    }
    public void StartGame()
    {

    }
    /// <summary>
    /// 控制刚体开关
    /// </summary>
    /// <param name="_isOpen"></param>
    public void ControlSwitchCol(bool _isOpen)
    {
        DebugGame.LogError("控制刚体" + _isOpen);
        for (int i = CardHeroList.Count - 1; i >= 0; i--)
        {
            // Applies the collider switch to each hero's transform through GameProp.
            GameProp.Inst.ControlSwitchCol(CardHeroList[i].Tran,_isOpen);
        }
    }
    #region 丧尸
    private void ZombiesDateInit()
    {
        zombiesListDic.Clear();
        // -1 means no group is alarmed; OpenScareState and the zombie callbacks test for a value
        // of 0 or more.
        zombieSwarmID = -1;
    }
    /// <summary>
    /// 初始化丧尸
    /// </summary>
    public void StartCreatAIZombie(List<Vector3> _zombiePosList)
    {
        // Splits random positions into elite and ordinary spawn points. Example: total 5 and elite
        // 2 takes 2 elite points, then 3 ordinary, and gives group keys 0–2 to ordinary and 3–4 to
        // elite. _zombiePosList must hold at least the total, because picking from an empty list
        // throws. The caller's list is shrunk by the picked entries.
        List<Vector3> ordinaryVeList = new List<Vector3>();
        List<Vector3> eliteVeList = new List<Vector3>();
        for (int i = 0; i < GameProp.Inst.MyGameConfig.ExploreEliteZombieBronNumber; i++)
        {
            Vector3 value = _zombiePosList[UnityEngine.Random.Range(0, _zombiePosList.Count)];
            // Remove drops the first equal vector, so the same point cannot be picked twice unless
            // the list holds duplicates.
            _zombiePosList.Remove(value);
            eliteVeList.Add(value);
        }

        for (int i = 0; i < GameProp.Inst.MyGameConfig.ExploreZombieBronNumber - GameProp.Inst.MyGameConfig.ExploreEliteZombieBronNumber; i++)
        {
            Vector3 value = _zombiePosList[UnityEngine.Random.Range(0, _zombiePosList.Count)];
            _zombiePosList.Remove(value);
            ordinaryVeList.Add(value);
        }
        // The running index becomes the group key, so each spawn point is its own group.
        int i1 = 0;
        foreach (var item in ordinaryVeList)
        {
            PionCreatAIZombie(item,true,i1);
            i1++;
        }
        foreach (var item in eliteVeList)
        {
            PionCreatAIZombie(item, false,i1);
            i1++;
        }
    }

    public void PionCreatAIZombie(Vector3 _creatPion, bool _isOrdinary, int _key)
    {
        // A repeated key adds zombies to the existing group instead of replacing it.
        if (!zombiesListDic.ContainsKey(_key))
        {
            zombiesListDic.Add(_key, new List<AIZombiesExplore>());
        }

        int[] ordOrEliNum = _isOrdinary ? GameProp.Inst.MyGameConfig.ExploreOrdinaryZombieNumber : GameProp.Inst.MyGameConfig.ExploreEliteZombieNumber;
        // Integer Random.Range excludes its upper bound, so the +1 makes the configured max
        // inclusive; with {2,4} a group gets 2, 3 or 4 zombies.
        int ordOrEli = UnityEngine.Random.Range(ordOrEliNum[0], ordOrEliNum[1] + 1);

        int[] ordOrEliIDs = _isOrdinary ? GameProp.Inst.MyGameConfig.ExploreOrdinaryZombieIDs : GameProp.Inst.MyGameConfig.ExploreEliteZombieIDs;
        for (int j = 0; j < ordOrEli; j++)
        {
            int id = ordOrEliIDs[UnityEngine.Random.Range(0, ordOrEliIDs.Length)];

            //创建丧尸
            float ran = GameProp.Inst.MyGameConfig.ExploreZombieBronScope;
            // Random offset within ±ExploreZombieBronScope on x and z around the spawn point; y
            // comes from the point alone.
            Vector3 ve = new Vector3(UnityEngine.Random.Range(-ran, ran), 0, UnityEngine.Random.Range(-ran, ran)) + _creatPion;
            var ai = CreatAIZombie(ve, id);
            // The group key is handed to the zombie so that it can report its own group later.
            ai.InitData(_key, false);
            zombiesListDic[_key].Add(ai);
        }
       
    }

    /// <summary>
    /// 创建探索丧尸
    /// </summary>
    public AIZombiesExplore CreatAIZombie(Vector3 _bornPos, int _id)
    {
        Vector3 rotate = new Vector3(0, UnityEngine.Random.Range(0.0f, 360.0f), 0);
        // Gives each explore zombie a random yaw between 0 and 360 degrees.
        return GetAIZombie(_bornPos, rotate, _id);
    }

    public void CreatAIZombie(int _id, Transform _tran)
    {

    }

    private AIZombiesExplore GetAIZombie(Vector3 _bornPos, Vector3 _rotate, int _id)
    {
        // The prefab name is built from the ID mapped by AIManager.GetZombieID, not from the raw
        // table ID.
        GameObject zomObj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_zombie, "zombie" + AIManager.Inst.GetZombieID(_id), true);
        zomObj.transform.SetParent(aiZomTransform);
        zomObj.transform.position = _bornPos;
        zomObj.transform.rotation = Quaternion.Euler(_rotate);
        AIZombiesExplore zomExplore = new AIZombiesExplore();
        // Zombies whose table SkillID parses to 11 need a summonPoint child. The prefab's own
        // child is reused if present, otherwise one is taken from the object pool. Either way it
        // is attached at the zombie's origin.
        if (int.Parse(TZombiemanReader.Lookup(_id).SkillID) == 11)
        {
            Transform point = zomObj.transform.Find("summonPoint");
            if (point == null)
            {
                point = ObjectPool.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_zombie, "summonPoint").transform;
                point.name = "summonPoint";
            }
            zomExplore.summonPoint = point;
            zomExplore.summonPoint.SetParent(zomObj.transform);
            zomExplore.summonPoint.localPosition = Vector3.zero;
            zomExplore.summonPoint.rotation = Quaternion.Euler(UnityEngine.Vector3.one);
        }
        // Born runs after the summon point is set. The zombie then joins the flat update list but
        // not any group dictionary; PionCreatAIZombie does that.
        zomExplore.Born(zomObj.transform, _id);
        zombiesList.Add(zomExplore);
        return zomExplore;
    }



    /// <summary>
    /// 试炼登场丧尸
    /// </summary>
    /// <param name="_state">出生在第几大关的标示</param>
    /// <param name="_id">丧尸id</param>
    /// <param name="_parentPos">中心点的坐标</param>
    /// <param name="_zombiemanData">试炼数据</param>
    /// <returns></returns>
    public AIZombiesExplore CreatAIZombie(int _state, int _id, Vector3 _parentPos, CheckpointZombieman _zombiemanData)
    {
        // Trial zombies spawn exactly at _parentPos with zero rotation, unlike the random yaw used
        // for explore spawns.
        Vector3 rotate = Vector3.zero;

        Vector3 zombieBornPointPosition = new Vector3(_parentPos.x, _parentPos.y, _parentPos.z);

        // Builds the same prefab, parent and summon point as GetAIZombie, but with a fixed
        // position and rotation.
        GameObject zomObj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_zombie, "zombie" + AIManager.Inst.GetZombieID(_id), true);
        zomObj.transform.SetParent(aiZomTransform);
        zomObj.transform.position = zombieBornPointPosition;
        zomObj.transform.rotation = Quaternion.Euler(rotate);
        AIZombiesExplore zomExplore = new AIZombiesExplore();
        if (int.Parse(TZombiemanReader.Lookup(_id).SkillID) == 11)
        {
            Transform point = zomObj.transform.Find("summonPoint");
            if (point == null)
            {
                point = ObjectPool.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_zombie, "summonPoint").transform;
                point.name = "summonPoint";
            }
            zomExplore.summonPoint = point;
            zomExplore.summonPoint.SetParent(zomObj.transform);
            zomExplore.summonPoint.localPosition = Vector3.zero;
            zomExplore.summonPoint.rotation = Quaternion.Euler(UnityEngine.Vector3.one);
            // bornAt is recorded only inside the SkillID branch, so other trial zombies keep their
            // default value.
            zomExplore.bornAt = _state;
        }

        zomExplore.Born(zomObj.transform, _id);
        zombiesList.Add(zomExplore);

        return zomExplore;
    }

    /// <summary>
    /// 打开惊吓状态
    /// </summary>
    /// <param name="_ethnicGroupID">丧尸群ID</param>
    public void OpenScareState(int _ethnicGroupID)
    {
        // Only the first group alarmed is handled; later calls are ignored until zombieSwarmID
        // goes back to -1.
        if (ZombieSwarmID >= 0)
        {
            return;
        }
        DebugGame.LogError("丧尸群"+ _ethnicGroupID+"被惊扰");
        // The ID is stored even when no such group exists; then no zombie is switched to the scare
        // state.
        zombieSwarmID = _ethnicGroupID;
        if (zombiesListDic.ContainsKey(_ethnicGroupID))
        {
            foreach (var item in zombiesListDic[_ethnicGroupID])
            {
                item.OpenScareState();
            }
        }
        
    }

    /// <summary>
    /// 丧尸被人控制
    /// </summary>
    /// <param name="_ai"></param>
    public void ZombiesBeControlled(AIZombiesExplore _ai)
    {
        // Does nothing unless a group is alarmed. It indexes zombiesListDic with the alarmed ID,
        // so that ID must be a key there.
        if (ZombieSwarmID >= 0)
        {
            zombiesListDic[ZombieSwarmID].Remove(_ai);
            if (!beControlledZombies.Contains(_ai))
            {
                beControlledZombies.Add(_ai);
            }
           
            // Once the alarmed group has no free zombies left, the alarm ends and every controlled
            // zombie is killed.
            if (zombiesListDic[ZombieSwarmID].Count==0)
            {
                zombieSwarmID = -1;
                RemoveBeControlledZombies();
            }
        }
      
    }

    /// <summary>
    /// 丧尸死亡
    /// </summary>
    /// <param name="_ai"></param>
    public void ZombiesDie(AIZombiesExplore _ai)
    {
        // While a group is alarmed, a death shrinks that group; an empty group ends the alarm just
        // as in ZombiesBeControlled.
        if (ZombieSwarmID >= 0)
        {
            if (zombiesListDic[ZombieSwarmID].Contains(_ai))
            {
                zombiesListDic[ZombieSwarmID].Remove(_ai);
            }
            if (zombiesListDic[ZombieSwarmID].Count == 0)
            {
                zombieSwarmID = -1;
                RemoveBeControlledZombies();
            }
        }
       
        // The zombie always leaves the flat update list, alarmed group or not.
        zombiesList.Remove(_ai);
        _ai = null;
    }
    

    /// <summary>
    /// 清空被控制丧尸
    /// </summary>
    public void RemoveBeControlledZombies()
    {
        // Backward traversal keeps RemoveAt from shifting entries that have not been visited yet.
        for (int i = beControlledZombies.Count-1; i >= 0; i--)
        {
            beControlledZombies[i].Die();
            beControlledZombies.RemoveAt(i);
        }
    }
    /// <summary>
    /// 获得已激活的丧尸
    /// </summary>
    /// <returns></returns>
    public List<AIZombiesExplore> GetActivationAIZombies( )
    {
        // Returns the live group list, not a copy, or null when the current ID is not a key, as
        // with -1 when keys come from StartCreatAIZombie.
        if (zombiesListDic.ContainsKey(ZombieSwarmID))
        {
            return zombiesListDic[ZombieSwarmID];
        }
        return null;
    }
    #endregion

    #region 探索英雄
    public AICardHero_Explore MainAIHero
    {
        get { return mainAihero; }
    }
    /// <summary>
    /// 切换主英雄
    /// </summary>
    public void ChangeMainAIHero()
    {
        // Promotes cardHeroList[0]; with no heroes left, joystick movement is turned off and the
        // explore ends with false.
        mainAihero = null;
        if (cardHeroList.Count > 0)
        {
            mainAihero = cardHeroList[0];
            mainAihero.isPlayer = true;
            // An AgentMove component is added to the new main hero's object each time it is
            // promoted.
            mainAihero.agentMove = mainAihero.Tran.gameObject.AddComponent<AgentMove>();
            if (StateBattle())
            {
                // While any fight is going on, joystick movement is switched off for the new main
                // hero.
                ExploreManager.Inst.IsTouchMove(false);
            }
                DebugGame.LogError(mainAihero.Tran.name);
            MoveFogPlayer();
        }
        else
        {
            ExploreManager.Inst.IsTouchMove(false);
            //无英雄
            //抛出主角死亡

            ExploreManager.Inst.ExploreComplete(false);
            DebugGame.LogError("跳出结算界面");
        }
       
    }

    /// <summary>
    /// 判断是否处于战斗状态(收到攻击和要攻击别人视为战斗状态)
    /// </summary>
    /// <returns></returns>
    public bool StateBattle()
    {
        // True if any hero has a target or any zombie is in the scare state; with no units it
        // returns false.
        for (int i = 0; i < cardHeroList.Count; i++)
        {
            if (cardHeroList[i].targetAI != null)
            {
                return true;
            }
        }
        for (int i = 0; i < zombiesList.Count; i++)
        {
            if (zombiesList[i].scareState)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 移动主角战争迷雾
    /// </summary>
    public void MoveFogPlayer()
    {
        // Puts the fog object under the main hero at a fixed height and turns it toward the hero's
        // forward, flattened to that height. mainAihero must not be null.
        Vector3 tranVe = mainAihero.Tran.position;
        tranVe.y = -499.5f;
        Transform fog = ExploreManager.Inst.fogPlayer.transform;
        fog.position = tranVe;
        Vector3 ve= tranVe + mainAihero.Tran.forward;
        ve.y = fog.position.y;
        fog.LookAt(ve);
    }

    //移动主角另一个战争迷雾
    public void MoveFogPlayerOther()
    {
        Vector3 tranVe = mainAihero.Tran.position;
        tranVe.y = -499.5f;
        GameObject _obj = ExploreManager.Inst.fogPlayerOther;
        _obj.transform.position = tranVe;

        // Shows the second fog object at the hero and registers a 0.5 second SeqCallback that
        // hides it again.
        _obj.SetActive(true);
        SeqCallback sequ = new SeqCallback();
        sequ.GetSeq(0.5f, () =>
        {
            _obj.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// 探索大地图创建英雄
    /// </summary>
    /// <param name="_cardId"></param>
    /// <param name="_initialPosition"></param>
    /// <returns></returns>
    public AICardHero_Explore CreatHero(int _cardId, UnityEngine.Vector3 _initialPosition)
    {
        HeroAttribute value = CardManage.Inst.GetHeroAttributeWithIndex(_cardId);

        // The unit is created and added to cardHeroList first, then Upgrade applies the stats
        // CardManage looks up for this card ID.
        AICardHero_Explore hero = CreatAICardHero(_cardId, _initialPosition); //英雄类
        hero.Upgrade(value);


        return hero;
    }

    /// <summary>
    /// 探索大地图创建英雄单位
    /// </summary>
    /// <param name="_id"></param>
    /// <param name="_initialPosition"></param>
    /// <returns></returns>
    public AICardHero_Explore CreatAICardHero(int _id, Vector3 _initialPosition)
    {
        DebugGame.LogError("创建卡牌英雄:"+_id);
        GameObject temp = GetCardHeroObj(_id);
       
        temp.transform.position = _initialPosition;
        // Heroes face 180 degrees yaw on spawn. No main hero is chosen here; ChangeMainAIHero does
        // that.
        temp.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
        temp.transform.SetParent(aiCardTransform);
        AICardHero_Explore mycard = new AICardHero_Explore();
        mycard.Born(temp.transform, _id);
        cardHeroList.Add(mycard);
        return mycard;
    }

    /// <summary>
    /// 获取模型
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public GameObject GetCardHeroObj(int _id)
    {
        // The model name is "cardHero" plus the card ID, loaded from the human card prefab bundle.
        return GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_human_card, "cardHero" + _id, true);
    }

    /// <summary>
    /// 其他英雄攻击通知
    /// </summary>
    /// <param name="_isAtk"></param>
    public void NoticeOtherAICardAtk(bool _isAtk)
    {
        foreach (var item in cardHeroList)
        {
            // The main hero, marked by isPlayer, is skipped; only followers get the attack notice.
            if (!item.isPlayer)
            {
                item.ListeningMobileOther(_isAtk);
            }
        }
    }
    /// <summary>
    /// 通知其他英雄跟随
    /// </summary>
    public void NoticeOtherAICardWalk()
    {
        // Gives each follower its own fog child point, scanning onward from the last one used. A
        // point is taken when no wall lies between it and the fog centre and it lies inside the
        // region. Example: children 0–4, child 0 walled, so hero A takes 1 and the next hero scans
        // from 2. A follower that finds nothing gets no notice.
        int i = 0;
        foreach (var item in cardHeroList)
        {
            if (!item.isPlayer)
            {
                Transform trans = ExploreManager.Inst.fogPlayer.transform;
                int max = trans.childCount - 1;
                for (int i1 = i; i1 <= max; i1++)
                {
                    Vector3 ve = trans.GetChild(i1).position;
                    if (!AIManager.Inst.IsWall(ve, trans.position)&&IsWithinRegion(ve))
                    {
                        item.BeNoticeFollow(ve);
                        // The clamp keeps i at the last child index, so once the last point is
                        // used, later heroes only re-check that point.
                        i = Mathf.Clamp(i1 + 1, 0, max);
                        break;
                    }
                }
              
            }
        }
    }
    /// <summary>
    /// 获得跟随坐标
    /// </summary>
    /// <param name="_list"></param>
    public Vector3 GetOtherAICardWalk(List<int> _list = null)
    {
        Transform trans = ExploreManager.Inst.fogPlayer.transform;
        if (_list==null)
        {
            _list = new List<int>();
            // The default candidates are child indices 0 to childCount-2.
            for (int i = 0; i < trans.childCount-1; i++)
            {
                _list.Add(i);
            }
        }
        // Picks a random candidate; integer Random.Range excludes Count-1, and with one candidate
        // Range(0,0) returns index 0.
        int i1 = _list[UnityEngine.Random.Range(0, _list.Count - 1)];
        Vector3 ve = trans.GetChild(i1).position;
        if (!AIManager.Inst.IsWall(ve, trans.position) && IsWithinRegion(ve))
        {
            DebugGame.Log("获得坐标" + i1 + ve);
            return ve;
        }
        else
        {
            // A rejected candidate is removed and the search recurses; when none are left, the fog
            // centre is returned.
            _list.Remove(i1);
            if (_list.Count > 0)
            {
                return GetOtherAICardWalk(_list);
            }
        }
     
        return trans.position;
    }

    /// <summary>
    /// 是否在区域内
    /// </summary>
    /// <param name="_ve"></param>
    /// <returns></returns>
    public bool IsWithinRegion(Vector3 _ve)
    {
        return AIManager.Inst.IsWithinRegion(_ve);
    }


    /// <summary>
    /// 判断是否在区域内且判断两点有障碍物则返回原点坐标
    /// </summary>
    /// <param name="_mVe3"></param>
    /// <param name="_tVe3"></param>
    /// <param name="_range"></param>
    /// <returns></returns>
    public Vector3 WithinRegionRan(Vector3 _mVe3, Vector3 _tVe3, float _range)
    {
        // When a wall blocks the line between the two points, the target is returned unchanged.
        // Otherwise AIManager picks a point within _range of the target.
        if (AIManager.Inst.IsWall(_mVe3, _tVe3))
        {
            return _tVe3;
        }
        return AIManager.Inst.WithinRegionRan(_tVe3, _range);
    }

    public void RemoveAICard(AICardHero_Explore _aiCard)
    {
        // The main hero is not re-chosen here, even if it was the unit removed.
        cardHeroList.Remove(_aiCard);
        _aiCard = null;
    }

    //控制角色移动
    public void ControlAgentMove(bool _isEnter)
    {
        // Ignored unless the joystick is moving and a main hero exists.
        if (!isMove||mainAihero==null)
            return;
        mainAihero.ControlAgentMove(_isEnter);
    }
    /// <summary>
    /// 控制角色移动偏差
    /// </summary>
    /// <param name="_distanceVe"></param>
    public void ControlRole(Vector3 _distanceVe)
    {
        if (!isMove || mainAihero == null)
            return;
        // Example: a drag of (120,0,0) while facing (0,0,1) gives an angle of 90 and a magnitude
        // of 120, so the hero runs at move factor 0.8 with rotation factor 2.
        float ang = Vector3.Angle(_distanceVe, MainAIHero.Tran.forward);
     
        if (_distanceVe.magnitude >= 100)
        {
            mainAihero.ChangeAnimOnce(AnimType.run);
            playermoveSpd_move_fx = 0.8f;
        }
        else
        {
            mainAihero.ChangeAnimOnce(AnimType.walk);
            playermoveSpd_move_fx = 0.3f;
        }
     
        if (ang <= 30)
        {
            playermoveSpd_rotation_fx = 1f;
        }
        else
        {
            playermoveSpd_rotation_fx = 2f;
        }
        _distanceVe.y = MainAIHero.Tran.forward.y;
       
        // Lerp clamps t to 0..1, so with factor 1 or 2 the result is _distanceVe with the y of
        // forward. The y is then replaced by the hero's height before it is passed to
        // ListeningMobile.
        Vector3 ve = Vector3.Lerp( MainAIHero.Tran.forward, _distanceVe, playermoveSpd_rotation_fx);
        ve.y = MainAIHero.Tran.position.y;
        mainAihero.ListeningMobile(ve);
    }

    /// <summary>
    /// 判断摇杆是否移动中
    /// </summary>
    /// <param name="_isMove"></param>
    public void IsTouchMove(bool _isMove)
    {
        isMove = _isMove;
    }
    #endregion

    #region 角色控制
    /// <summary>
    /// Joystick state; ControlAgentMove and ControlRole act only while this is true.
    /// </summary>
    public bool isMove = false;
    /// <summary>
    /// Set by ControlRole to 1 when the drag is within 30 degrees of the hero's facing, otherwise
    /// 2.
    /// </summary>
    public float playermoveSpd_rotation_fx = 1f;
    /// <summary>
    /// Set by ControlRole to 0.8 when running and 0.3 when walking; it starts at the walking value.
    /// </summary>
    public float playermoveSpd_move_fx = 0.3f;
    #endregion
}
