/*
 * Creates, flies and resolves one tower projectile in a Unity scene. Each of the four constructors
 * handles one tower/enemy pairing (Main, Checkpoint, TempCamp, InstancePort). It looks up the
 * tower's table row to pick an effect name, spawns the projectile (and a muzzle effect for direct
 * weapons) at the tower's EffectT, and precomputes the flight for the chosen RunType. The owner
 * then calls Update repeatedly: DirectorMotion homes on the enemy, while XieProjectileMotion
 * follows a ballistic arc. On arrival both dispatch on GameProp.Inst.FunModule to the matching
 * OnTake variant, which applies damage, slows, knockdown, statistics and sound, and on most paths
 * returns obj to ObjectPoolTemp; Exit returns obj early.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Each constructor fixes the start time, start position and flight parameters, and the motion
/// methods read these on every Update, so the fields below are only meaningful after a constructor
/// has run.
/// </summary>
public class Bullet
{
    //类
    public AITower m_tower;
    /// <summary>
    /// Primary target. Constructors store their enemy subtype here. DirectorMotion tracks it,
    /// homing damage goes only to it, and knockdown is applied to it even after an area hit.
    /// </summary>
    private AIZombies m_Enemy;

    /// <summary>
    /// Cached transform of the spawned projectile effect; bornPos and every motion step read and
    /// move it.
    /// </summary>
    public Transform tran;
    /// <summary>
    /// The pooled effect object, handed back to ObjectPoolTemp on impact or Exit.
    /// </summary>
    public GameObject obj;
    /// <summary>
    /// Effect name prefix chosen by the constructor; '_attack' is appended for the flying
    /// projectile and '_hit' for the impact effect in the area-damage branches.
    /// </summary>
    private string bulletFontName;
    //时间
    public float bornTime;
    //位置
    private Vector3 bornPos;
    //初速度
    private float originalV;
    //方向
    private Vector3 horizontalDir;
    //运动状态的时间
    private float runTime;
    private float vx;
    private float vz;
    /// <summary>
    /// Initial vertical speed solved by XieProjectileCalculate and used by XieProjectileMotion for
    /// the height term.
    /// </summary>
    private float vy;
    /// <summary>
    /// Time of impact, written by each OnTake variant when the hit is resolved.
    /// </summary>
    private float stateTime;
    /// <summary>
    /// Last known aim point. Motion methods refresh it only while the enemy and its Transform
    /// exist, so if the enemy vanishes mid-flight the projectile continues to the last position
    /// seen.
    /// </summary>
    private Vector3 lastPos;
    /// <summary>
    /// Every constructor assigns runType before anything reads it, so this initializer never
    /// decides the flight.
    /// </summary>
    public RunType runType = RunType.DirectorMotion;
    /// <summary>
    /// Homing speed factor: DirectorMotion moves directorV * Time.deltaTime * 30 units per call,
    /// e.g. 2 * (1/60) * 30 = 1 unit at 60 frames per second.
    /// </summary>
    private float directorV = 2f;

    /// <summary>
    /// Gravity is negative (downward) and enters the arc as Gravity*t²/2; v0 is the constant
    /// horizontal speed of the arc, so an arc's flight time is horizontal distance / 15.
    /// </summary>
    private float Gravity = -10;
    private float v0 = 15f;
    private float angle1 = 45 * Mathf.Deg2Rad;
    private float boomRadius = 10f;
    /// <summary>
    /// Both radii are read from GameProp.Inst.MyGameConfig on every access, so a config change
    /// applies from the next impact; SnowRadius is used when the tower is a snow tower and
    /// BoomRadius otherwise.
    /// </summary>
    private float BoomRadius { get => GameProp.Inst.MyGameConfig.aitowerboomradius; }
    private float SnowRadius { get => GameProp.Inst.MyGameConfig.aitowersnowradius; }
    /// <summary>
    /// Collects every zombie slowed by this projectile's area hit.
    /// </summary>
    private List<AIZombies> targetList = new List<AIZombies>();
    

    
    /// <summary>
    /// Main-module constructor. The order matters: obj and tran must exist before bornPos is read,
    /// and m_Enemy must be set before the motion setup, because DirectorMotionOriginalV and
    /// XieProjectileCalculate both read m_Enemy.Tran.
    /// </summary>
    public Bullet(AIZombies _enemy, AITower _tower)
    {
        // AtkFunction is cast straight to RunType, so its numeric values must line up with the
        // RunType members. A value that is neither DirectorMotion nor XieProjectileCalculate skips
        // flight setup and makes Update do nothing.
        this.runType = (RunType)_tower.AtkFunction;
        TRoomcontent tROOM = TRoomcontentReader.Lookup(_tower.ID);
        // Default muzzle effect name; some weapon tiers below switch it to the '_dobule' variant.
        string weaponEffName = "weapon_ntbegin";
        // Set only by the molotov and snowball branches, which then get ClearTrailRenderPoint
        // after spawning.
        bool isClearTrail = false;
        switch (_tower.mContentType)
        {
            case ContentType.WEAPONSTATION:
                // Weapon stations collapse the number GetNumInStr returns for Resources1 into
                // shared tiers: 4-5 → 4, 6-8 → 6, 9-10 → 9, 11-12 → 11, anything else unchanged.
                // Example: a value of 7 gives tier 6, the '_dobule' muzzle effect and the name
                // 'weapon_n006'.
                int numtemp1 = PublicFunction.GetNumInStr(tROOM.Resources1);
                switch (numtemp1)
                {
                    case 4:
                    case 5:
                        numtemp1 = 4;
                        break;
                    case 6:
                    case 7:
                    case 8:
                        numtemp1 = 6;
                        weaponEffName = "weapon_ntbegin_dobule";
                        break;
                    case 9:
                    case 10:
                        numtemp1 = 9;
                        break;
                    case 11:
                    case 12:
                        numtemp1 = 11;
                        weaponEffName = "weapon_ntbegin_dobule";
                        break;
                    default:
                        break;
                }
                // The tier is zero-padded to three digits, e.g. 11 becomes 'weapon_n011'.
                bulletFontName = "weapon_n" + numtemp1.ToString("000");
                break;
            case ContentType.MOLOTOVCOCKTAIL:
                string atkPath = "001";
                // Only the two listed resources use the '002' projectile; every other molotov
                // tower uses '001'.
                if (tROOM.Resources1 == "fanweipaota_7" || tROOM.Resources1 == "fanweipaota_6")
                {
                    atkPath = "002";
                }
                isClearTrail = true;
                bulletFontName = "fanweipaota_" + atkPath;
                break;
            case ContentType.SNOWBALL:
                string atkPath1 = "001";
                // Only 'fanweipaosnow_4' maps to the '002' snowball projectile; all other snowball
                // towers use '001'.
                if (tROOM.Resources1 == "fanweipaosnow_4")
                {
                    atkPath1 = "002";
                }
                 bulletFontName = "fanweipaosnow_" + atkPath1;
                isClearTrail = true;
                break;
            case ContentType.AUTOMATICTURRET:
                // Automatic turrets round the odd values 1, 3 and 5 up to the next even one, e.g.
                // 3 gives 'autoBattery_004'; other values are used as they are.
                int numtemp2 = PublicFunction.GetNumInStr(tROOM.Resources1);
                if (numtemp2 == 1)
                    numtemp2 = 2;
                else if (numtemp2 == 3)
                    numtemp2 = 4;
                else if (numtemp2 == 5)
                    numtemp2 = 6;
                bulletFontName = "autoBattery_"+ numtemp2.ToString("000");
                break;
        }

        // The projectile spawns at the tower's EffectT, so that Transform must exist when a Bullet
        // is built.
        var bullet_position = _tower.EffectT.position;

        // The prefab name is the prefix plus '_attack', e.g. 'fanweipaota_002_attack'. tran is
        // cached right after it because bornPos and every motion step read it.
        this.obj = EffectManager.Inst.CreatEffect(ABProjectEnum.resource_prefab_effect_tower, bulletFontName + "_attack", bullet_position, 0.0f);
        this.tran = this.obj.transform;
        
        if (isClearTrail)
        {
            GameProp.Inst.ClearTrailRenderPoint(tran);
        }
        // Only direct-fire weapons get a muzzle effect; molotov, snowball and automatic turret
        // shots skip it. The effect is rotated to match EffectT so it faces the same way as the
        // tower's firing point.
        if (_tower.mContentType != ContentType.MOLOTOVCOCKTAIL && _tower.mContentType != ContentType.SNOWBALL && _tower.mContentType != ContentType.AUTOMATICTURRET)
        {
            GameObject eff = EffectManager.Inst.CreatEffect(ABProjectEnum.resource_prefab_effect_tower, weaponEffName, _tower.EffectT != null ? _tower.EffectT.position : _tower.Tran.position, 2);
            eff.transform.rotation = _tower.EffectT.rotation;

            // When CheckAIInstrument returns true for this tower, both the muzzle effect and the
            // projectile are deactivated; the Bullet's own flight and damage logic still runs, and
            // only its visuals are hidden.
            if (AIManager.Inst.CheckAIInstrument(_tower))
            {
                eff.gameObject.SetActive(false);
                this.obj.SetActive(false);
            }
        }

        // Launch time and position anchor later motion: the arc position is computed from the time
        // elapsed since bornTime, relative to bornPos.
        this.bornTime = TimeManager.TimeTime;
        this.bornPos = this.tran.position;
        // The enemy must be stored before the switch below, since both setup methods read m_Enemy.
        this.m_Enemy = _enemy;
        this.m_tower = _tower;
        //计时
        switch (runType)
        {
            case RunType.DirectorMotion:
                // Homing shots record a nominal speed of 70 for computing runTime; the actual
                // per-call movement comes from directorV in DirectorMotion.
                this.originalV = 70f;
                DirectorMotionOriginalV();
                break;
            case RunType.XieProjectileCalculate:
                // Solves the arc once, at launch, from the enemy's position at that moment.
                XieProjectileCalculate();
                break;
        }
    }

    /// <summary>
    /// Resolves a Main-module impact. DirectorMotion damages only m_Enemy. XieProjectileCalculate
    /// damages every zombie-layer collider inside the blast sphere, and snow towers also slow the
    /// zombies it hits.
    /// </summary>
    public void OnTake()
    {
        
        // An enemy whose Tran is gone counts as missing: the projectile is only pooled, and no
        // damage, statistics, sound or knockdown happen, not even to zombies near the landing
        // point.
        if (this.m_Enemy == null || (this.m_Enemy != null && this.m_Enemy.Tran == null))
        {
            ObjectPoolTemp.GetInstance().RecycleObj(this.obj, false);
            return;
        }
        
        // Impact time is recorded before any damage is applied.
        stateTime = TimeManager.TimeTime;
        bool isBosHurt = false;
        float damage = 0;
        switch (this.runType)
        {
            case RunType.DirectorMotion:
                m_Enemy.SetDamageSource(this.m_tower);
                // GetDamage reports through isBosHurt whether the hit is critical. Critical hits
                // pass DamageSource.Critical to BeHurt; others use the two-argument overload.
                damage = this.m_tower.GetDamage(this.m_Enemy, out isBosHurt);
                if (isBosHurt)
                {
                    this.m_Enemy.BeHurt(damage, false, DamageSource.Critical);
                }
                else
                {
                    this.m_Enemy.BeHurt(damage,false);
                }
                // Damage is truncated to long for the statistic, e.g. 12.9 is recorded as 12, and
                // it is filed under the tower's ID.
                StatisticManager.Inst.AddData(StatisticType.TowerDamage, (long)damage, 0, this.m_tower.ID);
                break;
            case RunType.XieProjectileCalculate:
                //区域伤害
                Vector3 explosionPos_r = tran.position;
                explosionPos_r.y = 0.7f;
                // The impact effect appears at the projectile's final position; snow towers pass 4
                // rather than 2 as the last argument.
                EffectManager.Inst.CreatEffect(ABProjectEnum.resource_prefab_effect_tower, bulletFontName + "_hit", tran.position, m_tower.Is_Snow ? 4 : 2);
                // Each collider RangeDetector returns on the Zombie layer is checked. Colliders
                // without ColTools, or whose ai is not an AIZombies, are skipped. Each valid
                // zombie gets its own GetDamage call and critical flag, so one blast can crit some
                // targets and not others.
                foreach (var target in RangeDetector.Inst.Sphere(tran, m_tower.Is_Snow ? SnowRadius : BoomRadius, LayerMask.GetMask(GameLayer.Zombie.ToString())))
                {
                    ColTools _colTools = target.GetComponent<ColTools>();
                    if (_colTools != null)
                    {
                        // The 'as' cast yields null for other AI types, which are then skipped
                        // instead of throwing.
                        AIZombies __aIZombies = _colTools.ai as AIZombies;
                        if (__aIZombies != null)
                        {
                            damage = (this.m_tower.GetDamage(__aIZombies, out isBosHurt));
                            if (isBosHurt)
                            {
                                __aIZombies.BeHurt(damage, false, DamageSource.Critical);
                            }
                            else
                            {
                                __aIZombies.BeHurt(damage, false);
                            }

                            // One statistic entry is added per zombie hit, so a blast that reaches
                            // three zombies adds three entries.
                            StatisticManager.Inst.AddData(StatisticType.TowerDamage, (long)damage, 0, this.m_tower.ID);
                            // for Snow
                            if (m_tower.Is_Snow)
                            {
                                // For snow towers, each hit zombie is remembered, its slow is
                                // refreshed with Snow_fx, and ChangeSpeed is then called.
                                targetList.Add(__aIZombies);
                                __aIZombies.Refresh_Snow_sloweffect(this.m_tower.Snow_fx);
                                __aIZombies.ChangeSpeed();
                            }
                        }
                    }
                }
                // RoomId 2 plays through the left-tower sound source; every other room uses the
                // right one.
                SoundSource soundSource = m_tower.RoomId == 2 ? SoundSource.LTower : SoundSource.RTower;
                if (m_tower.Is_Snow)
                {
                    // Area-hit sounds play at the impact point, the snowball sound for snow towers
                    // and the combustion-bottle sound otherwise.
                    SoundManager.Inst.PlaySpecialAmbientSound(SoundEffect.SnowballAtk, soundSource, this.tran.position, true);
                }
                else
                {
                    SoundManager.Inst.PlaySpecialAmbientSound(SoundEffect.CombustionBottleAtk, soundSource, this.tran.position, true);
                }
                break;
            default:
                break;
        }
        // Knockdown needs a chip, its knockdown flag and a passing GetSpChipEffect(0) check. It
        // applies BeRigidity(3f) only to the primary m_Enemy, even when the hit was an area blast
        // that missed that enemy.
        if (this.m_tower.MChip != null && this.m_tower.MChip.Get_Effect_KnockDown())
        {
            if (ChipProp.Inst.GetSpChipEffect(0, this.m_tower.MChip))
            {
                m_Enemy.BeRigidity(3f);
            }
        }
        // The projectile goes back to the pool only after the hit is fully resolved.
        ObjectPoolTemp.GetInstance().RecycleObj(this.obj, false);
    }

    /// <summary>
    /// Checkpoint-module constructor. It mirrors the Main one, but reads its table row by
    /// mAttr.tableID instead of ID and never hides visuals through CheckAIInstrument. It stores the
    /// checkpoint tower in m_tower so OnTake_CheckPoint can cast it back.
    /// </summary>
    public Bullet(AIZombies _enemy, AITower_Checkpoint _tower)
    {
        this.runType = (RunType)_tower.AtkFunction;
        bool isClearTrail = false;
        string weaponEffName = "weapon_ntbegin";
        TRoomcontent tROOM = TRoomcontentReader.Lookup(_tower.mAttr.tableID);
        switch (_tower.mContentType)
        {
            case ContentType.WEAPONSTATION:
                int numtemp1 = PublicFunction.GetNumInStr(tROOM.Resources1);
                switch (numtemp1)
                {
                    case 4:
                    case 5:
                        numtemp1 = 4;
                        break;
                    case 6:
                    case 7:
                    case 8:
                        numtemp1 = 6;
                        weaponEffName = "weapon_ntbegin_dobule";
                        break;
                    case 9:
                    case 10:
                        numtemp1 = 9;
                        break;
                    case 11:
                    case 12:
                        numtemp1 = 11;
                        weaponEffName = "weapon_ntbegin_dobule";
                        break;
                }
                bulletFontName = "weapon_n" + numtemp1.ToString("000");
                break;
            case ContentType.MOLOTOVCOCKTAIL:
                string atkPath = "001";
                if (tROOM.Resources1 == "fanweipaota_7" || tROOM.Resources1 == "fanweipaota_6")
                {
                    atkPath = "002";
                }
                isClearTrail = true;
                bulletFontName = "fanweipaota_" + atkPath;
                break;
            case ContentType.SNOWBALL:
                string atkPath1 = "001";
                if (tROOM.Resources1 == "fanweipaosnow_4")
                {
                    atkPath1 = "002";
                }
                bulletFontName = "fanweipaosnow_" + atkPath1;
                isClearTrail = true;
                break;
            case ContentType.AUTOMATICTURRET:
                int numtemp2 = PublicFunction.GetNumInStr(tROOM.Resources1);
                if (numtemp2 == 1)
                    numtemp2 = 2;
                else if (numtemp2 == 3)
                    numtemp2 = 4;
                else if (numtemp2 == 5)
                    numtemp2 = 6;
                bulletFontName = "autoBattery_" + numtemp2.ToString("000");
                break;
        }

        // Unlike the Main constructor, the muzzle effect below always uses EffectT for its
        // position.
        this.obj = EffectManager.Inst.CreatEffect(ABProjectEnum.resource_prefab_effect_tower, bulletFontName + "_attack", _tower.EffectT.position, 0.0f);
        this.tran = this.obj.transform;

        if (isClearTrail)
        {
            GameProp.Inst.ClearTrailRenderPoint(tran);
        }
        if (_tower.mContentType != ContentType.MOLOTOVCOCKTAIL && _tower.mContentType != ContentType.SNOWBALL && _tower.mContentType != ContentType.AUTOMATICTURRET)
        {
            var effect = EffectManager.Inst.CreatEffect(ABProjectEnum.resource_prefab_effect_tower, weaponEffName, _tower != null ? _tower.EffectT.position : _tower.EffectT.position, 2);
            effect.transform.rotation = _tower.EffectT.rotation;
        }

        this.bornTime = TimeManager.TimeTime;
        this.bornPos = this.tran.position;
        this.m_Enemy = _enemy;
        this.m_tower = _tower;
        //计时
        switch (runType)
        {
            case RunType.DirectorMotion:
                this.originalV = 70f;
                DirectorMotionOriginalV();
                break;
            case RunType.XieProjectileCalculate:
                XieProjectileCalculate();
                break;
        }
    }

    /// <summary>
    /// Resolves a Checkpoint-module impact. Unlike OnTake it never calls SetDamageSource, the area
    /// radius can grow with BoomRange_level_fx, only AIZombiesCheckoint targets are hit, slowing
    /// depends on SlowValue_level_fx, and sounds play through PlayLevelSpecialAmbientSound without
    /// a position.
    /// </summary>
    public void OnTake_CheckPoint()
    {
        if (this.m_Enemy == null || (this.m_Enemy != null && this.m_Enemy.Tran == null))
        {
            ObjectPoolTemp.GetInstance().RecycleObj(this.obj, false);
            return;
        }

        // tower is non-null only when this Bullet was built by the Checkpoint constructor; the
        // FunModule dispatch in the motion methods is what routes the hit here.
        AITower_Checkpoint tower = m_tower as AITower_Checkpoint;
        
        stateTime = TimeManager.TimeTime;
        bool isBosHurt = false;
        float damage = 0;
        switch (this.runType)
        {
            case RunType.DirectorMotion:
                isBosHurt = false;
                damage = tower.GetDamage(m_Enemy, out isBosHurt);
                if (isBosHurt)
                {
                    this.m_Enemy.BeHurt(damage, false, DamageSource.Critical);
                }
                else
                {
                    this.m_Enemy.BeHurt(damage, false);
                }
                // The statistic is keyed by the tower's table ID.
                StatisticManager.Inst.AddData(StatisticType.TowerDamage, (long)damage, 0, tower.mAttr.tableID);
                break;
            case RunType.XieProjectileCalculate:
                //区域伤害
                Vector3 explosionPos_r = tran.position;
                explosionPos_r.y = 0.7f;
                EffectManager.Inst.CreatEffect(ABProjectEnum.resource_prefab_effect_tower, bulletFontName + "_hit", tran.position, 2);
                // The conditional operator binds more loosely than the multiplication, so the
                // level bonus widens only non-snow blasts. With BoomRadius 4 and
                // BoomRange_level_fx 0.5 the radius is 4 * 1.5 = 6, while snow blasts always use
                // SnowRadius.
                foreach (var target in RangeDetector.Inst.Sphere(tran, tower.Is_Snow ? SnowRadius : BoomRadius * (1 + tower.BoomRange_level_fx), LayerMask.GetMask(GameLayer.Zombie.ToString())))
                {
                    ColTools _colTools = target.GetComponent<ColTools>();
                    if (_colTools != null)
                    {
                        // Only AIZombiesCheckoint enemies are damaged; other AI types in range are
                        // ignored.
                        AIZombiesCheckoint __aIZombies = _colTools.ai as AIZombiesCheckoint;
                        if (__aIZombies != null)
                        {
                            isBosHurt = false;
                            damage = (tower.GetDamage(__aIZombies, out isBosHurt));
                            if (isBosHurt)
                            {
                                __aIZombies.BeHurt(damage, false, DamageSource.Critical);
                            }
                            else
                            {
                                __aIZombies.BeHurt(damage, false);
                            }

                            StatisticManager.Inst.AddData(StatisticType.TowerDamage, (long)damage, 0, tower.mAttr.tableID);
                            // A nonzero SlowValue_level_fx slows every hit zombie by that value,
                            // whether or not the tower is a snow tower.
                            if (tower.SlowValue_level_fx != 0)  
                            {
                                targetList.Add(__aIZombies);
                                __aIZombies.Refresh_Snow_sloweffect(tower.SlowValue_level_fx);
                                __aIZombies.ChangeSpeed();
                            }
                        }
                    }
                }

                if (m_tower.Is_Snow)
                {
                    SoundManager.Inst.PlayLevelSpecialAmbientSound(SoundEffect.SnowballAtk);
                }
                else
                {
                    SoundManager.Inst.PlayLevelSpecialAmbientSound(SoundEffect.CombustionBottleAtk);
                }
                break;
            default:
                break;
        }
        if (tower.MChip != null && tower.MChip.Get_Effect_KnockDown())
        {
            if (ChipProp.Inst.GetSpChipEffect(0, tower.MChip))
            {
                m_Enemy.BeRigidity(3f);
            }
        }
        // Snow projectiles are not returned to the pool here; all other shots are, after the hit
        // is resolved.
        if (!tower.Is_Snow)
        {
            ObjectPoolTemp.GetInstance().RecycleObj(this.obj, false);
        }
        
    }

    /// <summary>
    /// TempCamp-module constructor, with the same flow as the Main one except that the row comes
    /// from TempcampFacilityReader by tower ID and the content type is read from MContentType.
    /// </summary>
    public Bullet(AIZombies_TempCamp _enemy, AITower_TempCamp _tower)
    {
        this.runType = (RunType)_tower.AtkFunction;
        bool isClearTrail = false;
        string weaponEffName = "weapon_ntbegin";
        TempcampFacility tROOM = TempcampFacilityReader.Lookup(_tower.ID);
        switch (_tower.MContentType)
        {
            case ContentType.WEAPONSTATION:
                bulletFontName = "weapon_" + PublicFunction.GetNumInStr(tROOM.Resources1).ToString("000");
                // Same tier collapse as the Main constructor; the name assigned just above is
                // replaced once the tier is known.
                int numtemp1 = PublicFunction.GetNumInStr(tROOM.Resources1);
                switch (numtemp1)
                {
                    case 4:
                    case 5:
                        numtemp1 = 4;
                        break;
                    case 6:
                    case 7:
                    case 8:
                        numtemp1 = 6;
                        weaponEffName = "weapon_ntbegin_dobule";
                        break;
                    case 9:
                    case 10:
                        numtemp1 = 9;
                        break;
                    case 11:
                    case 12:
                        numtemp1 = 11;
                        weaponEffName = "weapon_ntbegin_dobule";
                        break;
                }
                bulletFontName = "weapon_n" + numtemp1.ToString("000");
                break;
            case ContentType.MOLOTOVCOCKTAIL:
                string atkPath = "001";
                if (tROOM.Resources1 == "fanweipaota_7" || tROOM.Resources1 == "fanweipaota_6")
                {
                    atkPath = "002";
                }
                isClearTrail = true;
                bulletFontName = "fanweipaota_" + atkPath;
                break;
            case ContentType.SNOWBALL:
                string atkPath1 = "001";
                if (tROOM.Resources1 == "fanweipaosnow_4")
                {
                    atkPath1 = "002";
                }
                bulletFontName = "fanweipaosnow_" + atkPath1;
                isClearTrail = true;
                break;
            case ContentType.AUTOMATICTURRET:
                int numtemp2 = PublicFunction.GetNumInStr(tROOM.Resources1);
                if (numtemp2 == 1)
                    numtemp2 = 2;
                else if (numtemp2 == 3)
                    numtemp2 = 4;
                else if (numtemp2 == 5)
                    numtemp2 = 6;
                bulletFontName = "autoBattery_" + numtemp2.ToString("000");
                break;
        }

        this.obj = EffectManager.Inst.CreatEffect(ABProjectEnum.resource_prefab_effect_tower, bulletFontName + "_attack", _tower.EffectT.position, 0.0f);
        this.tran = this.obj.transform;

        if (isClearTrail)
        {
            GameProp.Inst.ClearTrailRenderPoint(tran);
        }
        if (_tower.MContentType != ContentType.MOLOTOVCOCKTAIL && _tower.MContentType != ContentType.SNOWBALL && _tower.MContentType != ContentType.AUTOMATICTURRET)
        {
            var effect = EffectManager.Inst.CreatEffect(ABProjectEnum.resource_prefab_effect_tower, weaponEffName, _tower != null ? _tower.EffectT.position : _tower.EffectT.position, 2);
            effect.transform.rotation = _tower.EffectT.rotation;
        }

        this.bornTime = TimeManager.TimeTime;
        this.bornPos = this.tran.position;
        this.m_Enemy = _enemy;
        this.m_tower = _tower;
        //计时
        switch (runType)
        {
            case RunType.DirectorMotion:
                this.originalV = 70f;
                DirectorMotionOriginalV();
                break;
            case RunType.XieProjectileCalculate:
                XieProjectileCalculate();
                break;
        }
    }
    /// <summary>
    /// Resolves a TempCamp-module impact. It follows OnTake, but records statistics under PosId and
    /// plays sounds through PlayLevelSpecialAmbientSound with no position or room source.
    /// </summary>
    public void OnTake_Tempcamp()
    {
        if (this.m_Enemy == null || (this.m_Enemy != null && this.m_Enemy.Tran == null))
        {
            ObjectPoolTemp.GetInstance().RecycleObj(this.obj, false);
            return;
        }
        // Non-null only when the Bullet was built by the TempCamp constructor.
        AITower_TempCamp tower = m_tower as AITower_TempCamp;
        
        stateTime = TimeManager.TimeTime;
        bool isBosHurt = false;
        float damage = 0;
        switch (this.runType)
        {
            case RunType.DirectorMotion:
                m_Enemy.SetDamageSource(tower);
                damage = tower.GetDamage(m_Enemy, out isBosHurt);
                if (isBosHurt)
                {
                    this.m_Enemy.BeHurt(damage, false, DamageSource.Critical);
                }
                else
                {
                    this.m_Enemy.BeHurt(damage, false);
                }
                // Statistics are keyed by the tower's PosId rather than its ID.
                StatisticManager.Inst.AddData(StatisticType.TowerDamage, (long)damage, 0, tower.PosId);
                break;
            case RunType.XieProjectileCalculate:
                //区域伤害
                Vector3 explosionPos_r = tran.position;
                explosionPos_r.y = 0.7f;
                // Same hit effect argument and radius choice as OnTake, with no level bonus.
                EffectManager.Inst.CreatEffect(ABProjectEnum.resource_prefab_effect_tower, bulletFontName + "_hit", tran.position, tower.Is_Snow ? 4 : 2);
                foreach (var target in RangeDetector.Inst.Sphere(tran, tower.Is_Snow ? SnowRadius : BoomRadius, LayerMask.GetMask(GameLayer.Zombie.ToString())))
                {
                    ColTools _colTools = target.GetComponent<ColTools>();
                    if (_colTools != null)
                    {
                        // Any AIZombies is accepted here. The DebugGame lines only log the cast
                        // result and the snow values; they do not change the outcome.
                        AIZombies __aIZombies = _colTools.ai as AIZombies;
                        DebugGame.Log("check tc _aIZombies " + __aIZombies);
                        if (__aIZombies != null)
                        {
                            damage = (tower.GetDamage(__aIZombies, out isBosHurt));
                            if (isBosHurt)
                            {
                                __aIZombies.BeHurt(damage, false, DamageSource.Critical);
                            }
                            else
                            {
                                __aIZombies.BeHurt(damage, false);
                            }

                            StatisticManager.Inst.AddData(StatisticType.TowerDamage, (long)damage, 0, tower.PosId);
                            // for Snow
                            DebugGame.Log("check tc Is_Snow " + tower.Snow_fx + " : " + tower.Is_Snow);
                            if (tower.Is_Snow)
                            {
                                DebugGame.Log("check tc Refresh_Snow_sloweffect " + tower.Snow_fx);
                                targetList.Add(__aIZombies);
                                __aIZombies.Refresh_Snow_sloweffect(tower.Snow_fx);
                                __aIZombies.ChangeSpeed();
                            }
                        }
                    }
                }

                if (m_tower.Is_Snow)
                {
                    SoundManager.Inst.PlayLevelSpecialAmbientSound(SoundEffect.SnowballAtk);
                }
                else
                {
                    SoundManager.Inst.PlayLevelSpecialAmbientSound(SoundEffect.CombustionBottleAtk);
                }
                break;
            default:
                break;
        }
        // Knockdown follows the same chip checks as in OnTake and again targets only the primary
        // enemy.
        if (tower.MChip != null && tower.MChip.Get_Effect_KnockDown())
        {
            if (ChipProp.Inst.GetSpChipEffect(0, tower.MChip))
            {
                m_Enemy.BeRigidity(3f);
            }
        }

        ObjectPoolTemp.GetInstance().RecycleObj(this.obj, false);
    }

    /// <summary>
    /// InstancePort-module constructor. RunType comes from the content type instead of AtkFunction:
    /// weapon stations home, and every other type flies the arc.
    /// </summary>
    public Bullet(AIZombies_InstancePort _enemy, AITower_InstancePort _tower)
    {
        this.runType = _tower.MContentType == ContentType.WEAPONSTATION ? RunType.DirectorMotion : RunType.XieProjectileCalculate;
        bool isClearTrail = false;
        string weaponEffName = "weapon_ntbegin";
        InstancePortTower tROOM = InstancePortTowerReader.Lookup(_tower.ID);
        switch (_tower.MContentType)
        {
            case ContentType.WEAPONSTATION:
                bulletFontName = "weapon_" + PublicFunction.GetNumInStr(tROOM.Resources1).ToString("000");
                int numtemp1 = PublicFunction.GetNumInStr(tROOM.Resources1);
                switch (numtemp1)
                {
                    case 4:
                    case 5:
                        numtemp1 = 4;
                        break;
                    case 6:
                    case 7:
                    case 8:
                        numtemp1 = 6;
                        weaponEffName = "weapon_ntbegin_dobule";
                        break;
                    case 9:
                    case 10:
                        numtemp1 = 9;
                        break;
                    case 11:
                    case 12:
                        numtemp1 = 11;
                        weaponEffName = "weapon_ntbegin_dobule";
                        break;
                }
                bulletFontName = "weapon_n" + numtemp1.ToString("000");
                break;
            case ContentType.MOLOTOVCOCKTAIL:
                string atkPath = "001";
                if (tROOM.Resources1 == "fanweipaota_7" || tROOM.Resources1 == "fanweipaota_6")
                {
                    atkPath = "002";
                }
                isClearTrail = true;
                bulletFontName = "fanweipaota_" + atkPath;
                break;
            case ContentType.SNOWBALL:
                string atkPath1 = "001";
                if (tROOM.Resources1 == "fanweipaosnow_4")
                {
                    atkPath1 = "002";
                }
                bulletFontName = "fanweipaosnow_" + atkPath1;
                isClearTrail = true;
                break;
        }

        this.obj = EffectManager.Inst.CreatEffect(ABProjectEnum.resource_prefab_effect_tower, bulletFontName + "_attack", _tower.EffectT.position, 0.0f);
        this.tran = this.obj.transform;

        if (isClearTrail)
        {
            GameProp.Inst.ClearTrailRenderPoint(tran);
        }
        if (_tower.MContentType != ContentType.MOLOTOVCOCKTAIL && _tower.MContentType != ContentType.SNOWBALL && _tower.MContentType != ContentType.AUTOMATICTURRET)
        {
            var effect = EffectManager.Inst.CreatEffect(ABProjectEnum.resource_prefab_effect_tower, weaponEffName, _tower != null ? _tower.EffectT.position : _tower.EffectT.position, 2);
            effect.transform.rotation = _tower.EffectT.rotation;

        }

        this.bornTime = TimeManager.TimeTime;
        this.bornPos = this.tran.position;
        this.m_Enemy = _enemy;
        this.m_tower = _tower;
        //计时
        switch (runType)
        {
            case RunType.DirectorMotion:
                this.originalV = 70f;
                DirectorMotionOriginalV();
                break;
            case RunType.XieProjectileCalculate:
                XieProjectileCalculate();
                break;
        }
    }
    /// <summary>
    /// Resolves an InstancePort-module impact. The homing branch adds no TowerDamage statistic. The
    /// area branch damages only AIZombies_InstancePort targets and records under PosId. Sounds use
    /// PlayLevelSingleAmbientSound at the projectile's position.
    /// </summary>
    public void OnTake_Instanceport()
    {
        if (this.m_Enemy == null || (this.m_Enemy != null && this.m_Enemy.Tran == null))
        {
            ObjectPoolTemp.GetInstance().RecycleObj(this.obj, false);
            return;
        }
        AITower_InstancePort tower = m_tower as AITower_InstancePort;
        
        stateTime = TimeManager.TimeTime;
        bool isBosHurt = false;
        float damage = 0;
        switch (this.runType)
        {
            case RunType.DirectorMotion:
                m_Enemy.SetDamageSource(tower);
                damage = tower.GetDamage(m_Enemy, out isBosHurt);
                if (isBosHurt)
                {
                    this.m_Enemy.BeHurt(damage, false, DamageSource.Critical);
                }
                else
                {
                    this.m_Enemy.BeHurt(damage,false);
                }
                break;
            case RunType.XieProjectileCalculate:
                //区域伤害
                Vector3 explosionPos_r = tran.position;
                explosionPos_r.y = 0.7f;
                EffectManager.Inst.CreatEffect(ABProjectEnum.resource_prefab_effect_tower, bulletFontName + "_hit", tran.position, tower.Is_Snow ? 4 : 2);
                // Radius is SnowRadius or BoomRadius with no level bonus, as in Main and TempCamp.
                foreach (var target in RangeDetector.Inst.Sphere(tran, tower.Is_Snow ? SnowRadius : BoomRadius, LayerMask.GetMask(GameLayer.Zombie.ToString())))
                {
                    ColTools _colTools = target.GetComponent<ColTools>();
                    if (_colTools != null)
                    {
                        AIZombies_InstancePort __aIZombies = _colTools.ai as AIZombies_InstancePort;
                        if (__aIZombies != null)
                        {
                            damage = (tower.GetDamage(__aIZombies, out isBosHurt));
                            if (isBosHurt)
                            {
                                __aIZombies.BeHurt(damage, false, DamageSource.Critical);
                            }
                            else
                            {
                                __aIZombies.BeHurt(damage, false);
                            }

                            StatisticManager.Inst.AddData(StatisticType.TowerDamage, (long)damage, 0, tower.PosId);
                            // for Snow
                            if (tower.Is_Snow)
                            {
                                targetList.Add(__aIZombies);
                                __aIZombies.Refresh_Snow_sloweffect(tower.Snow_fx);
                                __aIZombies.ChangeSpeed();
                            }
                        }
                    }
                }

                if (m_tower.Is_Snow)
                {
                    SoundManager.Inst.PlayLevelSingleAmbientSound(SoundEffect.SnowballAtk, SoundSource.Null, this.tran.position, true);
                }
                else
                {
                    SoundManager.Inst.PlayLevelSingleAmbientSound(SoundEffect.CombustionBottleAtk, SoundSource.Null, this.tran.position, true);
                }
                break;
            default:
                break;
        }
        if (tower.MChip != null && tower.MChip.Get_Effect_KnockDown())
        {
            if (ChipProp.Inst.GetSpChipEffect(0, tower.MChip))
            {
                m_Enemy.BeRigidity(3f);
            }
        }
        ObjectPoolTemp.GetInstance().RecycleObj(this.obj, false);
    }

    //逻辑运动
    public void Update()
    {
        // Advances the projectile one step for its RunType. Both motion methods end by resolving
        // the hit once their arrival test passes.
        switch (runType)
        {
            case RunType.DirectorMotion:
                DirectorMotion();
                break;
            case RunType.XieProjectileCalculate:
                XieProjectileMotion();
                break;
            default:
                break;
        }
    }

    //提前离开
    public void Exit()
    {
        // Returns the projectile to the pool without applying any damage.
        ObjectPoolTemp.GetInstance().RecycleObj(this.obj, false);
    }

    #region 运动模式
    //匀速
    private float HorizontalProjectileOriginalV()
    {
        // Aims at the enemy's current position and keeps the flattened, unnormalised offset in
        // horizontalDir. It sets runTime from the vertical drop and Gravity, and returns
        // horizontal distance divided by that time as the launch speed.
        if (m_Enemy != null)
        {
            this.lastPos = m_Enemy.Tran.position;
        }
        Vector3 pos = this.lastPos - this.tran.position;
        float moveLen = Mathf.Abs(pos.y);
        pos.y = 0;
        //水平最大距离
        float dxyz = pos.magnitude;
        //方向
        this.horizontalDir = pos;
        float num = Mathf.Sqrt(2 * moveLen / this.Gravity);
        this.runTime = num;
        return dxyz / num;
    }
    /// <summary>
    /// Solves a fixed-horizontal-speed arc at launch. Flight time t is horizontal distance / v0,
    /// and vy is chosen so that vy*t + Gravity*t²/2 equals the height difference. Example: a target
    /// 30 units away at the same height gives t = 2 and vy = (0 + 10*4/2)/2 = 10; the arc peaks at
    /// height 5 at t = 1 and lands at 0 at t = 2.
    /// </summary>
    private void XieProjectileCalculate()
    {
        // With no enemy, lastPos keeps its previous value, which is Vector3.zero for a new Bullet.
        if (m_Enemy != null)
        {
            this.lastPos = m_Enemy.Tran.position;
        }
        Vector3 pos = this.lastPos - this.tran.position;
        float py = pos.y;
        Vector3 pj = pos - new Vector3(0, pos.y, 0);
        pj.y = 0;
        float pxz = pj.magnitude;
        // Only the direction is kept; the speed comes from v0 during flight.
        this.horizontalDir = pj.normalized;
        float t = pxz / this.v0;
        this.runTime = t;
        this.vy = (py - this.Gravity * Mathf.Pow(t, 2) / 2f) / t;
    }

    //水平投掷运动
    private void HorizontalProjectileMotion()
    {
        //已经运行的时间
        float time = TimeManager.TimeTime - this.bornTime;
        // Positions the projectile from elapsed time: horizontal displacement originalV *
        // horizontalDir * time plus a vertical term of -Gravity * time². It resolves the hit once
        // time reaches runTime.
        Vector3 v1 = (this.originalV * this.horizontalDir) * time;
        Vector3 v2 = new Vector3(0, -this.Gravity * Mathf.Pow(time, 2), 0);
        tran.position = bornPos + v1 + v2;
        if (time >= this.runTime)
        {
            // The impact handler is chosen by the current FunModule. Explore, CG, Net and any
            // other module resolve nothing and leave obj where it is.
            switch (isCheckPoint)
            {
                case FunModuleEnum.Main:
                   OnTake();
                    break;
                case FunModuleEnum.Checkpoint:
                    OnTake_CheckPoint();
                    break;
                case FunModuleEnum.TempCamp:
                    OnTake_Tempcamp();
                    break;
                case FunModuleEnum.InstancePort:
                    OnTake_Instanceport();
                    break;

                case FunModuleEnum.Explore:
                case FunModuleEnum.CG:
                case FunModuleEnum.Net:
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Moves along the arc solved at launch. The horizontal path is fixed from bornPos, while
    /// lastPos keeps following the enemy, so only the landing height check tracks it.
    /// </summary>
    private void XieProjectileMotion()
    {
        if (m_Enemy != null && m_Enemy.Tran != null)
        {
            this.lastPos = m_Enemy.Tran.position;
        }
        // Elapsed time is clamped to runTime, so late calls place the projectile exactly at the
        // solved landing point instead of past it.
        float time = TimeManager.TimeTime - this.bornTime;
        if (time >= this.runTime)
            time = this.runTime;
        float x = this.v0 * time * this.horizontalDir.x;
        float z = this.v0 * time * this.horizontalDir.z;
        // Height above bornPos; with vy 10 and Gravity -10, time 1 gives 10 - 5 = 5.
        float y = this.vy * time + this.Gravity * Mathf.Pow(time, 2) / 2;
        tran.position = bornPos + new Vector3(x, y, z);
        // Lands when flight time is used up, or earlier if the projectile drops to or below the
        // enemy's current height, e.g. when the enemy has since moved onto higher ground.
        if (time >= this.runTime || tran.position.y <= this.lastPos.y)
        {
            switch (isCheckPoint)
            {
                case FunModuleEnum.Main:
                    OnTake();
                    break;
                case FunModuleEnum.Checkpoint:
                    OnTake_CheckPoint();
                    break;
                case FunModuleEnum.TempCamp:
                    OnTake_Tempcamp();
                    break;
                case FunModuleEnum.InstancePort:
                    OnTake_Instanceport();
                    break;

                case FunModuleEnum.Explore:
                case FunModuleEnum.CG:
                case FunModuleEnum.Net:
                default:
                    break;
            }
        }
    }


    //导引运动
    private void DirectorMotionOriginalV()
    {
        // Turns the projectile toward the enemy and stores runTime as straight-line distance over
        // originalV, e.g. 35 units / 70 = 0.5. It requires m_Enemy and its Tran to be non-null
        // when called.
        this.tran.LookAt(this.m_Enemy.Tran);
        Vector3 pos = (this.m_Enemy.Tran.position - this.tran.position);
        float dxyz = pos.magnitude;
        this.runTime = dxyz / this.originalV;
    }
    /// <summary>
    /// Re-read from GameProp.Inst on every access, so the hit handler follows the module active at
    /// impact, not at launch.
    /// </summary>
    private FunModuleEnum isCheckPoint { get => GameProp.Inst.FunModule; }
    private void DirectorMotion()
    {
        if (m_Enemy != null && m_Enemy.Tran != null)
        {
            // Aims above the enemy's pivot: 0.75 units normally and 2 units for enemies whose Type
            // is 2.
            Vector3 offset = new Vector3(0, 0.75f, 0);
            if (m_Enemy.Type == 2)
            {
                offset = new Vector3(0, 2f, 0);
            }
            this.lastPos = m_Enemy.Tran.position + offset;
        }
        // Distance is measured before moving, so the arrival test below uses the distance at the
        // start of this step.
        float dis = Vector3.Distance(this.lastPos, tran.position);
        this.obj.transform.LookAt(this.lastPos);
        // Step length is directorV * deltaTime * 30, which is 1 unit per frame at 60 fps with
        // directorV 2.
        float num2 = (this.directorV * Time.deltaTime) * 30;
        // When the remaining distance is shorter than a step, the projectile snaps onto the aim
        // point and dis is zeroed so the hit fires on this call.
        if (dis < num2)
        {
            this.obj.transform.position = this.lastPos;
            dis = 0;
        }
        else
        {
            // Otherwise it moves one step along its forward axis, which LookAt has just pointed at
            // the aim point.
            this.obj.transform.Translate(this.obj.transform.forward * num2, Space.World);
        }
        // A pre-step distance of 1 or less counts as a hit. For example, dis 0.9 with a 0.5 step
        // moves the projectile to 0.4 from the aim point, and then the hit resolves.
        if (dis <= 1f)
        {
            switch (isCheckPoint)
            {
                case FunModuleEnum.Main:
                    OnTake();
                    break;
                case FunModuleEnum.Checkpoint:
                    OnTake_CheckPoint();
                    break;
                case FunModuleEnum.TempCamp:
                    OnTake_Tempcamp();
                    break;
                case FunModuleEnum.InstancePort:
                    OnTake_Instanceport();
                    break;

                case FunModuleEnum.Explore:
                case FunModuleEnum.CG:
                case FunModuleEnum.Net:
                default:
                    break;
            }
        }
    }
    #endregion
}
