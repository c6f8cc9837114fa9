/*
 * Plays and mixes all game audio from one shared instance: background music, button clicks, 2D UI
 * clips, distance-weighted ambient sounds on the main scene, and level sounds. Awake must run
 * first with the root transform, because it finds the child sources and fills the channel and
 * category dictionaries that other methods index directly; Start then reads range settings from
 * the game config and starts the music. Sounds are pooled AudioSources that are reused once they
 * stop. Looping sounds are kept in dictionaries under caller keys and moved to idle lists when
 * paused. Main-scene and level sources are muted through the derived flags isMianMusic and
 * isLevelMusic, and turret and weapon-station loops are limited per channel or per effect, with
 * refused keys queued until the playing one is paused.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// A plain class, not a component, so Awake, Start, Update and UpdateLevel run only when outside
/// code calls them, and in that order for the first three.
/// </summary>
public class SoundManager {
    /// <summary>
    /// Root passed to Awake; every child lookup (bgmAS, buttonAS, the three pool parents,
    /// SoundSourceRoot) is resolved relative to it.
    /// </summary>
    private Transform transform;

    /// <summary>
    /// Parent of the 2D UI sources built by CreateNGAS; they are destroyed one by one by
    /// CleanUpMainScenebSound when idle.
    /// </summary>
    private Transform nGASParent;

    /// <summary>
    /// Parent of main-scene ambient sources from CreateAmbientSound when _isLevel is false.
    /// </summary>
    private Transform environmentASParent;
    /// <summary>
    /// Parent of every level source; CleanUpLevelScenebSound destroys all of its children, so
    /// nothing parented here survives leaving a level.
    /// </summary>
    private Transform levelASParent;

    /// <summary>
    /// Listener position used by GetCurrentVolume for distance and pan. It is set in Awake and
    /// dereferenced without a null check, so no main-scene ambient sound may be played before
    /// Awake.
    /// </summary>
    private Transform audioListenerTran;
    /// <summary>
    /// The single shared instance obtained from Singleton&lt;SoundManager&gt;; all callers reach
    /// the manager through this field.
    /// </summary>
    public static readonly SoundManager Inst = Singleton<SoundManager>.Inst;
    /// <summary>
    /// Pool of 2D sources for UI clips. GetIdleNGAS hands out the first one not playing, and its
    /// Count is also used to name newly created level GameObjects.
    /// </summary>
    private List<AudioSource> nGASs = new List<AudioSource>();

    /// <summary>
    /// Looping music source; PlayBgm, playLevelBgm and SwithBgm swap its clip, and its mute follows
    /// isMusic or the SaveSet switch.
    /// </summary>
    private AudioSource bgmAS;
    /// <summary>
    /// Single button-click source; each PlayButton call restarts it, so rapid clicks cut the
    /// previous click off.
    /// </summary>
    private AudioSource buttonAS;
    /// <summary>
    /// Looping main-scene ambient sounds by caller key. PauseCycleAmbientSound removes an entry and
    /// moves its AmbientSound to IdleCycleAmbientSound for reuse.
    /// </summary>
    private Dictionary<string, AmbientSound> cycleAmbientSoundDic = new Dictionary<string, AmbientSound>();
    /// <summary>
    /// Stopped looping sources waiting for reuse. It is shared by keyed cycle sounds and by
    /// moving-object sounds, and GetIdleCycleAmbientSound takes from its end.
    /// </summary>
    private List<AmbientSound> IdleCycleAmbientSound = new List<AmbientSound>();
    /// <summary>
    /// 循环音效id值
    /// </summary>
    private List<int> LoopSoundID = new List<int>();
    /// <summary>
    /// Pool of one-shot ambient sources. Every non-cycle source created by CreateAmbientSound is
    /// added here, including level one-shots built under levelASParent by GetLevelIdleAmbientSound.
    /// </summary>
    private List<AmbientSound> singleAmbientSound = new List<AmbientSound>();

    /// <summary>
    /// Sources currently playing a capped effect, grouped by category. The four keys are added in
    /// Awake and PlaySpecialAmbientSound indexes them directly.
    /// </summary>
    private Dictionary<SpecialSoundEffect, List<AmbientSound>> specialAmbientSound = new Dictionary<SpecialSoundEffect, List<AmbientSound>>();

    /// <summary>
    /// Looping sounds that follow a moving Transform; Update copies each Transform's position into
    /// its AmbientSound every frame and recomputes volume.
    /// </summary>
    private Dictionary<Transform, AmbientSound> moveAmbientSoundDic = new Dictionary<Transform, AmbientSound>();
    /// <summary>
    /// Per-channel queue of cycle sounds refused because another key held the channel;
    /// TreatmentCycleAmbientSoundUpdateData starts the first entry when the holder is paused.
    /// </summary>
    private Dictionary<SpecialChannel, List<SoundInfo>> WaitNotPlayedSoundDic = new Dictionary<SpecialChannel, List<SoundInfo>>();
    /// <summary>
    /// 音效频道被占用情况
    /// </summary>
    private Dictionary<SpecialChannel, string> OccupySoundChannelDic = new Dictionary<SpecialChannel, string>();
    /// <summary>
    /// key对应的音效频道
    /// </summary>
    private Dictionary<string, SpecialChannel> KeySpeclChannelDic = new Dictionary<string, SpecialChannel>();
    /// <summary>
    /// 关卡轮询音效音源列表(避免切换背景音乐导致充值)
    /// </summary>
    private List<AudioSource> LevelNGASs = new List<AudioSource>();
    /// <summary>
    /// 关卡轮询音效音源字典
    /// </summary>
    private Dictionary<string, AudioSource> LevelCycleSsDic = new Dictionary<string, AudioSource>();

    /// <summary>
    /// For each restricted turret effect, the keys currently allowed to loop;
    /// IsPlayLevelTurretAmbientSound admits at most two per effect.
    /// </summary>
    private Dictionary<SoundEffect, List<string>> RestrictionLevelCycleSsDic = new Dictionary<SoundEffect, List<string>>();
    /// <summary>
    /// For each restricted turret effect, keys refused while two were already playing, kept in
    /// arrival order and promoted by PauseLevelTurretLoopSound.
    /// </summary>
    private Dictionary<SoundEffect, List<string>> WaitLevelCycleSsDic = new Dictionary<SoundEffect, List<string>>();
    /// <summary>
    /// 关卡特殊环境音效音源字典
    /// </summary>
    private Dictionary<SpecialSoundEffect, List<AudioSource>> LevelSpecialAmbientSound = new Dictionary<SpecialSoundEffect, List<AudioSource>>();
    /// <summary>
    /// Per-effect pools of turret sources from CreateLevelTurretAs. They are created with isLoop
    /// true, so they are not in LevelNGASs until PauseLevelLoopSound adds them.
    /// </summary>
    private Dictionary<SoundEffect, List<AudioSource>> LevelTurretAmbientSound = new Dictionary<SoundEffect, List<AudioSource>>();

    /// <summary>
    /// Looping level ambient sounds by caller key; PauseLevelCycleAmbientSound moves entries to
    /// levelIdleCycleAmbientSound.
    /// </summary>
    private Dictionary<string, AmbientSound> levelCycleAmbientSoundDic = new Dictionary<string, AmbientSound>();

    /// <summary>
    /// Stopped level cycle sources for reuse by GetLevelIdleCycleAmbientSound.
    /// </summary>
    private List<AmbientSound> levelIdleCycleAmbientSound = new List<AmbientSound>();

    /// <summary>
    /// One-shot level ambient sources searched by GetLevelIdleAmbientSound and refreshed by
    /// UpdateLevelCycleAmbientSound.
    /// </summary>
    private List<AmbientSound> levelSingleAmbientSound = new List<AmbientSound>();
    /// <summary>
    /// 音效使用字典
    /// </summary>
    private Dictionary<string, AudioClip> ACDic = new Dictionary<string, AudioClip>();

    /// <summary>
    /// 是否播放音乐
    /// </summary>
    private bool isMusic = true;
    /// <summary>
    /// 是否播放音效
    /// </summary>
    private bool isSoundEffect = true;

    /// <summary>
    /// Multiplier on the listener-height offset in GetCurrentVolume. It is 1 after InitInfo and 1
    /// minus the clamped SetScaling argument afterwards; a larger value lifts the comparison point
    /// and lowers volume.
    /// </summary>
    private float scaling;

    /// <summary>
    /// Stored by SaveSet together with bgmVolume; only bgmVolume is applied to a source there.
    /// </summary>
    private float allVolume;

    private float bgmVolume;

    private float buttonVolume;

    private float nGVolume;

    private float environmentVolume;

    /// <summary>
    /// Distance at which a non-outside main-scene ambient sound falls to zero volume; read from the
    /// game config in Start.
    /// </summary>
    private float withinAmbientSoundRange;

    /// <summary>
    /// Zero-volume distance for outside main-scene sounds and for every level ambient sound, since
    /// GetLevelCurrentVolume uses only this range.
    /// </summary>
    private float outsideAmbientSoundRange;

    /// <summary>
    /// Fraction of the range used as a vertical offset above the listener, so even a sound directly
    /// below the listener is treated as this far away.
    /// </summary>
    private float highVolumeAttenuationRatio;

    /// <summary>
    /// Master switch and master volume recorded by SaveSet.
    /// </summary>
    private bool allSwitch;

    private bool bgmSwitch;

    private bool buttonSwitch;

    private bool nGSwitch;

    private bool environmentSwitch;

    /// <summary>
    /// True between EnterLevel or EnterInstancePort and the matching exit; it mutes main-scene
    /// pools through isMianMusic and unmutes level pools through isLevelMusic.
    /// </summary>
    private bool isLevel;
    /// <summary>
    /// 是否在主界面
    /// </summary>
    private bool isUIMian;

    /// <summary>
    /// 音量衰减比
    /// </summary>
    private float[] soundSourceVolume = new float[14];
    /// <summary>
    /// 音源坐标
    /// </summary>
    private Vector3[] soundSourceV3 = new Vector3[14];
    /// <summary>
    /// 关卡音效音量
    /// </summary>
    private float levelVolume;

    /// <summary>
    /// 关卡播放 音频监听器
    /// </summary>
    private Transform audioListenerLevelTran;
    /// <summary>
    /// 是否播放音乐
    /// </summary>
    public bool IsMusic {
        get { return isMusic; }
    }
    /// <summary>
    /// 是否播放音效
    /// </summary>
    public bool IsSoundEffect {
        get { return isSoundEffect; }
    }

    /// <summary>
    /// 获取主界面播放状态
    /// </summary>
    private bool isMianMusic {
        get {
            // True means mute. Main-scene sounds are audible only when effects are on, no level is
            // active and the main UI is shown; for example, entering a level makes this true even
            // with effects enabled.
            return (isSoundEffect == false) || isLevel || isUIMian == false;
        }
    }

    /// <summary>
    /// 获取关卡播放状态
    /// </summary>
    private bool isLevelMusic {
        // True means mute. Level sounds are audible only when effects are on, a level is active,
        // and neither the checkpoint nor the temporary camp is suspended.
        get { return (isSoundEffect == false) || isLevel == false || (CheckpointProp.Inst.suspended == true || TempCampManage.Inst.suspended == true); }
    }
    
    #region 共有Api





    /// <summary>
    /// 引擎外唤醒
    /// </summary>
    public void Awake(Transform _tran) {
        // Must be set before the Find calls below and before InitSoundSourceCoordinate, which all
        // resolve children from this root.
        transform = _tran;
        // The listener comes from the camera manager, so CameraManager.Inst must be ready before
        // Awake runs.
        audioListenerTran = CameraManager.Inst.Sound;
        // A missing child with this name makes Find return null and GetComponent throw, so the
        // scene hierarchy must contain these exact names.
        bgmAS = transform.Find("bgmAS").GetComponent<AudioSource>();
        buttonAS = transform.Find("buttonAS").GetComponent<AudioSource>();
        nGASParent = transform.Find("nGASParent");
        environmentASParent = transform.Find("environmentASParent");
        levelASParent = transform.Find("levelASParent");
        
        // Caches the fixed source positions once; later moves of those child objects are not seen
        // by the volume calculations.
        InitSoundSourceCoordinate();

        // Pre-registers every category GetAudioTrackNumberMax can return, because
        // PlaySpecialAmbientSound reads the list with the indexer and would throw on a missing
        // key.
        specialAmbientSound.Add(SpecialSoundEffect.CombustionBottleAtk, new List<AmbientSound>());
        specialAmbientSound.Add(SpecialSoundEffect.SnowballAtk, new List<AmbientSound>());
        specialAmbientSound.Add(SpecialSoundEffect.ZombieATK, new List<AmbientSound>());
        specialAmbientSound.Add(SpecialSoundEffect.ZombieYelp, new List<AmbientSound>());

        // Same four categories for level playback, indexed directly by
        // PlayLevelSpecialAmbientSound.
        LevelSpecialAmbientSound.Add(SpecialSoundEffect.CombustionBottleAtk, new List<AudioSource>());
        LevelSpecialAmbientSound.Add(SpecialSoundEffect.SnowballAtk, new List<AudioSource>());
        LevelSpecialAmbientSound.Add(SpecialSoundEffect.ZombieATK, new List<AudioSource>());
        LevelSpecialAmbientSound.Add(SpecialSoundEffect.ZombieYelp, new List<AudioSource>());
        

        // Every channel JudgmentSpecialChannelEnum can return except Null needs a queue here,
        // since SpecialTreatmentCycleAmbientSound reads it with the indexer.
        WaitNotPlayedSoundDic.Add(SpecialChannel.WeaponStationL, new List<SoundInfo>());
        WaitNotPlayedSoundDic.Add(SpecialChannel.WeaponStationR, new List<SoundInfo>());
        WaitNotPlayedSoundDic.Add(SpecialChannel.AutomaticTurretL, new List<SoundInfo>());
        WaitNotPlayedSoundDic.Add(SpecialChannel.AutomaticTurretR, new List<SoundInfo>());
        
        //初始化武器台 炮塔音效频道占用
        OccupySoundChannelDic.Add(SpecialChannel.WeaponStationL, "");
        // An empty string marks a free channel; a non-empty value is the key currently holding it.
        OccupySoundChannelDic.Add(SpecialChannel.WeaponStationR, "");
        OccupySoundChannelDic.Add(SpecialChannel.AutomaticTurretL, "");
        OccupySoundChannelDic.Add(SpecialChannel.AutomaticTurretR, "");

        //初始化轮询音效状态字典
        RestrictionLevelCycleSsDic.Add(SoundEffect.WeaponStationAtk, new List<string>());
        // Only these two effects are limited; IsPlayLevelTurretAmbientSound lets every other
        // effect through, while PauseLevelTurretLoopSound indexes these lists directly and needs
        // one of these effects.
        RestrictionLevelCycleSsDic.Add(SoundEffect.AutomaticTurretAtk, new List<string>());

        WaitLevelCycleSsDic.Add(SoundEffect.WeaponStationAtk, new List<string>());
        WaitLevelCycleSsDic.Add(SoundEffect.AutomaticTurretAtk, new List<string>());
        
        // Reads the saved toggles last, after all dictionaries exist.
        InitInfo();
    }

    // ?初始化音源坐标
    void InitSoundSourceCoordinate() {
        // Each index 0 to 13 is cast to SoundSource and its enum name is looked up under
        // SoundSourceRoot. If any name has no child, _tran is null and the next line throws.
        for (int i = 0; i < soundSourceVolume.Length; i++) {
            SoundSource _soundSource = (SoundSource)i;
            Transform _tran = transform.Find("SoundSourceRoot/" + _soundSource.ToString());
            // Only positions are stored; the volume cache soundSourceVolume is reset separately by
            // EmptySoundSourceVolumes.
            soundSourceV3[i] = _tran.position;
        }
    }
    
    
    //初始化信息    
    void InitInfo() {
        // Starts with the full height offset until SetScaling is called.
        scaling = 1f;

        // The saved value is "music,effect" with 1 for on and 0 for off; for example "1,0" gives
        // music on and effects off.
        string _str = ReadWrite.Inst.SoundSetData.Read(false);
        if (string.IsNullOrEmpty(_str) == false) {
            string[] _strs = _str.Split(',');
            // Both of the first two fields must be non-empty; extra fields are ignored, and
            // int.Parse throws on non-numeric text.
            if (_strs.Length >= 2 && string.IsNullOrEmpty(_strs[0]) == false && string.IsNullOrEmpty(_strs[1]) == false) {
                this.isMusic = int.Parse(_strs[0]) != 0;
                this.isSoundEffect = int.Parse(_strs[1]) != 0;
                // Valid saved data is kept as is and is not rewritten.
                return;
            }
        }
        // Missing or short data falls back to both on and is written back, so the next launch
        // reads "1,1".
        this.isMusic = true;
        this.isSoundEffect = true;
        SaveSetSoundDate();
    }

    void SaveSetSoundDate() {
        // Builds the same two-field format InitInfo parses, for example "0,1" for music off and
        // effects on.
        string _str = "";
        _str += isMusic ? "1" : "0";
        _str += ("," + (isSoundEffect ?"1" : "0"));
        ReadWrite.Inst.SoundSetData.Write(_str);
    }

    public void Start() {
        // Ranges and levelVolume are read here rather than in Awake, so Start must run before any
        // ambient or level sound has its volume computed.
        withinAmbientSoundRange = GameProp.Inst.MyGameConfig.WithinAmbientSoundRange;
        outsideAmbientSoundRange = GameProp.Inst.MyGameConfig.OutsideAmbientSoundRange;
        highVolumeAttenuationRatio = GameProp.Inst.MyGameConfig.HighVolumeAttenuationRatio;
        levelVolume = GameProp.Inst.MyGameConfig.LevelVolume;

        // Starts on the main UI, so main-scene sounds are audible whenever effects are on.
        isUIMian = true;
        PlayBgm();
        // Clears the per-source cache and recomputes volumes of any sounds already playing.
        UpdateCamera();
        UpdateSound(false);
    }

    public void Update() {
        // Called each frame by the owner; only moving-object sounds are refreshed here, while
        // other sounds update through UpdateCamera and UpdateLevel.
        if (moveAmbientSoundDic.Count > 0) {
            foreach (KeyValuePair<Transform, AmbientSound> _kvp in moveAmbientSoundDic) {
                Transform _transform = _kvp.Key;
                AmbientSound _ambientSound = _kvp.Value;
                // A destroyed Transform compares equal to null in Unity, so its entry is skipped
                // but stays in the dictionary until ExitPlayMoveAmbientSound removes it.
                if (_transform != null && _ambientSound != null) {
                    _ambientSound.SetPosition(_transform.position);
                    // Recomputes volume and pan from the new position; with SoundSource.Null the
                    // position is used directly.
                    GetCurrentVolume(_ambientSound);
                }
            }
        }
    }

    /// <summary>
    /// 设置主界面状 态
    /// </summary>
    /// <param name="_state">true 主界面</param>
    public void SetUiMainState(bool _state) {
        // Re-applies main-scene mute to every main pool, because isMianMusic depends on isUIMian.
        isUIMian = _state;
        UpdateSound(false);
    }


    //打开商店
    public void ShopMianSoundS() {
        // Stops every main pool source first, then releases each cycle key so queued channel
        // sounds are promoted or channels freed.
        UpdateSound(true);
        // Iterates a copy of the keys because PauseCycleAmbientSound removes entries from
        // cycleAmbientSoundDic.
        foreach (string _key in new List<string>(cycleAmbientSoundDic.Keys)) {
            PauseCycleAmbientSound(_key);
        }
    }

    //播放背景音乐
    public void PlayBgm() {
        if (bgmAS != null) {
            // Music mute follows isMusic only; isSoundEffect has no effect on the music.
            this.bgmAS.clip = GetAudioClip(SoundEffect.MianBgm);
            this.bgmAS.loop = true;
            this.bgmAS.mute = !isMusic;
            this.bgmAS.Play();
        }
    }

    //停止背景音乐
    public void ShopBgm() {
        // Relies on bgmAS having been found in Awake.
        this.bgmAS.Stop();
    }

    //播放按钮音效
    public void PlayButton(SoundEffect _soundEffect = SoundEffect.ButtonClick) {
        // Button mute follows isSoundEffect only, not the level or main UI state.
        if (buttonAS != null) {
            this.buttonAS.clip = GetAudioClip(_soundEffect);
            this.buttonAS.loop = false;
            this.buttonAS.mute = !isSoundEffect;
            this.buttonAS.Play();
        }
    }

    /// <summary>
    /// 清空音源音量
    /// </summary>
    void EmptySoundSourceVolumes() {
        for (int i = 0; i < soundSourceVolume.Length; i++) {
            // -1 marks a fixed source slot as not yet measured; GetCurrentVolume computes distance
            // only for slots still holding -1.
            this.soundSourceVolume[i] = -1f;
        }
    }

    /// <summary>
    /// 获取当前音量
    /// </summary>
    /// <param name="ambientSound"></param>
    void GetCurrentVolume(AmbientSound ambientSound) {
        // Sounds whose source was destroyed are left untouched.
        if (ambientSound == null || ambientSound.AudioSource == null) {
            return;
        }

        AudioSource _audioSource = ambientSound.AudioSource;
        SoundSource _soundSource = ambientSound.SoundSource;
        Vector3 _ambientSoundV3 = ambientSound.Position;
        // Outside sounds use the outside range; for example, a range of 100 means volume reaches
        // zero at 100 units.
        float _range = ambientSound.IsOutside ? outsideAmbientSoundRange : withinAmbientSoundRange;
        // Height offset above the listener; for example, range 100, ratio 0.2 and scaling 1 give
        // 20 units, while SetScaling(1) makes scaling 0 and removes the offset.
        float _attenuation = _range * highVolumeAttenuationRatio * scaling;
        float _v3Range = 0;
        float _v1Range = 0;
        // Fixed sources use the cached child position from soundSourceV3 instead of the
        // AmbientSound's own Position.
        if (_soundSource != SoundSource.Null) {
            int _soundSourceIndex = (int)_soundSource;
            // When the slot is not -1 both distances stay 0, which below gives full volume and
            // centred pan.
            if (soundSourceVolume[_soundSourceIndex] == -1f) {
                Vector3 _v3 = soundSourceV3[_soundSourceIndex];
                // Distance from the listener to a point at the source's x and z but at the
                // listener's height plus the offset; with no offset, listener (0,10,0) and source
                // (30,y,40) give 50.
                _v3Range = Vector3.Distance(audioListenerTran.position, new Vector3(_v3.x, audioListenerTran.position.y + _attenuation, _v3.z));
                // Pan grows by 0.02 per unit of x difference; a listener 30 units to the source's
                // positive x gives 0.6, and 50 units or more reaches the clamp at 1.
                _v1Range = (audioListenerTran.position.x - _v3.x) * 0.01f * 2;
            }
        } else {
            _v3Range = Vector3.Distance(audioListenerTran.position, new Vector3(_ambientSoundV3.x, audioListenerTran.position.y + _attenuation, _ambientSoundV3.z));
            _v1Range = (audioListenerTran.position.x - _ambientSoundV3.x) * 0.01f * 2;
        }


        // Anything closer than 4 units plays at full volume regardless of range.
        if (_v3Range < 4f) {
            _audioSource.volume = 1f;
        } else {
            // Linear falloff: distance 50 with range 100 gives 0.5, and distances at or beyond the
            // range give 0.
            _audioSource.volume = Mathf.Clamp(1 - _v3Range / _range, 0f, 1f);
        }
        _audioSource.panStereo = Mathf.Clamp(_v1Range, -1f, 1f);
    }

    /// <summary>
    /// 播放单次 环境音效
    /// </summary>
    /// <param name="_soundEffect"></param>
    /// <param name="_soundSource"></param>
    /// <param name="v3"></param>
    public void PlaySingleAmbientSound(SoundEffect _soundEffect, SoundSource _soundSource, Vector3 _vector3, bool isOutside = false) {

        // Reuses a stopped one-shot source or creates a new one; SetInit then overwrites its
        // source type and position for this play.
        AmbientSound _ambientSound = GetIdleAmbientSound(_soundSource, _vector3, isOutside);
        AudioSource _audioSource = _ambientSound.AudioSource;
        _ambientSound.SetInit(_soundSource, _vector3);

        _audioSource.loop = false;
        // Main-scene ambient one-shots follow isMianMusic, so they are silent inside levels.
        _audioSource.mute = isMianMusic;
        _audioSource.clip = GetAudioClip(_soundEffect);
        // Volume and pan are set before Play so the first frame already uses the right level;
        // later updates come from UpdateCamera.
        GetCurrentVolume(_ambientSound);
        _audioSource.Play();
    }

    /// <summary>
    /// 获取闲置 环境音源
    /// </summary>
    AmbientSound GetIdleAmbientSound(SoundSource _soundSource, Vector3 _vector3, bool isOutside = false) {
        // Walks backwards so RemoveAt does not shift unvisited entries; entries whose AudioSource
        // was destroyed are dropped, null entries are skipped and kept.
        for (int i = singleAmbientSound.Count - 1; i >= 0; i--) {
            if (singleAmbientSound[i] != null) {
                if (singleAmbientSound[i].AudioSource == null) {
                    singleAmbientSound.RemoveAt(i);
                }
                else  if (singleAmbientSound[i].AudioSource.isPlaying==false) {
                    return singleAmbientSound[i];
                }
            }
        }

        // No stopped source was found, so a new one is created and registered in
        // singleAmbientSound.
        return CreateAmbientSound(_soundSource, _vector3, false, isOutside);
    }

    /// <summary>
    /// 创建 环境音源
    /// </summary>
    AmbientSound CreateAmbientSound(SoundSource _soundSource, Vector3 _vector3, bool _isCycle = false, bool _isOutside = false, bool _isLevel = false) {
        // The GameObject is named after the current singleAmbientSound count, so names can repeat
        // and are not unique identifiers.
        GameObject _go = new GameObject();
        _go.name = singleAmbientSound.Count.ToString();
        if (_isLevel) {
            _go.transform.SetParent(levelASParent);
        }
        else {
            _go.transform.SetParent(environmentASParent);
        }
        _go.transform.localPosition = Vector3.zero;
        AudioSource _audioSource = _go.AddComponent<AudioSource>();
        // A spatialBlend of 0 makes the source fully 2D, so Unity applies no distance effects;
        // volume and pan come only from GetCurrentVolume or GetLevelCurrentVolume.
        _audioSource.spatialBlend = 0f;
        AmbientSound _ambientSound = new AmbientSound(_audioSource, _soundSource, _vector3, _isOutside);
        // Cycle sources are not added to singleAmbientSound; callers track them in a keyed
        // dictionary or an idle list.
        if (_isCycle == false) {
            singleAmbientSound.Add(_ambientSound);
        }
        return _ambientSound;
    }


    /// <summary>
    /// 播放单次 特殊 环境音效
    /// </summary>
    /// <param name="_soundEffect"></param>
    /// <param name="_soundSource"></param>
    /// <param name="v3"></param>
    public void PlaySpecialAmbientSound(SoundEffect _soundEffect, SoundSource _soundSource, Vector3 vector = default, bool isOutside = true) {
        // Placeholder only; the out argument overwrites it.
        SpecialSoundEffect _specialSoundEffect = SpecialSoundEffect.ZombieATK;
        // Gets the concurrent-play cap and the category list this effect is counted in.
        int _audioTrackNumberMax = GetAudioTrackNumberMax(_soundEffect, out _specialSoundEffect);
        List<AmbientSound> _specialAmbientSound = specialAmbientSound[_specialSoundEffect];
        
        //寻找空间音轨是否可用
        int _number = 0;
        AudioClip _audioClip = GetAudioClip(_soundEffect);
        AmbientSound _ambientSound = null;
        // Prunes entries that are destroyed, stopped or playing a different clip, and counts those
        // still playing this clip. For example, ZombieCryOne has cap 3: with two sources on
        // ZombieCryOne and one on ZombieCryTwo, the third entry is removed, the count is 2 and
        // play proceeds.
        for (int i = _specialAmbientSound.Count - 1; i >= 0; i--) {
            AmbientSound _idleAmbientSound = _specialAmbientSound[i];
            if (_idleAmbientSound.AudioSource == null || _idleAmbientSound.AudioSource.clip != _audioClip || _idleAmbientSound.AudioSource.isPlaying == false) {
                _specialAmbientSound.Remove(_idleAmbientSound);
                continue;
            }
            _number++;
            _ambientSound = _idleAmbientSound;
        }
        
        // Once the cap is reached, the request is dropped without playing anything.
        if (_number >= _audioTrackNumberMax) {
            return;
        }

        // Any source kept by the loop is playing, so this branch runs every time and the effect
        // gets a stopped pooled or new source.
        if (_ambientSound == null || _ambientSound.AudioSource.isPlaying) {
            _ambientSound = GetIdleAmbientSound(_soundSource, vector, isOutside);
        }
        

        AudioSource _audioSource = _ambientSound.AudioSource;
        // Registering it lets the next call count it against the cap while it plays this clip.
        _specialAmbientSound.Add(_ambientSound);
        _ambientSound.SetInit(_soundSource, vector);

        _audioSource.loop = false;
        _audioSource.mute = isMianMusic;
        _audioSource.clip = _audioClip;
        GetCurrentVolume(_ambientSound);
        _audioSource.Play();
    }

    /// <summary>
    /// 获取音效 轨道数
    /// </summary>
    /// <param name="soundEffect"></param>
    /// <returns></returns>
    public int GetAudioTrackNumberMax(SoundEffect soundEffect,out SpecialSoundEffect specialSoundEffect) {
        // Effects not listed, including AutomaticTurretAtk, get one track in the
        // CombustionBottleAtk category; for example, ZombieAtkTwo maps to ZombieATK with two
        // tracks.
        int  _number = 1;
        specialSoundEffect = SpecialSoundEffect.CombustionBottleAtk;
        switch (soundEffect) {
            case SoundEffect.CombustionBottleAtk:
                specialSoundEffect = SpecialSoundEffect.CombustionBottleAtk;
                _number = 2;
                break;
            case SoundEffect.SnowballAtk:
                specialSoundEffect = SpecialSoundEffect.SnowballAtk;
                _number = 2;
                break;
            case SoundEffect.ZombieAtkOne:
            case SoundEffect.ZombieAtkTwo:
                specialSoundEffect = SpecialSoundEffect.ZombieATK;
                _number = 2;
                break;
            case SoundEffect.ZombieCryOne:
            case SoundEffect.ZombieCryTwo:
            case SoundEffect.ZombieCryThree:
                specialSoundEffect = SpecialSoundEffect.ZombieYelp;
                _number = 3;
                break;
            case SoundEffect.AutomaticTurretAtk:
                break;
        }
        return _number;
    }

    /// <summary>
    /// 判断环境轮询音效是否播放中
    /// </summary>
    /// <param name="_key"></param>
    /// <returns></returns>
    public bool IsPlayCycleAmbientSound(string _key) {
        // True only when the key is mapped to a live source that is currently playing.
        if (cycleAmbientSoundDic.ContainsKey(_key)) {
            AmbientSound _ambientSound = cycleAmbientSoundDic[_key];
            if (_ambientSound != null && _ambientSound.AudioSource != null && _ambientSound.AudioSource.isPlaying) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 播放环境轮询音效
    /// </summary>
    /// <param name="_key"></param>
    /// <param name="_soundEffect"></param>
    /// <param name="_soundSource"></param>
    /// <param name="v3"></param>
    public void PlayCycleAmbientSound(string _key, SoundEffect _soundEffect, SoundSource _soundSource, Vector3 _vector3 = default, bool isOutside = false) {

        // The channel gate can refuse the call or queue it; only an allowed call continues.
        if (!SpecialTreatmentCycleAmbientSound(_key, _soundEffect, _soundSource, _vector3, isOutside)) {
            return;
        }
        AmbientSound _ambientSound;
        // A key keeps the same AudioSource across calls until it is paused.
        if (cycleAmbientSoundDic.ContainsKey(_key)) { 
            _ambientSound = cycleAmbientSoundDic[_key];
            
        } else {
            _ambientSound = GetIdleCycleAmbientSound(_soundSource, _vector3, isOutside);
            cycleAmbientSoundDic.Add(_key, _ambientSound);
        }
        AudioSource _audioSource = _ambientSound.AudioSource;
        _ambientSound.SetInit(_soundSource, _vector3);

        // Restarts only when stopped or when the clip changes, so repeated calls with the same
        // effect do not restart the loop.
        if (_audioSource.isPlaying == false || _audioSource.clip != GetAudioClip(_soundEffect)) {
            _audioSource.loop = true;
            _audioSource.mute = isMianMusic;
            _audioSource.clip = GetAudioClip(_soundEffect);
            GetCurrentVolume(_ambientSound);
            // Renames the GameObject after the key so the hierarchy shows which key a source
            // serves.
            _audioSource.transform.name = _key;
            _audioSource.Play();
        }
    }


    /// <summary>
    /// 播放环境轮询音效
    /// </summary>
    public void PlayCycleAmbientSoundTwo(SoundInfo soundInfo) {
        // Same as PlayCycleAmbientSound but skips the channel gate;
        // TreatmentCycleAmbientSoundUpdateData uses it after assigning the channel to the promoted
        // key.
        AmbientSound _ambientSound;
        if (cycleAmbientSoundDic.ContainsKey(soundInfo.key)) {
            _ambientSound = cycleAmbientSoundDic[soundInfo.key];

        } else {
            _ambientSound = GetIdleCycleAmbientSound(soundInfo.soundSource, soundInfo.vector, soundInfo.isOutside);
            cycleAmbientSoundDic.Add(soundInfo.key, _ambientSound);
        }
        AudioSource _audioSource = _ambientSound.AudioSource;
        _ambientSound.SetInit(soundInfo.soundSource, soundInfo.vector);

        if (_audioSource.isPlaying == false || _audioSource.clip != GetAudioClip(soundInfo.soundEffect)) {
            _audioSource.loop = true;
            _audioSource.mute = isMianMusic;
            _audioSource.clip = GetAudioClip(soundInfo.soundEffect);
            GetCurrentVolume(_ambientSound);
            _audioSource.transform.name = soundInfo.key;
            _audioSource.Play();
        }
    }


    /// <summary>
    /// 环境轮询音效特殊处理
    /// </summary>
    bool SpecialTreatmentCycleAmbientSound(string _key, SoundEffect _soundEffect, SoundSource _soundSource, Vector3 _vector3, bool isOutside = false) {
        //判断音效是否特殊处理
        SpecialChannel _specialChannel = JudgmentSpecialChannelEnum(_soundEffect, _soundSource);
        // Effects other than the two tower attacks skip channel handling and are always allowed.
        if (_specialChannel == SpecialChannel.Null) {
            return true;
        }
        // A key already waiting on this channel is refused without a second queue entry.
        foreach (SoundInfo _soundInfo in WaitNotPlayedSoundDic[_specialChannel]) {
            if (_soundInfo.key == _key) {
                return false;
            }
        }
        
        // The key already holds the channel, so a repeat call returns false and leaves its playing
        // source untouched.
        if (string.IsNullOrEmpty(OccupySoundChannelDic[_specialChannel]) == false && OccupySoundChannelDic[_specialChannel] == _key) {
            return false;
        }
        // Remembers the key's channel so pausing the key later can release it or remove it from
        // the queue.
        if (KeySpeclChannelDic.ContainsKey(_key) == false) {
            KeySpeclChannelDic.Add(_key, _specialChannel);
        }
        //判断频道是否被占用
        if (string.IsNullOrEmpty(OccupySoundChannelDic[_specialChannel])) {
            OccupySoundChannelDic[_specialChannel] = _key;
            return true;
        }

        //频道被占用，加入等待列表
        SoundInfo soundInfo = new SoundInfo(_key, _soundEffect, _soundSource, _specialChannel, _vector3, isOutside);
        WaitNotPlayedSoundDic[_specialChannel].Add(soundInfo);
        return false;
    }

    /// <summary>
    /// 判断特殊音效
    /// </summary>
    /// <param name="_soundEffect"></param>
    /// <param name="_soundSource"></param>
    /// <returns></returns>
    SpecialChannel JudgmentSpecialChannelEnum(SoundEffect _soundEffect, SoundSource _soundSource) {
        // Chooses the channel from the effect and whether the source is LTower; any other source
        // goes to the right-hand channel of that effect.
        switch (_soundEffect) {
            case SoundEffect.WeaponStationAtk:
                if (_soundSource == SoundSource.LTower) {
                    return SpecialChannel.AutomaticTurretL;
                } else {
                    return SpecialChannel.AutomaticTurretR;
                }
            case SoundEffect.AutomaticTurretAtk:
                if (_soundSource == SoundSource.LTower) {
                    return SpecialChannel.WeaponStationL;
                } else {
                    return SpecialChannel.WeaponStationR;
                }
        }
        return SpecialChannel.Null;
    }

    /// <summary>
    /// 暂停环境轮询音效
    /// </summary>
    /// <param name="_key"></param>
    public void PauseCycleAmbientSound(string _key) {
        // Stops the source, removes the key and returns the AmbientSound to the idle pool; an
        // unknown key only gets the channel bookkeeping below.
        if (cycleAmbientSoundDic.ContainsKey(_key)) {
            AmbientSound _ambientSound = cycleAmbientSoundDic[_key];
            if (_ambientSound != null && _ambientSound.AudioSource != null) {
                _ambientSound.AudioSource.Stop();
            }
            cycleAmbientSoundDic.Remove(_key);
            if (IdleCycleAmbientSound.Contains(_ambientSound) == false) {
                IdleCycleAmbientSound.Add(_ambientSound);
            }
        }

        // Runs even when the key was not playing, so a key that was only queued is removed from
        // its channel queue.
        TreatmentCycleAmbientSoundUpdateData(_key);
    }

    /// <summary>
    /// 处理轮询 音效更新数据
    /// </summary>
    /// <param name="_key"></param>
    void TreatmentCycleAmbientSoundUpdateData(string _key) {
        // Keys that never passed through the channel gate have nothing to release.
        if (KeySpeclChannelDic.ContainsKey(_key) == false) {
            return;
        }
        SpecialChannel _specialChannel = KeySpeclChannelDic[_key];

        // The paused key held the channel: the first queued sound takes it and starts, or the
        // channel is marked free when the queue is empty.
        if (OccupySoundChannelDic[_specialChannel] == _key) {
            //有在播放的音效
            if (WaitNotPlayedSoundDic[_specialChannel].Count > 0) {
                SoundInfo _soundInfo = WaitNotPlayedSoundDic[_specialChannel][0];
                WaitNotPlayedSoundDic[_specialChannel].Remove(_soundInfo);

                OccupySoundChannelDic[_specialChannel] = _soundInfo.key;
                PlayCycleAmbientSoundTwo(_soundInfo);
            } else {
                OccupySoundChannelDic[_specialChannel] = "";
            }
        } else {
            //没有
            List<SoundInfo> _wait = WaitNotPlayedSoundDic[_specialChannel];
            // The paused key was only waiting: its last matching queue entry is removed so it
            // never starts later.
            for (int i = _wait.Count - 1; i >= 0; i--) {
                if (_wait[i].key == _key) {
                    _wait.RemoveAt(i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 获取闲置 轮询环境音源
    /// </summary>
    AmbientSound GetIdleCycleAmbientSound(SoundSource _soundSource, Vector3 _vector3, bool isOutside = false) {
        // Takes the last non-null idle entry and removes it; null entries are skipped and kept.
        for (int i = IdleCycleAmbientSound.Count - 1; i >= 0; i--) {
            if (IdleCycleAmbientSound[i] != null) {
                AmbientSound _ambientSound = IdleCycleAmbientSound[i];
                IdleCycleAmbientSound.RemoveAt(i);
                return _ambientSound;
            }
        }

        // A new cycle source is not registered in any list; the caller stores it in its
        // dictionary.
        return CreateAmbientSound(_soundSource, _vector3, true, isOutside);
    }

    /// <summary>
    /// 获取当前循环音效id值
    /// </summary>
    /// <returns></returns>
    public int GetLoopSoundID() {
        // Ids stay reserved until RemoverLoopSoundID is called; the loop keeps drawing until it
        // finds a value in 0 to 9999 that is not in use.
        int _id = -1;
        // Starting at -1 forces at least one random draw.
        while (LoopSoundID.Contains(_id) || _id == -1) {
            _id = UnityEngine.Random.Range(0, 10000);
        }
        LoopSoundID.Add(_id);
        return _id;
    }
    /// <summary>
    /// 移除循环音效值
    /// </summary>
    /// <param name="id">id值</param>
    public void RemoverLoopSoundID(int id) {
        // Unknown ids are ignored.
        if (LoopSoundID.Contains(id)) {
            LoopSoundID.Remove(id);
        }
    }

    /// <summary>
    /// 开始播放 移动物体的环境音效
    /// </summary>
    public void StartPlayMoveAmbientSound(Transform tran, SoundEffect soundEffect) {
        AmbientSound _ambientSound = null;
        // A Transform already playing keeps its source, so only the clip is swapped.
        if (moveAmbientSoundDic.ContainsKey(tran) && moveAmbientSoundDic[tran] != null) {
            _ambientSound = moveAmbientSoundDic[tran];
        }
        if (_ambientSound == null) {
            // Borrows from the shared idle cycle pool, flagged as outside so the outside range
            // applies.
            _ambientSound = GetIdleCycleAmbientSound(SoundSource.Null, tran.position, true);
        }
        if (!moveAmbientSoundDic.ContainsKey(tran)) {
            moveAmbientSoundDic.Add(tran, _ambientSound);
        }
        AudioClip _audioClip = GetAudioClip(soundEffect);
        
        // Volume is not computed here; the next Update sets it from the Transform's position.
        _ambientSound.AudioSource.clip = _audioClip;
        _ambientSound.AudioSource.loop = true;
        _ambientSound.AudioSource.mute = isMianMusic;
        _ambientSound.AudioSource.Play();
    }

    /// <summary>
    /// 暂停移动物体的环境音效
    /// </summary>
    /// <param name="tran"></param>
    public void ExitPlayMoveAmbientSound(Transform tran) {
        // Stops the sound and returns its source to the shared idle pool, where keyed cycle sounds
        // can reuse it.
        if (moveAmbientSoundDic.ContainsKey(tran)) {
            AmbientSound _ambientSound = moveAmbientSoundDic[tran];
            if (_ambientSound != null && _ambientSound.AudioSource != null) {
                _ambientSound.AudioSource.Stop();
            }
            moveAmbientSoundDic.Remove(tran);
            if (IdleCycleAmbientSound.Contains(_ambientSound) == false) {
                IdleCycleAmbientSound.Add(_ambientSound);
            }
        }
    }

    /// <summary>
    /// 播放 UI Clip
    /// </summary>
    /// <param name="_soundEffect"></param>
    public void playNGClip(SoundEffect _soundEffect, bool _loop = false) {
        // UI clips take the first stopped 2D source and follow isMianMusic, so they are silent
        // inside levels.
        AudioClip _audioClip = GetAudioClip(_soundEffect);
        AudioSource _audioSource = GetIdleNGAS();

        _audioSource.clip = _audioClip;

        _audioSource.loop = _loop;
        _audioSource.mute = isMianMusic;
        _audioSource.Play();
    }

    /// <summary>
    /// 获取闲置 UIAS
    /// </summary>
    AudioSource GetIdleNGAS() {
        // Scans from the start and returns the first stopped source; null entries are skipped.
        for (int i = 0; i < nGASs.Count; i++) {
            if (nGASs[i] != null) {
                if (nGASs[i].isPlaying == false) {
                    return nGASs[i];
                }
            }
        }

        return CreateNGAS();
    }

    /// <summary>
    /// 创建 NGAs 音源
    /// </summary>
    AudioSource CreateNGAS() {
        // New 2D source parented under nGASParent and named by pool count.
        GameObject _go = new GameObject();
        _go.name = nGASs.Count.ToString();
        _go.transform.SetParent(nGASParent);
        _go.transform.localPosition = Vector3.zero;
        AudioSource _audioSource = _go.AddComponent<AudioSource>();
        _audioSource.spatialBlend = 0f; //为0。。2D音频
        nGASs.Add(_audioSource);
        return _audioSource;
    }

    /// <summary>
    /// 获取音效
    /// </summary>
    AudioClip GetAudioClip(SoundEffect _soundEffect) {
        // Clips are cached by enum name; a missing or destroyed cache entry triggers a reload from
        // the asset bundle.
        if (ACDic.ContainsKey(_soundEffect.ToString()) == false || ACDic[_soundEffect.ToString()] == null) {
            ABProjectEnum _abProjectEnum = GetABProjectEnum(_soundEffect);

            // The asset name is the effect's numeric value as text, the bundle comes from
            // GetABProjectEnum and the format flag from IsOgg.
            AudioClip _audioClip = GameProp.Inst.ABGetAudioClip(_abProjectEnum, ((int)_soundEffect).ToString(), true, IsOgg(_soundEffect));
            if ( ACDic.ContainsKey(_soundEffect.ToString()) ) {
                this.ACDic[_soundEffect.ToString()] = _audioClip;
            } else {
                this.ACDic.Add(_soundEffect.ToString(), _audioClip);
            }
        }
        return ACDic[_soundEffect.ToString()];
    }

    /// <summary>
    /// 获取 特殊的为 实例港口的
    /// </summary>
    ABProjectEnum GetABProjectEnum(SoundEffect _soundEffect) {
        int _value = (int)_soundEffect;
        // Effect values 63 to 74 inclusive load from the instance-port bundle; all others load
        // from the general sound bundle.
        if (_value >= 63&&_value <= 74) {
            return ABProjectEnum.resource_sound_instanceport;
        }
        return ABProjectEnum.resource_sound;
    }

    /// <summary>
    /// 判断是否是OGG音频
    /// </summary>
    bool IsOgg(SoundEffect _soundEffect) {
        // Only the listed effects are requested as OGG; every other effect passes false.
        switch (_soundEffect) {
            case SoundEffect.ZombieDeath:
            case SoundEffect.AchievementToList:
            case SoundEffect.AchievementGetIcon:
            case SoundEffect.AchievementGetPro:
            case SoundEffect.InstanceOpen:
            case SoundEffect.CutBoard:
            case SoundEffect.Cash:
            case SoundEffect.AutoFire:
                return true;
            default:
                return false;
        }
    }

    #endregion

    #region 非共有Api
    /// <summary>
    /// 音乐按钮点击状态切换
    /// </summary>
    public void IsMusicClick() {
        // Toggles and saves the music flag; only the music source is re-muted.
        this.isMusic = !this.isMusic;
        this.bgmAS.mute = !isMusic;
        SaveSetSoundDate();
    }
    /// <summary>
    /// 音效按钮点击状态切换
    /// </summary>
    public void IsSoundEffectClick() {
        // Toggles and saves the effects flag, re-mutes the button source, then re-applies
        // main-scene mute.
        this.isSoundEffect = !this.isSoundEffect;
        this.buttonAS.mute = !isSoundEffect;
        SaveSetSoundDate();
        // Called without the shop flag, so main-scene sounds are muted or unmuted but not stopped.
        UpdateSound();
    }

    //保存设置
    public void SaveSet(bool _allSwitch, bool _bgmSwitch, float _allVolume, float _bgmVolume) {
        // Records the settings; only the music source's mute and volume change here.
        allSwitch = _allSwitch;
        bgmSwitch = _bgmSwitch;
        allVolume = _allVolume;
        bgmVolume = _bgmVolume;
        if (bgmAS != null) {
            this.bgmAS.mute = !_bgmSwitch;
            this.bgmAS.volume = _bgmVolume;
        }
    }

    public void UpdateSound(bool isShop = false) {
        // Re-applies isMianMusic to every main-scene pool; with isShop the sources are also
        // stopped, but cycle entries stay in their dictionary.
        foreach (AudioSource _audioSource in nGASs) {
            if (_audioSource != null) {
                _audioSource.mute = isMianMusic;
            }
            if (isShop) {
                _audioSource.Stop();
            }
        }
        // Stopped cycle sounds keep their keys, so IsPlayCycleAmbientSound returns false for them
        // until they are played again.
        foreach (AmbientSound _ambientSound in cycleAmbientSoundDic.Values) {
            if (_ambientSound != null && _ambientSound.AudioSource != null) {
                _ambientSound.AudioSource.mute = isMianMusic;
                if (isShop) {
                    _ambientSound.AudioSource.Stop();
                }
            }
        }

        foreach (AmbientSound _ambientSound in IdleCycleAmbientSound) {
            if (_ambientSound != null && _ambientSound.AudioSource != null) {
                _ambientSound.AudioSource.mute = isMianMusic;
                if (isShop) {
                    _ambientSound.AudioSource.Stop();
                }
            }
        }

        foreach (AmbientSound _ambientSound in singleAmbientSound) {
            if (_ambientSound != null && _ambientSound.AudioSource != null) {
                _ambientSound.AudioSource.mute = isMianMusic;
                if (isShop) {
                    _ambientSound.AudioSource.Stop();
                }
            }
        }

        // Each category list is visited; its sources follow the same mute and stop rule.
        foreach (List<AmbientSound> _specialAmbientSound in specialAmbientSound.Values) {
            foreach (AmbientSound _ambientSound in _specialAmbientSound) {
                if (_specialAmbientSound != null && _ambientSound.AudioSource != null) {
                    _ambientSound.AudioSource.mute = isMianMusic;
                    if (isShop) {
                        _ambientSound.AudioSource.Stop();
                    }
                }
            }
        }

        // Moving-object sounds are only muted or unmuted, never stopped, even with isShop.
        foreach (KeyValuePair<Transform, AmbientSound> _kvp in moveAmbientSoundDic) {
            

            if (_kvp.Value != null ) {
                _kvp.Value.AudioSource.mute = isMianMusic;
            }
        }
    }

    // ?设置声音大小比例
    public void SetScaling(float _scaling) {
        // Clamps to 0 to 1 and inverts; for example, SetScaling(0.25) stores 0.75, and
        // SetScaling(2) stores 0.
        _scaling = Math.Min(_scaling, 1f);
        _scaling = Math.Max(0, _scaling);
        scaling = 1f - _scaling;
        // Recomputes volumes at once with the new offset.
        UpdateCamera();
    }

    //?更新音效
    public void UpdateCamera() {
        // Resets the per-source cache first so fixed-source distances are measured again.
        EmptySoundSourceVolumes();
        UpdateCycleAmbientSound();
        UpdateAmbientSoundDic();
    }

    //?更新
    void UpdateCycleAmbientSound() {
        // Only playing one-shots are updated; stopped ones get fresh values when played.
        for (int i = 0; i < singleAmbientSound.Count; i++) {
            AmbientSound _ambientSound = singleAmbientSound[i];
            if (_ambientSound != null && _ambientSound.AudioSource != null) {
                if (_ambientSound.AudioSource.isPlaying) {
                    GetCurrentVolume(_ambientSound);
                }
            }
        }
    }

    //?更新
    void UpdateAmbientSoundDic() {
        // Every keyed cycle sound is updated, including ones stopped by the shop.
        foreach (AmbientSound _ambientSound in cycleAmbientSoundDic.Values) {
            GetCurrentVolume(_ambientSound);
        }
    }


    //开始关卡
    public void EnterLevel() {
        // Set first so the mute flags below see the level state.
        isLevel = true;
        playLevelBgm();
        // Passes true so leftover level sources are stopped as well as muted.
        UpdateLevelSoundState(true);
        // Main-scene pools become muted because isLevel is now true.
        UpdateSound();
        // Destroys idle main-scene sources; playing ones are kept.
        CleanUpMainScenebSound();
    }

    //开启关卡背景音乐
    void playLevelBgm() {
        if (bgmAS != null) {
            // The music's mute is left as it was.
            this.bgmAS.clip = GetAudioClip(SoundEffect.LevelBgm);
            this.bgmAS.loop = true;
            this.bgmAS.Play();
        }
    }

    /// <summary>
    /// 更新关卡音效状态
    /// </summary>
    public void UpdateLevelSoundState(bool isShop = false) {
        DebugGame.Log("静音" + isLevelMusic);
        // Stops or mutes one-shot level sources by isLevelMusic.
        foreach (AudioSource _audioSource in LevelNGASs) {
            _audioSource.mute = isLevelMusic;
            if (isShop) {
                _audioSource.Stop();
            }
        }

        // Looping level sources are added to LevelNGASs so they can serve as one-shot sources
        // after the key map is cleared below.
        foreach (AudioSource _audioSource in LevelCycleSsDic.Values) {
            _audioSource.mute = isLevelMusic;
            if (LevelNGASs.Contains(_audioSource) == false) {
                LevelNGASs.Add(_audioSource);
            }
            if (isShop) {
                _audioSource.Stop();
            }
        }

        foreach (List<AudioSource> _specialAudioSource in LevelSpecialAmbientSound.Values) {
            foreach (AudioSource _audioSource in _specialAudioSource) {
                _audioSource.mute = isLevelMusic;
                if (isShop) {
                    _audioSource.Stop();
                }
            }
        }

        // Forgets all key mappings; a later PlayLevelLoopSound for the same key gets a stopped or
        // new source.
        LevelCycleSsDic.Clear();

        // Level ambient pools follow the same mute and stop rule.
        foreach (AmbientSound _ambientSound in levelCycleAmbientSoundDic.Values) {
            if (_ambientSound != null && _ambientSound.AudioSource != null) {
                _ambientSound.AudioSource.mute = isLevelMusic;
                if (isShop) {
                    _ambientSound.AudioSource.Stop();
                }
            }
        }

        foreach (AmbientSound _ambientSound in levelIdleCycleAmbientSound) {
            if (_ambientSound != null && _ambientSound.AudioSource != null) {
                _ambientSound.AudioSource.mute = isLevelMusic;
                if (isShop) {
                    _ambientSound.AudioSource.Stop();
                }
            }
        }

        foreach (AmbientSound _ambientSound in levelSingleAmbientSound) {
            if (_ambientSound != null && _ambientSound.AudioSource != null) {
                _ambientSound.AudioSource.mute = isLevelMusic;
                if (isShop) {
                    _ambientSound.AudioSource.Stop();
                }
            }
        }
    }

    /// <summary>
    /// 更新关卡音效状态
    /// </summary>
    public void UpdateLevelSoundStateTwo(bool isShop=false) {
        // Same as UpdateLevelSoundState for the first three groups, but keeps LevelCycleSsDic and
        // leaves the level ambient pools alone.
        DebugGame.Log("静音"+isLevelMusic);
        foreach (AudioSource _audioSource in LevelNGASs) {
            _audioSource.mute = isLevelMusic;
            if (isShop) {
                _audioSource.Stop();
            }
        }

        foreach (AudioSource _audioSource in LevelCycleSsDic.Values) {
            _audioSource.mute = isLevelMusic;
            if (LevelNGASs.Contains(_audioSource) == false) {
                LevelNGASs.Add(_audioSource);
            }
            if (isShop) {
                _audioSource.Stop();
            }
        }

        foreach (List<AudioSource> _specialAudioSource in LevelSpecialAmbientSound.Values) {
            foreach (AudioSource _audioSource in _specialAudioSource) {
                _audioSource.mute = isLevelMusic;
                if (isShop) {
                    _audioSource.Stop();
                }
            }
        }
    }
    

    /// <summary>
    /// 播放关卡单次音效
    /// </summary>
    /// <param name="_soundEffect"></param>
    public void PlayLevelOnceSound(SoundEffect _soundEffect) {
        // GetIdleLevelSound returns a stopped source from LevelNGASs or a newly created one.
        AudioSource _audioSource = GetIdleLevelSound();
        AudioClip _audioClip = GetAudioClip(_soundEffect);
        if(_audioSource==null){
            GameObject _go = new GameObject();
            _go.name = nGASs.Count.ToString();
            _go.transform.SetParent(levelASParent);
            _go.transform.localPosition = Vector3.zero;
            _audioSource = _go.AddComponent<AudioSource>();
            _audioSource.spatialBlend = 0f;
            LevelNGASs.Add(_audioSource);
        }
        _audioSource.clip = _audioClip;
        _audioSource.loop = false;
        // Mute follows isSoundEffect only at play time; isLevelMusic is applied later by
        // UpdateLevelSoundState.
        _audioSource.mute = !isSoundEffect;
        // Level one-shots use the fixed levelVolume with no distance falloff.
        _audioSource.volume = levelVolume;
        _audioSource.Play();
    }
    
    /// <summary>
    /// 播放关卡轮询音效
    /// </summary>
    /// <param name="_key"></param>
    /// <param name="_soundEffect"></param>
    public void PlayLevelLoopSound(string _key, SoundEffect _soundEffect) {
        AudioSource _audioSource = null;
        AudioClip _audioClip = GetAudioClip(_soundEffect);
        // A key keeps its source while mapped.
        if (LevelCycleSsDic.ContainsKey(_key)) {
            _audioSource = LevelCycleSsDic[_key];
        }
        if (_audioSource == null) {
            // isLoop true keeps a newly created source out of LevelNGASs; a stopped source taken
            // from LevelNGASs stays listed there, so a later one-shot may claim it once it stops.
            _audioSource = GetIdleLevelSound(true);
        }

        if (LevelCycleSsDic.ContainsKey(_key)) {
            LevelCycleSsDic[_key] = _audioSource;
        } else {
            LevelCycleSsDic.Add(_key, _audioSource);
        }

        // Restarts only when stopped or when the clip changes.
        if (_audioSource.isPlaying == false || _audioSource.clip != _audioClip) {
            _audioSource.clip = _audioClip;
            _audioSource.loop = true;
            _audioSource.mute = !isSoundEffect;
            _audioSource.volume = levelVolume;
            // Renames the source's GameObject after the effect.
            _audioSource.name = _soundEffect.ToString();
            _audioSource.Play();
        }
    }
    
    /// <summary>
    /// 播放关卡轮询音效
    /// </summary>
    /// <param name="_key"></param>
    public bool IsPlayLevelCycleAmbientSound(string _key) {
        // True only when the key is mapped to a live source that is playing.
        if (LevelCycleSsDic.ContainsKey(_key)) {
            AudioSource _audioSource = LevelCycleSsDic[_key];
            if (_audioSource != null && _audioSource.isPlaying) {//判断现在关卡是否有这个钥匙
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 暂停关卡轮询音效
    /// </summary>
    /// <param name="_key"></param>
    public void PauseLevelLoopSound(string _key) {
        // Stops the key's source, unmaps it and makes it reusable through LevelNGASs.
        if (LevelCycleSsDic.ContainsKey(_key) && LevelCycleSsDic[_key] != null) {//判断现在关卡是否有这个钥匙
            AudioSource _audioSource = LevelCycleSsDic[_key];
            _audioSource.Stop();
            LevelCycleSsDic.Remove(_key);
            if (LevelNGASs.Contains(_audioSource) == false) {

                LevelNGASs.Add(_audioSource);
            }
        }
    }

    /// <summary>
    /// 播放关卡特殊环境音效
    /// </summary>
    /// <param name="_soundEffect"></param>
    /// <param name="_soundSource"></param>
    /// <param name="v3"></param>
    public void PlayLevelSpecialAmbientSound(SoundEffect _soundEffect) {
        // Same cap as PlaySpecialAmbientSound, but sources stay in the category list and a stopped
        // one is reused.
        SpecialSoundEffect _specialSoundEffect = SpecialSoundEffect.ZombieATK;
        int _audioTrackNumberMax = GetAudioTrackNumberMax(_soundEffect, out _specialSoundEffect);
        List<AudioSource> _specialAmbientSound = LevelSpecialAmbientSound[_specialSoundEffect];
        

        //寻找空间音轨是否可用
        int _number = 0;
        AudioClip _audioClip = GetAudioClip(_soundEffect);
        AudioSource _audioSource = null;
        for (int i = _specialAmbientSound.Count - 1; i >= 0; i--) {
            AudioSource _idleAudioSource = _specialAmbientSound[i];
            // Stopped or destroyed entries are not counted; the backward walk leaves the
            // lowest-index such entry in _audioSource.
            if (_idleAudioSource == null || _idleAudioSource.isPlaying == false) {
                _audioSource = _idleAudioSource;
                continue;
            }
            _number++;
        }

        // For example, three sources already playing a ZombieYelp clip block a fourth.
        if (_number >= _audioTrackNumberMax) {
            return;
        }

        // A destroyed entry or an empty list leads here; the new source also stays in LevelNGASs,
        // where one-shots may share it.
        if (_audioSource == null) {
            _audioSource = GetIdleLevelSound();
            _specialAmbientSound.Add(_audioSource);
        }


        _audioSource.clip = _audioClip;

        _audioSource.loop = false;
        _audioSource.mute = !isSoundEffect;
        _audioSource.volume = levelVolume;
        _audioSource.name = _soundEffect.ToString();
        _audioSource.Play();
    }





    /// <summary>
    /// 获取闲置 关卡音源
    /// </summary>
    AudioSource GetIdleLevelSound(bool isLoop = false) {
        // Returns the first stopped source in LevelNGASs.
        foreach (AudioSource _audioSource in LevelNGASs ) {
            if ( _audioSource.isPlaying == false ) {
                return _audioSource;
            }
        }

        // Only created when none is stopped; isLoop false adds it to LevelNGASs.
        return CreateLevelAs( isLoop );
    }

    /// <summary>
    /// 根据音效播放关卡武器台炮塔轮询音效(特殊处理，只允许轮询音效循环播放指定最大数量)
    /// </summary>
    public void PlayLevelTurretAmbientSound(string key, SoundEffect soundEffect,bool loop=true,bool isNeedJudge=true) {
        //判断播放音效是否受限
        if (isNeedJudge && !IsPlayLevelTurretAmbientSound(key, soundEffect)) {
            return;
        }
        DebugGame.Log("武器台攻击音效开始" + key);
        AudioSource _audioSource = null;
        AudioClip _audioClip = GetAudioClip(soundEffect);
        // Looping play maps the key to one source so pausing can stop it.
        if (loop) {
            if (LevelCycleSsDic.ContainsKey(key)) {
                _audioSource = LevelCycleSsDic[key];
            }
            if (_audioSource == null) {
                // Takes a stopped source from this effect's turret pool or creates one.
                _audioSource = CreateLevelTurretAs(soundEffect);
            }
            if (_audioSource == null) {
                return;
            }
            if (LevelCycleSsDic.ContainsKey(key)) {
                LevelCycleSsDic[key] = _audioSource;
            }
            else {
                LevelCycleSsDic.Add(key, _audioSource);
            }
        }
        else {
            
            // A one-shot takes a pooled turret source without a key mapping.
            _audioSource = CreateLevelTurretAs(soundEffect);
            if (_audioSource == null) {
                return;
            }
        }
        


        // Restarts only when stopped or when the clip changes, so a repeat call keeps the loop
        // running.
        if (_audioSource.isPlaying == false || _audioSource.clip != _audioClip) {
            _audioSource.clip = _audioClip;
            _audioSource.loop = loop;
            _audioSource.mute = !isSoundEffect;
            _audioSource.volume = levelVolume;
            // Renames the GameObject after the key.
            _audioSource.name = key.ToString();
            _audioSource.Play();
        }
    }
    /// <summary>
    /// 判断播放音效是否受限
    /// </summary>
    /// <param name="key"></param>
    /// <param name="soundEffect"></param>
    /// <returns></returns>
    private bool IsPlayLevelTurretAmbientSound(string key, SoundEffect soundEffect) {
        
        // Effects without a restriction list are never limited.
        if (!RestrictionLevelCycleSsDic.ContainsKey (soundEffect)) {
            return true;
        }
        List<string> _list = RestrictionLevelCycleSsDic[soundEffect];
        // A key already allowed returns false, so its running loop is not restarted.
        foreach (string _s in _list) {
            if (_s == key) {
                return false;
            }
        }
        // Both dictionaries have the same two keys from Awake, so this indexer is safe once the
        // first check passes.
        List<string> _listTwo = WaitLevelCycleSsDic[soundEffect];
        foreach (string _s in _listTwo) {
            if (_s == key) {
                return false;
            }
        }
        // At most two keys per effect loop at once; for example, a and b play, c is queued and
        // starts when a is paused.
        int _number = 2;
        if (_list.Count < _number) {
            _list.Add(key);
            return true;
        }
        else {
            _listTwo.Add(key);
            return  false;
        }
    }

    /// <summary>
    /// 暂停关卡武器台炮塔轮询音效
    /// </summary>
    /// <param name="key"></param>
    /// <param name="soundEffect"></param>
    public void PauseLevelTurretLoopSound(string key, SoundEffect soundEffect) {
        // Stops the key's loop and moves its source into LevelNGASs.
        PauseLevelLoopSound(key);
        // soundEffect must be one of the two restricted effects, or the indexer throws.
        List<string> _list = RestrictionLevelCycleSsDic[soundEffect];
        List<string> _listTwo = WaitLevelCycleSsDic[soundEffect];
        if (_list.Contains(key)) {
            _list.Remove(key);
            // The first waiting key plays with the check bypassed and is then recorded as allowed.
            if (_listTwo.Count > 0) {
                string _key = _listTwo[0];
                PlayLevelTurretAmbientSound(_key, soundEffect, true, false);
                _list.Add(_key);
                _listTwo.Remove(_key);
            }
        }
        else {
            // A key that was only waiting is removed so it never starts.
            if (_listTwo.Contains(key)) {
                _listTwo.Remove(key);
            }
        }
        
    }

    /// <summary>
    /// 创建关卡武器台炮塔轮询
    /// </summary>
    /// <returns></returns>
    AudioSource CreateLevelTurretAs(SoundEffect soundEffect) {
        AudioSource _audioSource = null;
        // Creates the effect's pool on first use.
        if (!LevelTurretAmbientSound.ContainsKey(soundEffect)) {
            LevelTurretAmbientSound.Add(soundEffect, new List<AudioSource>());
        }
        List<AudioSource> _list = LevelTurretAmbientSound[soundEffect];
        // The forward walk leaves the last stopped source in the list as the choice.
        for (int i = 0; i < _list.Count; i++) {
            if (!_list[i].isPlaying) {
                _audioSource = _list[i];
            }
        }
        
        if (_audioSource == null) {
            // Created with isLoop true, so it is kept only in this effect's pool.
            _audioSource = CreateLevelAs(true);
            _list.Add(_audioSource);
        }
        return _audioSource;

    }


    /// <summary>
    /// 创建 关卡音效源
    /// </summary>
    /// <returns></returns>
    AudioSource CreateLevelAs(bool isLoop) {
        GameObject _go = new GameObject();
        // Named from the UI pool count and parented under levelASParent, so
        // CleanUpLevelScenebSound destroys it.
        _go.name = nGASs.Count.ToString();
        _go.transform.SetParent(levelASParent);
        _go.transform.localPosition = Vector3.zero;
        AudioSource _audioSource = _go.AddComponent<AudioSource>();
        _audioSource.spatialBlend = 0f;
        // Only one-shot level sources join LevelNGASs at creation.
        if ( isLoop == false ) {
            LevelNGASs.Add(_audioSource);
        }
        return _audioSource;
    }


    /// <summary>
    /// 退出关卡
    /// </summary>
    public void EixtLevel() {
        // Cleared first so level sources become muted and main-scene pools audible again.
        isLevel = false;
        // Without the shop flag level sources are muted, not stopped, before
        // CleanUpLevelScenebSound destroys them.
        UpdateLevelSoundState();
        UpdateSound();
        PlayBgm();
        CleanUpLevelScenebSound();
    }
    /// <summary>
    /// 停止关卡循环音
    /// </summary>
    public  void StopLevelLoopSound() {
        // Gathers every allowed key with its effect first, because PauseLevelTurretLoopSound edits
        // the lists being walked.
        Dictionary<string, SoundEffect> _dictionary = new Dictionary<string, SoundEffect>();
        foreach (var _kv in RestrictionLevelCycleSsDic) {
            // Queues are emptied first so pausing an allowed key does not promote a waiting one.
            WaitLevelCycleSsDic[_kv.Key].Clear();
            
            for (int i = 0; i < _kv.Value.Count; i++) {
                if (!_dictionary.ContainsKey(_kv.Value[i])) {
                    _dictionary.Add(_kv.Value[i], _kv.Key);
                }
            }
        }
        // Each allowed key is stopped and its source returned to LevelNGASs.
        foreach (var _kv in _dictionary) {
            PauseLevelTurretLoopSound(_kv.Key, _kv.Value);
        }
        _dictionary.Clear();
        // Ensures the allowed lists end empty.
        foreach (var _kv in RestrictionLevelCycleSsDic) {
            _kv.Value.Clear();
        }
    }
    /// <summary>
    /// 清除主场景声音
    /// </summary>
    public void CleanUpMainScenebSound() {
        // Idle UI sources are removed and destroyed; playing ones stay for reuse.
        for (int i = nGASs.Count - 1; i >= 0; i--) {
            AudioSource _audioSource = nGASs[i];
            if (_audioSource.isPlaying == false) {
                nGASs.RemoveAt(i);
                UnityEngine.Object.Destroy(_audioSource.gameObject);
            }
        }

        // Every idle cycle source is destroyed regardless of state.
        for (int i = IdleCycleAmbientSound.Count - 1; i >= 0; i--) {
            AmbientSound _ambientSound = IdleCycleAmbientSound[i];
            IdleCycleAmbientSound.RemoveAt(i);
            UnityEngine.Object.Destroy(_ambientSound.AudioSource.gameObject);
        }
        IdleCycleAmbientSound.Clear();

        // Stopped one-shot ambient sources are destroyed.
        for (int i = singleAmbientSound.Count - 1; i >= 0; i--) {
            AmbientSound _ambientSound = singleAmbientSound[i];
            if (_ambientSound.AudioSource != null && _ambientSound.AudioSource.isPlaying == false) {
                singleAmbientSound.RemoveAt(i);
                UnityEngine.Object.Destroy(_ambientSound.AudioSource.gameObject);
            }
        }

        // Stopped sources in each capped category are removed and destroyed.
        foreach (List<AmbientSound> _ambientSounds in specialAmbientSound.Values) {
            for (int i = _ambientSounds.Count - 1; i >= 0; i--) {
                AmbientSound _ambientSound = _ambientSounds[i];
                if (_ambientSound.AudioSource.isPlaying == false) {
                    _ambientSounds.RemoveAt(i);
                    UnityEngine.Object.Destroy(_ambientSound.AudioSource.gameObject);
                }
            }
        }
    }


    /// <summary>
    /// 清除关卡场景声音
    /// </summary>
    public void CleanUpLevelScenebSound() {
        // Drops every level reference, then destroys every child of levelASParent; Unity performs
        // Destroy at the end of the frame.
        LevelNGASs.Clear();
        LevelCycleSsDic.Clear();

        levelCycleAmbientSoundDic.Clear();

        levelIdleCycleAmbientSound.Clear();

        levelSingleAmbientSound.Clear();

        foreach (List<AudioSource> _level in LevelSpecialAmbientSound.Values) {
            _level.Clear();
        }
        foreach (List<AudioSource> _level in LevelTurretAmbientSound.Values) {
            _level.Clear();
        }
        // Walks backwards so indexes stay valid while children are scheduled for destruction.
        for (int i = levelASParent.childCount - 1; i >= 0; i--) {
            UnityEngine.Object.Destroy(levelASParent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 切换背景音乐
    /// </summary>
    public void SwithBgm(SoundEffect _soundEffect) {
        if (bgmAS != null) {
            // Compares the current clip's name with the effect's numeric value, the name
            // GetAudioClip requests; a match leaves the track playing. It needs a clip already
            // assigned, as PlayBgm in Start does.
            if (this.bgmAS.clip.name != ((int)_soundEffect).ToString()) {
                this.bgmAS.clip = GetAudioClip(_soundEffect);
                this.bgmAS.loop = true;
                this.bgmAS.Play();
            }
        }
    }



    /// <summary>
    /// 进入实例港口
    /// </summary>
    public void EnterInstancePort() {
        // Like EnterLevel, but SwithBgm keeps the music running if that track is already playing.
        isLevel = true;
        SwithBgm(SoundEffect.TempCampGameBgm);
        UpdateLevelSoundState(true);
        UpdateSound();
        CleanUpMainScenebSound();
    }
    /// <summary>
    /// 退出实例港口
    /// </summary>
    public void EixtInstancePort() {

        isLevel = false;

        // Iterates a copy of the keys because each pause removes its entry and moves the source to
        // levelIdleCycleAmbientSound.
        foreach (string _key in new List<string>(levelCycleAmbientSoundDic.Keys)) {
            PauseLevelCycleAmbientSound(_key);
        }

        // Mutes level sources now that isLevel is false; CleanUpLevelScenebSound then destroys
        // them.
        UpdateLevelSoundState();
        UpdateSound();
        PlayBgm();
        CleanUpLevelScenebSound();

    }

    /// <summary>
    /// 打开商店
    /// </summary>
    public void ShopLevelSoundS() {
        // Affects main-scene pools only: they are muted by isMianMusic and stopped.
        UpdateSound(true);
    }

    /// <summary>
    /// 设置 关卡音频监听器节点
    /// </summary>
    public void SetAudioListenerLevelTran(Transform _tran) {
        // GetLevelCurrentVolume does nothing while this is null.
        audioListenerLevelTran = _tran;
    }

    //关卡更新
    public void UpdateLevel() {
        // Recomputes level ambient volumes; the owner calls it whenever the level listener moves.
        UpdateLevelCycleAmbientSound();
        UpdateLevelAmbientSoundDic();
    }

    //更新
    void UpdateLevelCycleAmbientSound() {
        // Only playing level one-shots are refreshed.
        for (int i = 0; i < levelSingleAmbientSound.Count; i++) {
            AmbientSound _ambientSound = levelSingleAmbientSound[i];
            if (_ambientSound != null && _ambientSound.AudioSource != null) {
                if (_ambientSound.AudioSource.isPlaying) {
                    GetLevelCurrentVolume(_ambientSound);
                }
            }
        }
    }

    //更新
    void UpdateLevelAmbientSoundDic() {
        // Every keyed level ambient sound is refreshed, playing or not.
        foreach (AmbientSound _ambientSound in levelCycleAmbientSoundDic.Values) {
            GetLevelCurrentVolume(_ambientSound);
        }
    }


    /// <summary>
    /// 关卡播放单次 环境音效
    /// </summary>
    /// <param name="_soundEffect"></param>
    /// <param name="_soundSource"></param>
    public void PlayLevelSingleAmbientSound(SoundEffect _soundEffect, SoundSource _soundSource, Vector3 _vector3, bool isOutside = false) {

        // Reuses a stopped level one-shot or creates one under levelASParent.
        AmbientSound _ambientSound = GetLevelIdleAmbientSound(_soundSource, _vector3, isOutside);
        AudioSource _audioSource = _ambientSound.AudioSource;
        _ambientSound.SetInit(_soundSource, _vector3);

        _audioSource.loop = false;
        // Level ambient one-shots follow isLevelMusic.
        _audioSource.mute = isLevelMusic;
        _audioSource.clip = GetAudioClip(_soundEffect);

        // Level volume uses the level listener and the outside range.
        GetLevelCurrentVolume(_ambientSound);

        _audioSource.Play();
    }

    /// <summary>
    /// 关卡判断 环境轮询音效是否播放中
    /// </summary>
    /// <param name="_key"></param>
    /// <returns></returns>
    public bool IsPlayLevelSingleCycleAmbientSound(string _key) {
        if (levelCycleAmbientSoundDic.ContainsKey(_key)) {
            AmbientSound _ambientSound = levelCycleAmbientSoundDic[_key];
            if (_ambientSound != null && _ambientSound.AudioSource != null && _ambientSound.AudioSource.isPlaying) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 关卡播放 环境轮询音效
    /// </summary>
    /// <param name="_key"></param>
    /// <param name="_soundEffect"></param>
    /// <param name="_soundSource"></param>
    public void PlayLevelCycleAmbientSound(string _key, SoundEffect _soundEffect, Vector3 _vector3, bool isOutside = false) {
        AmbientSound _ambientSound;
        if (levelCycleAmbientSoundDic.ContainsKey(_key)) {
            _ambientSound = levelCycleAmbientSoundDic[_key];

        }
        else {
            // Level cycle sounds use SoundSource.Null, so their own Position drives volume and
            // pan.
            _ambientSound = GetLevelIdleCycleAmbientSound(SoundSource.Null, _vector3, isOutside);
            levelCycleAmbientSoundDic.Add(_key, _ambientSound);
        }
        AudioSource _audioSource = _ambientSound.AudioSource;
        // Only the position is refreshed; the stored SoundSource is left unchanged.
        _ambientSound.SetPosition(_vector3);

        // Restarts only when stopped or when the clip changes.
        if (_audioSource.isPlaying == false || _audioSource.clip != GetAudioClip(_soundEffect)) {
            _audioSource.loop = true;
            _audioSource.mute = isLevelMusic;
            _audioSource.clip = GetAudioClip(_soundEffect);
            GetLevelCurrentVolume(_ambientSound);
            _audioSource.transform.name = _key;
            _audioSource.Play();
        }
    }

    /// <summary>
    /// 关卡暂停 环境轮询音效
    /// </summary>
    /// <param name="_key"></param>
    public void PauseLevelCycleAmbientSound(string _key) {
        // Stops and unmaps the key, then returns the source to the level idle pool.
        if (levelCycleAmbientSoundDic.ContainsKey(_key)) {
            AmbientSound _ambientSound = levelCycleAmbientSoundDic[_key];
            if (_ambientSound != null && _ambientSound.AudioSource != null) {
                _ambientSound.AudioSource.Stop();
            }
            levelCycleAmbientSoundDic.Remove(_key);
            if (levelIdleCycleAmbientSound.Contains(_ambientSound) == false) {
                levelIdleCycleAmbientSound.Add(_ambientSound);
            }
        }
        // Shares the channel bookkeeping of main-scene cycle sounds; keys never gated return at
        // once.
        TreatmentCycleAmbientSoundUpdateData(_key);
    }

    /// <summary>
    /// 关卡获取闲置 音源
    /// </summary>
    AmbientSound GetLevelIdleAmbientSound(SoundSource _soundSource, Vector3 _vector3, bool isOutside = false) {
        // Same pruning as GetIdleAmbientSound, on the level one-shot list.
        for (int i = levelSingleAmbientSound.Count - 1; i >= 0; i--) {
            if (levelSingleAmbientSound[i] != null) {
                if (levelSingleAmbientSound[i].AudioSource == null) {
                    levelSingleAmbientSound.RemoveAt(i);
                } else if (levelSingleAmbientSound[i].AudioSource.isPlaying == false) {
                    return levelSingleAmbientSound[i];
                }
            }
        }

        // _isCycle is false, so the new source is registered in singleAmbientSound, not
        // levelSingleAmbientSound.
        return CreateAmbientSound(_soundSource, _vector3, false, isOutside, true);
    }

    //关卡获取闲置 环境音源
    AmbientSound GetLevelIdleCycleAmbientSound(SoundSource _soundSource, Vector3 _vector3, bool isOutside = false) {
        // Takes and removes the last non-null idle level cycle source.
        for (int i = levelIdleCycleAmbientSound.Count - 1; i >= 0; i--) {
            if (levelIdleCycleAmbientSound[i] != null) {
                AmbientSound _ambientSound = levelIdleCycleAmbientSound[i];
                levelIdleCycleAmbientSound.RemoveAt(i);
                return _ambientSound;
            }
        }
        // Created under levelASParent and kept in no list until the caller stores it.
        return CreateAmbientSound(_soundSource, _vector3, true, isOutside, true);
    }

    /// <summary>
    /// 获取关卡当前音量
    /// </summary>
    /// <param name="ambientSound"></param>
    void GetLevelCurrentVolume(AmbientSound ambientSound) {
        // Without a level listener the volume is left unchanged.
        if (ambientSound == null || ambientSound.AudioSource == null || audioListenerLevelTran == null) {
            return;
        }

        AudioSource _audioSource = ambientSound.AudioSource;
        SoundSource _soundSource = ambientSound.SoundSource;
        Vector3 _ambientSoundV3 = ambientSound.Position;
        // Level sounds always use the outside range with no height offset or scaling.
        float _range = outsideAmbientSoundRange;

        float _v3Range = 0;
        float _v1Range = 0;
        if (_soundSource != SoundSource.Null) {
            int _soundSourceIndex = (int)_soundSource;
            if (soundSourceVolume[_soundSourceIndex] == -1f) {
                Vector3 _v3 = soundSourceV3[_soundSourceIndex];
                // The point takes the listener's height, so only x and z distance counts; for
                // example, listener (0,5,0) and source (30,y,40) give 50, which is volume 0.5 at
                // range 100.
                _v3Range = Vector3.Distance(audioListenerLevelTran.position, new Vector3(_v3.x, audioListenerLevelTran.position.y, _v3.z));
                _v1Range = (audioListenerLevelTran.position.x - _v3.x) * 0.01f * 2;
            }
        } else {
            _v3Range = Vector3.Distance(audioListenerLevelTran.position, new Vector3(_ambientSoundV3.x, audioListenerLevelTran.position.y, _ambientSoundV3.z));
            _v1Range = (audioListenerLevelTran.position.x - _ambientSoundV3.x) * 0.01f * 2;
        }


        if (_v3Range < 4f) {
            _audioSource.volume = 1f;
        } else {
            // Same falloff as the main scene: full volume under 4 units, zero at the range.
            _audioSource.volume = Mathf.Clamp(1 - _v3Range / _range, 0f, 1f);
        }
        _audioSource.panStereo = Mathf.Clamp(_v1Range, -1f, 1f);
    }

    #endregion
}
