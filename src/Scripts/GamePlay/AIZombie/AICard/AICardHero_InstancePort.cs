/*
 * Runs a card hero in the field expedition mode. The card with startID 0 is the lead card, and the
 * others hold a fixed offset from it and follow it through a MoveAI_NavSp mover that OnBorn
 * attaches in place of the base navigator. InstancePortAIManager holds the shared state:
 * playerCard, isPullUp, lookID and the revive flag. It also receives follow and death notices.
 * Each fixed tick in the Atk state checks death, then stiffness, then camera occlusion, and then
 * either fights or lets a lagging follower catch up. A fight goes through the End, Prepare and Run
 * phases of atkState.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 野外远征卡牌占位AI
/// </summary>
public class AICardHero_InstancePort : AICardHero
{
    /// <summary>
    /// Set only from startID (true exactly when startID is 0), in InitData and InitDataPre.
    /// </summary>
    public bool isPlayer;

    /// <summary>
    /// Picks the spawn child index and the offset direction in GetTargetPos: 1 left, 2 right, 3
    /// forward, 4 back. 0 and any other value get no offset.
    /// </summary>
    public int startID;
    /// <summary>
    /// 主角和怪物 移动优化方法
    /// </summary>
    private MoveAI_NavSp moveNavSp;
    /// <summary>
    /// The default 6 is replaced in OnBorn by the config speed. HighMoveSpeed runs at 2 or 3 times
    /// this value.
    /// </summary>
    private float runSp = 6;
    /// <summary>
    /// True while a card is out of its formation slot. It makes BeNoticeFollow ignore leader moves
    /// and sends StateAtk to BeNoticeFollowLast instead of attacking. MoveControl and StopMove also
    /// write it.
    /// </summary>
    private bool isBehind;
    /// <summary>
    /// Time.time after which OccludedJudge may test again. It advances by 0.2 s per test rather
    /// than being reset to now, so after a long gap tests run on consecutive ticks until it catches
    /// up.
    /// </summary>
    private float updateOccTime;
    /// <summary>
    /// Last occlusion result. ControlPass is called only when this flips.
    /// </summary>
    private bool isOcc;

    protected class StateAtk : IStateAI
    {
        private AICardHero_InstancePort ai;
        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AICardHero_InstancePort;
            DebugGame.Log("进入战斗");
            ai.SpecialHandling_Attack(true);
        }

        public override void OnExit()
        {
            DebugGame.Log("离开" + ai.targetAI);
            ai.SpecialHandling_Attack(false);
            ai = null;
        }

        public override void OnFixedUpdate()
        {
            // Death is checked first, so a card at 0 hp moves to Die before any stiffness or
            // attack logic. HPControl itself never changes state.
            if (ai.hp <= 0)
            {
                ai.ChangeState(EmployeeActivityEnum.Die);
                return;
            }
            if (ai.IsRigidity)
            {
                return;
            }
            ai.FixedH();
            // The occlusion test runs while the group is not pulled up, or whenever this card lags
            // behind.
            if (!InstancePortAIManager.Inst.isPullUp || ai.isBehind)
            {
                ai.OccludedJudge();
            }
            // Only a card in its slot attacks. A lagging follower catches up instead, and a
            // lagging lead card does neither this tick.
            if (!ai.isBehind)
            {
                ai.AtkUpdate();
            }
            else if(!ai.isPlayer)
            {
                ai.BeNoticeFollowLast();
            }
        }
    }

    protected class StateWork : IStateAI
    {
        private AICardHero_InstancePort ai;
        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AICardHero_InstancePort;
            ai.CardChangeAnim(AnimType.idle);
        }
        public override void OnExit()
        {
            ai = null;
        }

        public override void OnFixedUpdate()
        {
           
        }
    }

    protected class StateDie : IStateAI
    {
        private AICardHero_InstancePort ai;
        public override void OnEnter(AIBase _ai)
        {
            // id, isPlayer and position are copied before Exit destroys the object, then handed to
            // the manager. isDie is set first so later ChangeState(Die) and ControlAgentMove calls
            // are ignored.
            ai = _ai as AICardHero_InstancePort;
            int id = _ai.ID;
            ai.isDie = true;
            bool isPlayer = ai.isPlayer;
            Vector3 pos = ai.tran.position;
            ai.targetAI = null;
            DebugGame.Log("阵亡，卸载物体");
            ai.Exit();
            InstancePortAIManager.Inst.ChangeMainAIHero(id, isPlayer, pos);
        }
    }

    protected override void OnBorn()
    {
        isMain = false;
        OnBornCommon();
        GameProp.Inst.ChangeShader(tran,GameProp.Inst.ABGetShader(ABProjectEnum.resource_other_shader,"YydManShaderMask"));
        // The see-through pass starts off. OccludedJudge turns it on while a wall sits between the
        // card and the camera.
        ControlPass(false);
        // The base navigator is switched off. All movement goes through moveNavSp, which is reused
        // if the object already has one.
        moveNav.enabled = false;
        moveNavSp = tran.GetComponent<MoveAI_NavSp>();
        if (moveNavSp == null)
        {
            moveNavSp = tran.gameObject.AddComponent<MoveAI_NavSp>();
        }
        runSp = GameProp.Inst.MyGameConfig.Instanceport_speed;
        ClearSkillList();
        // Attack reach comes from the card table's PortAtkLen, not from the base stats.
        atkRange = TCardReader.Lookup(cardID).PortAtkLen;
        ChangeState(EmployeeActivityEnum.Work);
    }

    /// <summary>
    /// 获取位置 横屏布局XZ
    /// </summary>
    /// <param name="_startID"></param>
    /// <param name="_isStart"></param>
    /// <param name="_startVe"> 起始出生点</param>
    public void InitData(int _startID, bool _isStart, Vector3 _startVe)
    {
        // Three spawn cases. A non-zero _startVe is a given point: for startID 2 with cardRange 2,
        // (5,0,5) becomes (7,0,5), and it falls back to the lead position if the result is outside
        // the AIManager region. A zero vector with _isStart uses the scene start child. Otherwise
        // a follower is marked behind so BeNoticeFollowLast pulls it into its slot.
        startID = _startID;
        isPlayer = startID == 0;
        if (_startVe != Vector3.zero)
        {
            //非主卡坐标偏移
            if (!isPlayer)
            {
                _startVe = GetTargetPos(_startVe);
            }
            if (!AIManager.Inst.IsWithinRegion(_startVe))
            {
                _startVe = GetPlayerPos();
            }
            tran.position = _startVe;
            isBehind = false;
            DebugGame.LogError("出生位置检测  " + _startVe + "   " + startID + "  " + hp + "   " + hpMax);
        }
        else if (_isStart)
        {
            Transform startObj = GameObject.Find("LittleMainPre").transform.Find("Map/body/start").GetChild(_startID);
            tran.position = startObj.position;
            ChangeLook();
        }
        else if(!isPlayer)
        {
            MoveControl(false);
        }
        moveNavSp.ChangeSpeed(runSp);
    }

    /// <summary>
    /// 旋转方向选择
    /// </summary>
    public void ChangeLook()
    {
        Transform startObj = GameObject.Find("LittleMainPre").transform.Find("Map/body/start").GetChild(startID);
        // Rotation is copied from the start child's inspector rotation. The card whose startID
        // equals the manager's lookID then turns to face its own left.
        tran.rotation = Quaternion.Euler( DAnalysisMethod.Inst.GetInspectorRotationValueMethod(startObj));
        //对应入口面相靠近
        if (startID == InstancePortAIManager.Inst.lookID)
        {
            tran.LookAt(tran.position - tran.right);
        }
    }


    /// <summary>
    /// 加载获取坐标
    /// </summary>
    /// <returns></returns>
    public bool InitDataPre()
    {
        Debug.LogError(tran.name + "  卡牌位置  " + startID);
        // Assigns isPlayer as well as returning it.
        return isPlayer = startID == 0;
    }

    /// <summary>
    /// 设置模型和位置
    /// </summary>
    public void InitDataOther()
    {
        // Places the card on the matching child of the manager's born root, copying that child's
        // position and inspector rotation.
        Transform bornTran = InstancePortAIManager.Inst.aiCardBornTran.GetChild(startID);
        tran.position = bornTran.position;
        tran.rotation = Quaternion.Euler(DAnalysisMethod.Inst.GetInspectorRotationValueMethod(bornTran));
    }

    public void Upgrade(HeroAttribute _a)
    {
        base.Upgrade(_a);
        Debug.LogError("卡牌血量/攻击力 " + hp + "   " + hpMax + "   " + atk);
    }
 
    protected override void OnUpdate()
    {
    }

    //透视控制
    public void ControlPass(bool _isOpen)
    {
        GameProp.Inst.ControlShaderPass(tran,"ForwardBase", _isOpen);
    }

    public override void HPControl(float _num, bool _isAdd, bool rangeddamage = false, params DamageSource[] damageSources)
    {
        // While the manager is in its revive state, both healing and damage are dropped entirely.
        if (InstancePortAIManager.Inst.IsReviveState)
        {
            return;
        }
        if (_isAdd)
        {
            hp += _num;
        }
        else
        {
            // Damage is scaled by the reduction; 100 damage at 0.25 reduction takes 75 hp. The
            // statistic below still records the raw 100, truncated to long.
            hp -= _num * (1 - DamageReduction);
        }
        hp = Mathf.Clamp(hp, 0, hpMax);
        ChangeHpUI();
        if (hp <= 0)
        {
            ClearStrike();
            SoundManager.Inst.PlayLevelOnceSound(SoundEffect.ICardDie);
        }
        if (!_isAdd)
        {
            StatisticManager.Inst.AddData(StatisticType.CardDefence, ((long)_num), id);
        }
    }

    /// <summary>
    /// 战斗阻塞卡牌控制 区别区域行走 主卡走到目标点位后 附属卡挤过去
    /// </summary>
    /// <param name="_isEnter"></param>
    public void ControlAgentMove(bool _isEnter)
    {
        // Entering a blocking fight stops nothing: MoveControl(false) frees the mover, sets
        // isBehind and drops the target. On leaving, the lead card stops. A follower within 0.3 of
        // its slot snaps into it. One farther off but within 2.5 of the lead also stops, and
        // StopMove then clears isBehind. Only a follower far from both keeps isBehind true.
        if (isDie)
        {
            return;
        }
        if (_isEnter)
        {
            MoveControl(false);
            targetAI = null;
            RidAtkTargetrAI();
        }
        else
        {
            if (isPlayer)
            {
                StopMove();
            }
            else
            {
                Vector3 playPos = GetPlayerPos();
                Vector3 targetPos = GetTargetPos(playPos);
                isBehind =Vector3.Distance(tran.position, targetPos) >= 0.3f;
                if (!isBehind)
                {
                    tran.position = targetPos;
                    StopMove();
                }
                else if (Vector3.Distance(tran.position, playPos) < 2.5f)
                {
                    StopMove();
                }
            }
            OccludedJudge();
        }
    }

    void StopMove()
    {
        // MoveControl(true) inside this also clears isBehind.
        moveNavSp.CloseMove();
        MoveControl(true);
        CardChangeAnim(AnimType.attackIdle);
    }

    /// <summary>
    /// 更改角色位置控制器
    /// </summary>
    /// <param name="_moveVe"></param>
    public void ControlAgentMoveUpdate(Vector3 _moveVe)
    {
        // An input vector shorter than 10 counts as no input, and the card goes idle. Otherwise
        // the card steers half a unit ahead. Followers get the position predicted one step on:
        // with runSp 6 and deltaTime 0.02 that is 0.12 units along the input direction.
        if (isDie)
        {
            return;
        }
        if (_moveVe.magnitude < 10)
        {
            CardChangeAnim(AnimType.idle);
            return;
        }
        Vector3 _value = _moveVe.normalized * 0.5f;
        ChangeSp(tran.position + _value);
        InstancePortAIManager.Inst.BeNoticeFollow(tran.position+ _moveVe.normalized* Time.deltaTime* runSp);
    }

    /// <summary>
    /// Converts the leader's predicted point into this card's slot. A slot more than 0.5 away marks
    /// the card behind, and from then on it ignores these notices until isBehind is cleared.
    /// </summary>
    public void BeNoticeFollow(Vector3 _pos)
    {
        if (isBehind)
        {
            return;
        }
        _pos = GetTargetPos(_pos);
        var _range = Vector3.Distance(tran.position, _pos);
        isBehind = _range > 0.5f;
        if (isBehind) {
            return; }
        
        ChangeSp(_pos);
    }

    void ChangeSp(Vector3 _pos)
    {
        moveNavSp.ChangeSpeed(runSp);
        CardChangeAnim(AnimType.run);
        // The false flag here is the normal follow move. HighMoveSpeed passes true for catch-up
        // moves.
        moveNavSp.ChangeTarget(_pos, false);
    }

    /// <summary>
    /// 强制跟随
    /// </summary>
    public void BeNoticeFollowLast()
    {
        // Catch-up for a lagging card. Example with cardRange 2: more than 3 from the slot, it
        // runs at 3× toward the leader itself. Between 0.2 and 3 it runs at 2× toward the slot,
        // unless pulled up, in which case it stops where it is. Within 0.2 it snaps into the slot
        // and clears isBehind; when pulled up, CloseMovePullUp clears it instead.
        AICardHero_InstancePort _play= InstancePortAIManager.Inst.playerCard;
        if (_play == null|| _play.tran == null)
        {
            return;
        }
        Vector3 targetPos = GetTargetPos(_play.tran.position);
        if (Vector3.Distance(tran.position, targetPos) > config.Instanceport_cardRange*1.5f)
        {

            HighMoveSpeed(_play.tran.position,3);
            return;
        }
        if (Vector3.Distance(targetPos, tran.position) >= 0.2)
        {
            if (InstancePortAIManager.Inst.isPullUp)
            {
                CloseMovePullUp();
                return;
            }
            HighMoveSpeed(targetPos, 2);
        }
        else
        {
            if (InstancePortAIManager.Inst.isPullUp)
            {
                CloseMovePullUp();
            }
            else
            {
                isBehind = false;
            }
            tran.position = targetPos;
        }
    }

    void CloseMovePullUp()
    {
        MoveControl(true);
        CardChangeAnim(AnimType.attackIdle);
        moveNavSp.CloseMove();
    }

    void MoveControl(bool _isStop)
    {
        // isBehind is always the inverse of the stop flag, so stopping the mover marks the card as
        // settled.
        isBehind = !_isStop;
        moveNavSp.ChangeAIMoveStop(_isStop);
    }

    void HighMoveSpeed(Vector3 _pos, float _spFx)
    {
        moveNavSp.ChangeSpeed(runSp * _spFx);
        moveNavSp.ChangeTarget(_pos, true);
        CardChangeAnim(AnimType.run);
    }

    Vector3 GetPlayerPos()
    {
        AICardHero_InstancePort _play = InstancePortAIManager.Inst.playerCard;
        if (_play == null || _play.tran == null)
        {
            // Without a live lead card, the card's own position is used, so offsets are taken from
            // itself.
            return tran.position;
        }
        return _play.tran.position;
    }

    /// <summary>
    /// 计算坐标位置
    /// </summary>
    /// <param name="_pos"></param>
    /// <returns></returns>
    Vector3 GetTargetPos(Vector3 _pos)
    {
        // This local shadows the card's attack range field. Offsets use the config formation
        // spacing along world axes, not the leader's facing: startID 3 with spacing 2 maps (0,0,0)
        // to (0,0,2).
        float atkRange = config.Instanceport_cardRange;
        switch (startID)
        {
            case 1:
                _pos += Vector3.left* atkRange;
                break;
            case 2:
                _pos += Vector3.right * atkRange;
                break;
            case 3:
                _pos += Vector3.forward * atkRange;
                break;
            case 4:
                _pos += Vector3.back * atkRange;
                break;
        }
        return _pos;
    }
    /// <summary>
    /// 卡牌的攻击状态 确定该状态时 应切换到 近战动作中
    /// </summary>
    public override void AtkUpdate()
    {
        // Attacks happen only while the group is pulled up, and never while a skill runs.
        if (!InstancePortAIManager.Inst.isPullUp)
        {
            return;
        }
        if (isSkill)
        {
            return;
        }
        if (targetAI == null)
        {
            AtkSpotting2();
        }
        else
        {
            AtkEnemy2();
        }
    }

    void AtkSpotting2()
    {
        // When AtkLast returns true, this tick ends without a new search.
        if (AtkLast(false))
        {
            return;
        }
        Spotting(true);
        if (targetAI == null)
        {
            CardChangeAnim(AnimType.attackIdle);
        }
    }

    /// <summary>
    /// 检测目标 通过检测对应区域的 怪物
    /// 目标 有多个 优先攻击距离最短
    /// </summary>
    public override void Spotting(bool _isWall = false)
    {
        // The search is throttled by findTime. It keeps the nearest zombie on the Zombie layer
        // within spottingLen, skipping noOrdinary tags and rebels. Setting End makes AtkEnemy2
        // start a fresh attack cycle on the new target.
        if (TimeManager.TimeTime > findTime)
        {
            GetFindTime();
            System.Collections.Generic.List<Transform> detectorObjs = RangeDetector.Inst.Sphere(Tran, spottingLen, LayerMask.GetMask(GameLayer.Zombie.ToString()));
            AIZombies _tempAIAim = null;
            float _dis = float.MaxValue;
            foreach (var item in detectorObjs)
            {
                AIZombies _aiTemp = AIManager.Inst.GetTagetAIZombie(Tran, item, _isWall);
                if (_aiTemp != null && _aiTemp.AtkTag != AtkZombieTagEnum.noOrdinary && !_aiTemp.IsRebel)
                {
                    float colm = Vector3.Distance(Tran.position, _aiTemp.Tran.position);
                    if (colm < _dis)
                    {
                        _tempAIAim = _aiTemp;
                        _dis = colm;
                    }
                }
            }
            if (_tempAIAim != null)
            {
                targetAI = _tempAIAim;
                ChangeAtkState(ProcessState.End);
            }
        }
    }

    /// <summary>
    /// One attack as a cycle: in End the card checks range and starts a swing, Prepare deals the
    /// hit once, and Run waits for the animation before returning to End.
    /// </summary>
    void AtkEnemy2()
    {
        //回收攻击目标 ,目标是否无效
        if (IsTargetAIDie())
        {
            return;
        }
        if (targetAI.Tran == null)
        {
            RidAtkTargetrAI();
            return;
        }
        //计算角色和目标的间隔距离，这里要特别考虑目标的体积大小，也就是半径
        Vector3 Edir = targetAI.Tran.position;
        Edir.y = Tran.position.y;
        bool isPrepare = atkState == ProcessState.Prepare;
        bool isRun = atkState == ProcessState.Run;
        if (!(isPrepare || isRun))
        {
            if (AIManager.Inst.IsWall(Tran, targetAI.Tran))
            {
                RidAtkTargetrAI();
                return;
            }

            // Gap between body surfaces, with both radii removed. The card engages below AtkRange
            // × cardAtkSpot, disengages above AtkRange, and drops the target beyond AtkRange +
            // 0.3; with AtkRange 1.5 that is a gap over 1.8.
            float colm = Vector3.Distance(Tran.position, targetAI.Tran.position) - (volume + targetAI.volume);
            if (colm > AtkRange)
            {
                isAtkEenter = false;
                //额外增加0.3米距离判断，超出后放弃攻击目标
                if (colm > AtkRange+ 0.3f)
                {
                    RidAtkTargetrAI();
                }
            }
            if (colm < AtkRange * config.cardAtkSpot)
            {
                isAtkEenter = true;
            }
            if (isAtkEenter)
            {
                if (!AttackType())
                {
                    CardChangeAnim(AnimType.attack0, false);
                }
                if (IsAtkTime())
                {
                    Tran.LookAt(Edir);
                    float atkAnimPlayTimeFx = 1;
                    float finalAtkInterval = FinalAtkInterval;
                    // A clip longer than the attack interval is sped up to fit: a 2 s clip with a
                    // 1 s interval plays at speed 2, and the cycle waits 1 s.
                    if (atkAnimPlayTime > finalAtkInterval)
                    {
                        atkAnimPlayTimeFx = atkAnimPlayTime / finalAtkInterval;
                        atkAnimPlayTimeCur = finalAtkInterval;
                    }
                    else
                    {
                        atkAnimPlayTimeCur = atkAnimPlayTime;
                    }
                    anim.speed = atkAnimPlayTimeFx;
                    CardChangeAnim(AtkAnim, false);
                    if (IsMelee)
                    {
                        // The pooled fist object gets a FlyMove if it lacks one, then flies from
                        // the card to the target.
                        GameObject flyObj = ObjectPoolTemp.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_instanceport, "card_normal_fist");
                        if (flyObj.GetComponent<FlyMove>() == null)
                        {
                            flyObj.AddComponent<FlyMove>();
                        }
                        flyObj.GetComponent<FlyMove>().Born(tran.position, targetAI.Tran.position);
                    }
                    ChangeAtkState(ProcessState.Prepare);
                }
            }
        }
        else if (isPrepare)
        {
            //攻击方法
            if (IsMelee)
            {
                PlaySoundCardMelee();
                DelayedHarmMonomer(false, targetAI, 1);
                SoundManager.Inst.PlayLevelOnceSound(SoundEffect.ICardMeleeAtk);
            }
            else
            {
                RemoteAtk(targetAI, 1, false);
                PlaySoundCardMelee();
                SoundManager.Inst.PlayLevelOnceSound(SoundEffect.ICardRemoteAtk);
            }
            //攻击时间
            atkStartTime = TimeManager.TimeTime + atkAnimPlayTimeCur;
            ChangeAtkState(ProcessState.Run);
        }
        else
        {
            if (TimeManager.TimeTime > atkStartTime)
            {
                isAtkEenter = AttackType();
                // Reduces to: the attack type check passed, or the target can no longer be
                // attacked.
                if (isAtkEenter || (!isAtkEenter && !AIManager.Inst.IsCanAtkAIZombie(targetAI)))
                {
                    moveNav.ChangeEnable(true);
                }
                //攻击结束
                ChangeAtkState(ProcessState.End);
            }
        }
    }

    /// <summary>
    /// 去除已知近战攻击目标
    /// </summary>
    public void RidAtkTargetrAI()
    {
        // Clears the target and resets the cycle to End so the next search starts cleanly.
        PauseSoundCardMelee();
        targetAI = null;
        ChangeAtkState(ProcessState.End);
    }


    /// <summary>
    /// 遮挡判定
    /// 改变透视状态
    /// </summary>
    void OccludedJudge()
    {
        if (Time.time > updateOccTime)
        {
            // Tests the line from one unit above the card to the camera. A blocked line turns the
            // see-through pass on.
            bool _isCol = AIManager.Inst.IsWall(tran.position + Vector3.up * 1, InstancePortManager.Inst.mainCamera.transform.position);
            updateOccTime += 0.2f;
            if (isOcc != _isCol)
            {
                isOcc = _isCol;
                ControlPass(isOcc);
            }
        }
    }

    public void ChangeState(EmployeeActivityEnum _state)
    {
        ChangeState(_state, false);
    }

    protected override void ChangeState(EmployeeActivityEnum _state, bool bolt = false)
    {
        // The base ChangeState() runs before wu is overwritten. Die is guarded by isDie so
        // StateDie runs once. Values without a case are only recorded in wu.
        ChangeState();
        wu = _state;
        DebugGame.Log("~~~~~~~~~~" + tran.name+ "  " +wu);
        switch (wu)
        {
            case EmployeeActivityEnum.Work:
                MyStateManager.TranslateTo<StateWork>(this);
                break;
            case EmployeeActivityEnum.Die:
                if (!isDie)
                {
                    MyStateManager.TranslateTo<StateDie>(this);
                }
                break;
            case EmployeeActivityEnum.Atk:
                MyStateManager.TranslateTo<StateAtk>(this);
                break;
        }
    }

    public void ExitPre()
    {
        CardChangeAnim(AnimType.idle, false);
        moveNavSp.CloseMove();
    }

    protected override void OnManTriggerEnter(Collider _col)
    {
        base.OnManTriggerEnter(_col);
        // Forwards each trigger contact, with this cardID, to the manager's collider tracking.
        InstancePortAIManager.Inst.EnterAICardCol(_col.transform, cardID);
    }
    protected override void OnManTriggerExit(Collider _col)
    {
        base.OnManTriggerExit(_col);
        InstancePortAIManager.Inst.ExitAICardCol(_col.transform, cardID);
    }

    /// <summary>
    /// 完全回收删除
    /// </summary>
    public void Exit()
    {
        // Tears the card down for good: skills, the manager's collider record, the object, the
        // manager's card list and the UI vertex, in that order.
        ClearSkillList();
        InstancePortAIManager.Inst.RemoveCardCol(cardID);
        Tran.gameObject.SetActive(false);
        DebugGame.LogError("野外探索英雄离场" + tran.name);
        GameObject.Destroy(Tran.gameObject);
        InstancePortAIManager.Inst.RemoveAICard(this);
        UIProp.Inst.RecycleVertex(1, vertexUI.gameObject);
    }
}
