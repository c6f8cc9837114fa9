/*
 * Runs the player's four camp skills, sharing one energy pool that refills in steps at most once
 * per second up to a cap, and keeping one TCPSkillInfo cooldown record per configured skill ID.
 * Awake must run first: it builds the records from the command-point table and caches scale and
 * slow values. Start then sets the starting energy and marks every skill ready, and Update
 * advances cooldowns and energy. IsISActivate tells whether a skill is ready and affordable.
 * SkillOne to SKillFour spend energy, restart that skill's cooldown and play its effect. Delayed
 * parts of an effect act only while the game state is Run.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using DG.Tweening;
using Random = UnityEngine.Random;
using static EventProp;

public class TempCampSkillManager
{
    public static readonly TempCampSkillManager Inst = Singleton<TempCampSkillManager>.Inst;
    /// <summary>
    /// These config values are read from TempCampProp on every access, so a replaced config is seen
    /// at once.
    /// </summary>
    private int playerSkillEnergyMax { get { return TempCampProp.Inst.config.PlayerSkillEnergyMax; } }
    private int playerSkillInitEnergy { get { return TempCampProp.Inst.config.PlayerSkillInitEnergy; } }
    private int playerSkillSRecoverEnergy { get { return TempCampProp.Inst.config.PlayerSkillSRecoverEnergy; } }
    private TempcampConfig config { get { return TempCampProp.Inst.config; } }
    /// <summary>
    /// 技能“是否激活”的状态
    /// </summary>
    public bool skillActiveState;
    /// <summary>
    /// Share of the progress bar that one energy point fills, set in Awake to 1 /
    /// PlayerSkillEnergyMax; a max of 100 gives 0.01.
    /// </summary>
    public float progressBar;
    private Transform SkilParent { get { return TempCampManage.Inst.SkilParent; } }
    /// <summary>
    /// 用于中断玩家的拖动释放技能
    /// </summary>
    private List<UIImageClickDrag_TempCamp> uIImageClickDrag_TempCamps = new List<UIImageClickDrag_TempCamp>();
    /// <summary>
    /// Registers a drag handle for InterruptSkill; nothing stops the same handle being added twice,
    /// in which case it is interrupted twice.
    /// </summary>
    public void AddUIImageClickDrag_TempCamps(UIImageClickDrag_TempCamp _tempCamp)
    {
        uIImageClickDrag_TempCamps.Add(_tempCamp);
    }
    /// <summary>
    /// 玩家能量
    /// </summary>
    private int skillEnergy;
    /// <summary>
    /// Time of the last energy refill tick; because it starts at zero, the first Update after
    /// TimeTime reaches 1 second adds energy at once.
    /// </summary>
    private float EnergyADDTime;
    public int SkillEnergy { get { return skillEnergy; } }
    /// <summary>
    /// One cooldown record per skill ID, filled in Awake; the skill methods index IDs 1 to 4
    /// directly, so those IDs must exist in the table.
    /// </summary>
    public Dictionary<int, TCPSkillInfo> tCPSkillInfoDic = new Dictionary<int, TCPSkillInfo>();
    /// <summary>
    /// Table keys set by Awake; Update walks this list, so Update cannot run before Awake.
    /// </summary>
    public List<int> skillIDs;
    private float[] playerSkillOneNumbers { get { return TempCampProp.Inst.config.PlayerSkillOneNumbers; } }
    /// <summary>
    /// 玩家技能二数值(对怪物移速的影响值)
    /// </summary>
    private float playerSkillTwoNumber;
    public float PlayerSkillTwoNumber { get { return playerSkillTwoNumber; } }
    public bool IsCancelSkill;
    /// <summary>
    /// Scale factors for the bomb and ice effects, Range × 2 / 10 from the table; a Range of 5
    /// gives 1, which leaves the effect at its prefab size.
    /// </summary>
    private float bomberTimes;
    private float icicleTimes;
    /// <summary>
    /// Creates one record per key, skipping a key already present, and caches skill 2's EffectNum
    /// for PlayerSkillTwoNumber and the skill 2 description.
    /// </summary>
    public void Awake()
    {
        skillIDs = TempcampCommandPointReader.GetAllKey();
        foreach (int _id in skillIDs)
        {
            if (!tCPSkillInfoDic.ContainsKey(_id))
            {
                TCPSkillInfo _tCPSkillInfo = new TCPSkillInfo(_id);
                tCPSkillInfoDic.Add(_id, _tCPSkillInfo);
                if (_id == 2)
                {
                    playerSkillTwoNumber = _tCPSkillInfo.TcpData.EffectNum;
                }
            }
        }
        progressBar = 1f / playerSkillEnergyMax;
        bomberTimes = TempcampCommandPointReader.Lookup(1).Range * 2 / 10f;
        icicleTimes = TempcampCommandPointReader.Lookup(2).Range * 2 / 10f;
    }

    /// <summary>
    /// Sets energy to its initial value and makes every skill usable at once, overriding the
    /// cooldown that each TCPSkillInfo starts in its constructor.
    /// </summary>
    public void Start()
    {
        skillEnergy = playerSkillInitEnergy;
        ResettCPSkillInfo();
    }

    public void Update()
    {
        // Only skills that are cooling down are updated; a ready skill keeps its state until a
        // Skill method starts its cooldown again.
        foreach (int key in skillIDs)
        {
            TCPSkillInfo _tCPSkillInfo = tCPSkillInfoDic[key];
            if (!_tCPSkillInfo.ISActivate)
            {
                _tCPSkillInfo.UpdateInfo();
            }
        }
        // Energy grows in whole ticks of at least one second and is capped; with 98 energy, a
        // recovery of 5 and a max of 100, the result is 100.
        if (TimeManager.TimeTime - EnergyADDTime >= 1f)
        {
            EnergyADDTime = TimeManager.TimeTime;
            skillEnergy = Mathf.Min(skillEnergy + playerSkillSRecoverEnergy, playerSkillEnergyMax);
        }
    }

    /// <summary>
    /// 游戏重新开始初始化
    /// </summary>
    private void ResettCPSkillInfo()
    {
        foreach (TCPSkillInfo _tCPSkillInfo in tCPSkillInfoDic.Values)
        {
            // A countdownSchedule of 1 shows each skill's bar as full.
            _tCPSkillInfo.StartTime = TimeManager.TimeTime;
            _tCPSkillInfo.ISActivate = true;
            _tCPSkillInfo.countdown = 0f;
            _tCPSkillInfo.countdownSchedule = 1f;
        }
    }
    /// <summary>
    /// 点击技能按钮调用的方法
    /// </summary>
    /// <param name="skillId"></param>
    public bool IsISActivate(int skillId, out float _skillcost)
    {
        TCPSkillInfo _tCPSkillInfo = tCPSkillInfoDic[skillId];
        _skillcost = _tCPSkillInfo.TcpData.Expend;
        if (!_tCPSkillInfo.ISActivate)
        {
            GlobalNotifier.Notify(HintMessageEvent.Name, new HintMessageEvent(1, UIMainProp.Inst.GetLanguage(6472)));
        }
        else if (skillEnergy < _tCPSkillInfo.TcpData.Expend)
        {
            GlobalNotifier.Notify(HintMessageEvent.Name, new HintMessageEvent(1, UIMainProp.Inst.GetLanguage(6471)));
        }
        return skillEnergy >= _tCPSkillInfo.TcpData.Expend && _tCPSkillInfo.ISActivate;
    }
    public TCPSkillInfo GetTCPSkillInfo(int skillId)
    {
        return tCPSkillInfoDic[skillId];
    }
    public GameObject GetSkillRangeObj(int skillId)
    {
        return GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_tempcamp_playerskill,
            skillId.ToString(), true);
    }
    /// <summary>
    /// Spends the cost truncated to int, restarts the cooldown by setting StartTime and clearing
    /// ISActivate, plays the bomb sequence and calls BuryThePoint with 1038. Only energy is checked
    /// here, not the cooldown; with too little energy nothing happens.
    /// </summary>
    public void SkillOne(Vector3 coordinate)
    {
        TCPSkillInfo _tCPSkillInfo = tCPSkillInfoDic[1];
        if (skillEnergy >= _tCPSkillInfo.TcpData.Expend)
        {
            skillEnergy -= (int)_tCPSkillInfo.TcpData.Expend;
            _tCPSkillInfo.StartTime = TimeManager.TimeTime;
            _tCPSkillInfo.ISActivate = false;
            SkillOneAnimation(coordinate);
            SDKManager.inst.BuryThePoint(1038);
        }
    }
    /// <summary>
    /// 获取炸弹技能的伤害
    /// </summary>
    /// <returns></returns>
    public float GetSkillOneHarmNumber(AIZombies _aIZombies)
    {
        switch (_aIZombies.Type)
        {
            case 0:
                return playerSkillOneNumbers[0] * _aIZombies.HPMax;
            case 1:
                return playerSkillOneNumbers[1] * _aIZombies.HPMax;
            case 2:
                return playerSkillOneNumbers[2] * _aIZombies.HPMax;
        }
        return 0;
    }
    /// <summary>
    /// Same spend-and-cooldown steps as SkillOne, for skill 2; short energy only writes a debug
    /// log.
    /// </summary>
    public void SkillTwo(Vector3 coordinate)
    {
        TCPSkillInfo _tCPSkillInfo = tCPSkillInfoDic[2];
        if (skillEnergy >= _tCPSkillInfo.TcpData.Expend)
        {
            skillEnergy -= (int)_tCPSkillInfo.TcpData.Expend;
            _tCPSkillInfo.StartTime = TimeManager.TimeTime;
            _tCPSkillInfo.ISActivate = false;
            SkillTwoAnimation(coordinate);
            SDKManager.inst.BuryThePoint(1039);

        }
        else
        {
            DebugGame.Log("提示能量不足！！！");
        }
    }
    /// <summary>
    /// Same steps for skill 3, which then drops the barricade at the given point.
    /// </summary>
    public void SkillThree(Vector3 coordinate)
    {
        TCPSkillInfo _tCPSkillInfo = tCPSkillInfoDic[3];
        if (skillEnergy >= _tCPSkillInfo.TcpData.Expend)
        {
            skillEnergy -= (int)_tCPSkillInfo.TcpData.Expend;
            _tCPSkillInfo.StartTime = TimeManager.TimeTime;
            _tCPSkillInfo.ISActivate = false;
            SkillThreeAnimation(coordinate);
            SDKManager.inst.BuryThePoint(1040);
        }
    }
    /// <summary>
    /// 技能Three动画播放完成回调
    /// </summary>
    private void CreatAIRoadback(Vector3 coordinate)
    {
        TempCampAIManager.Inst.CreatAIRoadback(coordinate);
    }
    /// <summary>
    /// Without VIP and outside the guide, it opens the VIP purchase window and returns before
    /// spending energy. Otherwise it follows the same steps for skill 4, which heals the door
    /// instead of targeting a point.
    /// </summary>
    public void SKillFour()
    {
        if (!TempcampShop.Inst.IsVIP && !GameProp.Inst.isGuide)
        {
            UIManager.Show<UITempCampVipBuy>();
            return;
        }
        TCPSkillInfo _tCPSkillInfo = tCPSkillInfoDic[4];
        if (skillEnergy >= _tCPSkillInfo.TcpData.Expend)
        {
            skillEnergy -= (int)_tCPSkillInfo.TcpData.Expend;
            _tCPSkillInfo.StartTime = TimeManager.TimeTime;
            _tCPSkillInfo.ISActivate = false;
            SKillFourAnimation();
            SDKManager.inst.BuryThePoint(1041);
        }
    }
    /// <summary>
    /// Tells every registered drag handle to interrupt its skill drag.
    /// </summary>
    public void InterruptSkill()
    {
        foreach (UIImageClickDrag_TempCamp _tempCamp in uIImageClickDrag_TempCamps)
        {
            _tempCamp.InterruptSkill();
        }
    }
    /// <summary>
    /// Returns a title and a detail line from the language table. Skill 1 shows its three type
    /// shares as percents (0.3 becomes 30). Skill 2 shows its slow as 1 minus the cached value (0.6
    /// gives 40) and passes a fixed 10 as the second argument. An unknown ID returns two nulls.
    /// </summary>
    public string[] GetSkillDescription(int skillId)
    {
        string[] yy = new string[2];
        switch (skillId)
        {
            case 1:
                yy[0] = UIMainProp.Inst.GetLanguageStr(6461);
                yy[1] = string.Format(UIMainProp.Inst.GetLanguageStr(6466), playerSkillOneNumbers[0] * 100, 
                    playerSkillOneNumbers[1] * 100, playerSkillOneNumbers[2] * 100);
                break;
            case 2:
                yy[0] = UIMainProp.Inst.GetLanguageStr(6462);
                yy[1] = string.Format(UIMainProp.Inst.GetLanguageStr(6467), (1f - playerSkillTwoNumber) * 100,
                    10);
                break;
            case 3:
                yy[0] = UIMainProp.Inst.GetLanguageStr(6463);
                TempcampCommandPoint _tCP = TempcampCommandPointReader.Lookup(3);
                yy[1] = string.Format(UIMainProp.Inst.GetLanguageStr(6468), _tCP.EffectNum * 100);
                break;
            case 4:
                yy[0] = UIMainProp.Inst.GetLanguageStr(6464);
                TempcampCommandPoint _tCP4 = TempcampCommandPointReader.Lookup(4);
                yy[1] = string.Format(UIMainProp.Inst.GetLanguageStr(6469), _tCP4.EffectNum * 100);
                break;
            default:
                break;
        }

        return yy;
    }
    /// <summary>
    /// 播放技能攻击的动画
    /// </summary>
    private ParticleSystem bomberFlyPS;
    /// <summary>
    /// The effect objects below are loaded on first use and then kept, so each skill reuses one
    /// instance, and a new cast restarts it instead of adding another.
    /// </summary>
    private ParticleSystem bomberPS;
    /// <summary>
    /// 轰炸动画
    /// </summary>
    private void SkillOneAnimation(Vector3 coordinate)
    {
        // The plane effect plays where it was placed under SkilParent. After PlayerSkillBomberTime
        // the explosion plays at the target, and after PlayerSkillBomberSoundTime the damage and
        // sound are applied, so hit timing is set apart from the visuals. Each delayed step
        // rechecks ISGameRun.
        if (bomberFlyPS == null)
        {
            bomberFlyPS = LoadSkillPSObj("Atspt_bomber_fly").GetComponent<ParticleSystem>();
            bomberFlyPS.transform.localPosition = Vector3.zero;
        }
        PlayParticleSystem(bomberFlyPS, Vector3.zero, false);
        SeqCallback _bomberCallback = new SeqCallback();
        _bomberCallback.GetSeq(config.PlayerSkillBomberTime, () => {
            if (ISGameRun())
            {
                if (bomberPS == null)
                {
                    bomberPS = LoadSkillPSObj("Atspt_bomber").GetComponent<ParticleSystem>();
                    // Scaling happens inside the first-load branch, so the factor is applied once
                    // and is not compounded on every cast.
                    bomberPS.transform.localScale *= bomberTimes;
                }
                PlayParticleSystem(bomberPS, coordinate);
            }
        });
        SeqCallback _bomberCallback_Sound = new SeqCallback();
        _bomberCallback_Sound.GetSeq(config.PlayerSkillBomberSoundTime, () => {
            if (ISGameRun())
            {
                // Every collider on the Zombie layer within the skill's Range is found, but only
                // those whose ColTools links an AIZombies take damage.
                float distance = tCPSkillInfoDic[1].TcpData.Range;
                List<Transform> _enemys = RangeDetector.Inst.Sphere(coordinate, distance,
                 LayerMask.GetMask(new string[] { GameLayer.Zombie.ToString() }));
                foreach (var item in _enemys)
                {
                    ColTools _colTools = item.GetComponent<ColTools>();
                    if (_colTools != null)
                    {
                        AIZombies _aIZombies = _colTools.ai as AIZombies;
                        if (_aIZombies != null)
                        {
                            float _harm = GetSkillOneHarmNumber(_aIZombies);
                            _aIZombies.BeHurt(_harm);
                        }
                    }
                }
                SoundManager.Inst.PlayLevelOnceSound(SoundEffect.TCPlayerSkillOne);
            }
        });
    }

    private ParticleSystem iciclePS;
    /// <summary>
    /// The ice effect plays at once. The slow and sound follow after PlayerSkillBomberIcicleTime,
    /// or in the same frame when that delay is zero or less.
    /// </summary>
    private void SkillTwoAnimation(Vector3 coordinate)
    {
        if (iciclePS == null)
        {
            iciclePS = LoadSkillPSObj("Atspt_icicle").transform.Find("ice").GetComponent<ParticleSystem>();
            iciclePS.transform.localScale *= icicleTimes;
        }
        PlayParticleSystem(iciclePS, coordinate);
        if (config.PlayerSkillBomberIcicleTime > 0f)
        {
            SeqCallback _callback = new SeqCallback();
            _callback.GetSeq(config.PlayerSkillBomberIcicleTime, () => {
                SkillTwoSound(coordinate);
            });
        }
        else
        {
            SkillTwoSound(coordinate);
        }
    }
    /// <summary>
    /// Starts the slow on each zombie in Range whose AI is an AIZombies_TempCamp and leaves other
    /// AI types untouched; nothing happens unless the game is running.
    /// </summary>
    private void SkillTwoSound(Vector3 coordinate)
    {
        if (ISGameRun())
        {
            float distance = tCPSkillInfoDic[2].TcpData.Range;
            List<Transform> _enemys = RangeDetector.Inst.Sphere(coordinate, distance,
             LayerMask.GetMask(new string[] { GameLayer.Zombie.ToString() }));
            DebugGame.Log("check speed _enemys "+ _enemys.Count);
            foreach (var item in _enemys)
            {
                ColTools _colTools = item.GetComponent<ColTools>();
                if (_colTools != null)
                {
                    AIZombies_TempCamp _aIZombies = _colTools.ai as AIZombies_TempCamp;
                    if (_aIZombies != null)
                    {
                        _aIZombies.StartPlayerSkill();
                    }
                }
            }
            SoundManager.Inst.PlayLevelOnceSound(SoundEffect.TCPlayerSkillTwo);
        }
    }
    private GameObject barricadeObj;
    /// <summary>
    /// One barricade object is reused: it is moved to the point, shown, and its drop animation is
    /// played. After PlayerSkillbarricade its burst and sound play. After a fixed 0.75 seconds it
    /// spawns the roadblock AI, only while running, and it is hidden in every case.
    /// </summary>
    private void SkillThreeAnimation(Vector3 coordinate)
    {
        if (barricadeObj == null)
        {
            barricadeObj = LoadSkillPSObj("Atspt_barricade");
        }
        barricadeObj.transform.position = coordinate;
        barricadeObj.SetActive(true);
        barricadeObj.transform.Find("anicont").GetComponent<Animator>().Play("diaoluo");
        if (config.PlayerSkillbarricade > 0f)
        {
            SeqCallback _callback = new SeqCallback();
            _callback.GetSeq(config.PlayerSkillbarricade, () => {
                SkillThreeSound(coordinate);
            });
        }
        else
        {
            SkillThreeSound(coordinate);
        }
        SeqCallback _callbackSqan = new SeqCallback();
        _callbackSqan.GetSeq(0.75f, () => {
            if (ISGameRun())
            {
                CreatAIRoadback(coordinate);
            }
            barricadeObj.SetActive(false);
        });
    }
    /// <summary>
    /// Plays the barricade's vfxcont particles wherever the barricade already stands, since the
    /// position is not overwritten, along with the sound, only while running.
    /// </summary>
    private void SkillThreeSound(Vector3 coordinate)
    {
        if (ISGameRun())
        {
            ParticleSystem _particleSystem = barricadeObj.transform.Find("vfxcont").GetComponent<ParticleSystem>();
            PlayParticleSystem(_particleSystem, coordinate, false);
            SoundManager.Inst.PlayLevelOnceSound(SoundEffect.TCPlayerSkillThree);
        }
    }
    private ParticleSystem timePS;
    /// <summary>
    /// The heal is immediate, adding skill 4's EffectNum to the door's HP. Unlike the other skills,
    /// it is not gated by the game state.
    /// </summary>
    private void SKillFourAnimation()
    {
        if (timePS == null)
        {
            timePS = LoadSkillPSObj("Atspt_time").transform.Find("cont_time").GetComponent<ParticleSystem>();
        }
        PlayParticleSystem(timePS, TempCampManage.Inst.Skill4.position);
        TCPSkillInfo _tCPSkillInfo = tCPSkillInfoDic[4];
        TempCampAIManager.Inst.GetDoor().ADDHp(_tCPSkillInfo.TcpData.EffectNum);
        SoundManager.Inst.PlayLevelOnceSound(SoundEffect.TCPlayerSkillFour);
    }
    /// <summary>
    /// Creates the prefab from the player-skill bundle and parents it under SkilParent.
    /// </summary>
    private GameObject LoadSkillPSObj(string name)
    {
        GameObject _gameObject = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_tempcamp_playerskill, name, true);
        _gameObject.transform.parent = SkilParent;
        return _gameObject;
    }
    /// <summary>
    /// Simulate(0f), with Unity's default restart, rewinds the system before Play, so an effect
    /// still running from an earlier cast starts over; passing isVe false keeps the current
    /// position.
    /// </summary>
    private void PlayParticleSystem(ParticleSystem _particleSystem, Vector3 coordinate, bool isVe = true)
    {
        if (isVe)
        {
            _particleSystem.transform.position = coordinate;
        }
        _particleSystem.Simulate(0f);
        _particleSystem.Play();
    }
    /// <summary>
    /// 游戏正在运行状态
    /// </summary>
    private bool ISGameRun()
    {
        // True only in ProcessStateAug.Run; delayed callbacks use it to drop effects that land
        // after the game has stopped running.
        return TempCampManage.Inst.GameState == ProcessStateAug.Run;
    }
}


/// <summary>
/// Cooldown record for one skill, built from its command-point row; it starts cooling down at
/// construction until the manager's Start marks it ready.
/// </summary>
public class TCPSkillInfo
{
    /// <summary>
    /// 技能数据
    /// </summary>
    public TempcampCommandPoint TcpData;
    public int ID;
    public float StartTime;
    public bool ISActivate;
    public float countdown;
    /// <summary>
    /// Reciprocal of CD; multiplying elapsed time by it gives the 0-to-1 progress.
    /// </summary>
    private float skillDifferenceValue;
    public float countdownSchedule;
    public TCPSkillInfo(int id)
    {
        ID = id;
        TcpData = TempcampCommandPointReader.Lookup(ID);
        StartTime = TimeManager.TimeTime;
        ISActivate = false;
        skillDifferenceValue = 1f / TcpData.CD;
    }

    /// <summary>
    /// With a CD of 10 and 4 seconds elapsed, countdown is 6 and countdownSchedule is 0.4. Once
    /// countdown reaches 0 the skill is ready, and on that frame the progress can pass 1 slightly,
    /// since it is not clamped (10.2 seconds gives 1.02).
    /// </summary>
    public void UpdateInfo()
    {
        if (!ISActivate)
        {
            countdown = TcpData.CD - (TimeManager.TimeTime - StartTime);
            countdownSchedule = (TimeManager.TimeTime - StartTime) * skillDifferenceValue;
            if (countdown <= 0)
            {
                ISActivate = true;
            }
        }
        else
        {
            countdownSchedule = 1f;
        }
    }
}
