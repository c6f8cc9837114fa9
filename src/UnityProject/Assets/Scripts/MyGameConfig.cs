public class MyGameConfig
{
    /// <summary>
    /// 扣除的体力的公式值
    /// </summary>
    public float[] downFitness;
    /// <summary>
    /// 回复伤员体力公式值
    /// </summary>
    public float[] restoreFitness;
    /// <summary>
    /// 每天收获物耗的饱食度
    /// </summary>
    public float downFeedDegree;
    /// <summary>
    /// 体力低于值时回去治疗
    /// </summary>
    public float fitnessGoDoctor;
    /// <summary>
    /// 吃饭减少心情
    /// </summary>
    public float downMoodEat;
    /// <summary>
    /// 洗澡减少心情
    /// </summary>
    public float downMoodShower;
    /// <summary>
    /// 夏，冬季减少心情
    /// </summary>
    public float downMoodFire;
    /// <summary>
    /// 扣除心情 后期更改工作时间再改此处
    /// </summary>
    public float[] downMoodWork;
    /// <summary>
    /// 低于该心情 表情变化
    /// </summary>
    public float showLeese;
    /// <summary>
    /// 心情阶段
    /// </summary>
    public float[] morale;
    /// <summary>
    /// 被烤糊减少的心情
    /// </summary>
    public float downMoraleFrie;
    /// <summary>
    /// 死亡减少的心情
    /// </summary>
    public float downMoraleDie;
    /// <summary>
    /// 气泡的改变范围
    /// </summary>
    public float[] moraleRange;
    /// <summary>
    /// 洗澡后都高于90%的心情
    /// </summary>
    public float moraleShowerMax;
    /// <summary>
    /// 洗澡后小于90%的心情
    /// </summary>
    public float moraleShowerMedian;
    /// <summary>
    /// 洗澡后小于90%的添加心情
    /// </summary>
    public float moraleShowerAdd;
    /// <summary>
    /// 心情超过0.5减少心情数值
    /// </summary>
    public float moraleShowerReduce;
    /// <summary>
    /// 发生怪物攻击之后 僵尸怪物的参数值
    /// </summary>
    public float breachZombieIntensityRatio;
    /// <summary>
    /// 动态修改下一波僵尸的概率上限_放到最后
    /// </summary>
    public float UpdateZWaveProbabilityUpperLimit;
    /// <summary>
    /// 主路开启时的boosID
    /// </summary>
    public int[] MainBoosIDs;
    /// <summary>
    /// 员工招聘价格区间
    /// </summary>
    public int[] employeeRecruitmentPriceInterval;

    //Fast cultivation
    public float[] fitnessDownSec;
    public float[] fitnessDownAtk;
    public float[] fitnessDown;
    public float[] feedDegreeDownSec;
    public float[] feedDegreeDown;
    public float[] moodDownSec;
    public float[] moodDown;
    public float[] healthDownSec;
    public float[] healthDown;
    public float[] healthDownRoom;

    //主页抽卡
    public int SingleDrawPrice;
    public int TenStraightPrices;
    public int[] SCradUP;
    public int[] SRCradUP;
    public int[] SSRCradUP;
    public int[] cradMax;
    //mini组队
    public float[] cardLen;
    public float cardAtkSpot;
    //锁男女工
    public int[] LockMan;
    //召回伤员和阳光最大值和速度
    public float[] offlineTime;
    public float buildEfficiency;
    //初始属性
    public float[] initialAttributes;
    //初始化相机位置
    public float[] startMap;
    //默认初始血量
    public float startRoomHealth;
    //相机边界检测
    public float[] cameraRange;
    public float cameraHigh;
    public float cameraDownSkew;
    //与晶体物绑定查找
    public int[] bindingDisplayRoom;
    public int totalNumberSceneTypes;
    public int[] totalNumberSceneTypeIds;
    //道具数值
    public float mineDrop;
    public float mineRange;
    //减速带
    public float speedBump;
    public float roadblockBasicHP;
    public string[] roadblockHPIDs;
    public float cHeroRes;
    public int cHeroStrikeMelee;
    public int cHeroStrikeRemote;
    public float cZombieSpeed;
    public float cTurretCardDistance;
    public float blockRepairingEffetial;
    public float aitowerboomradius;
    public float aitowersnowradius;
    //资源潮
    public float[] resinTideProbabilityAccounted;
    //老鼠
    public float mouseScopeActivities;
    public float mouseReduceMood;
    public int[] mouseGeneFragments;
    //探索
    public float patrolSpottingSpotting;
    //探险AI工作
    public string[] ExploreRecruitingOrder;
    public string[] AIExploreSlackWorkPoint;
    public float[] AIExploreSlackWorkStandingTimes;
    public string[] AIWarehouseSlackWorkPoint;
    public float[] AIWarehouseSlackWorkStandingTimes;
    public string[] AIDoctorSlackWorkPonit;
    public float[] AIDoctorSlackWorkStandingTimes;
    public float AIDoctorStandbyTime;
    public float AIDoctorTreatmentJudgmentTime;
    public float AIDoctorTreatmentTime;
    public float AIDoctorTreatmentNumber;
    //生成僵尸，英雄的参数
    public float ExploreZombieBronScope;
    public int[] ExploreOrdinaryZombieNumber;
    public int[] ExploreEliteZombieNumber;
    public int[] ExploreOrdinaryZombieIDs;
    public int[] ExploreEliteZombieIDs;
    public int ExploreEliteZombieBronNumber;
    public int ExploreZombieBronNumber;
    public int exploreHeroStrike;
    public float exploreLookView;
    public float exploreMeleeRan;
    public float exploreRemoteRan;
    public float exploreMeleeAtkRan;
    public float exploreRemoteAtkRan;

    /// <summary>
    /// 探险时队伍中处于阈值值后，生成基因小队
    /// </summary>
    public int NotReceiveGeneDebrisMax;

    /// <summary>
    /// 科技树二升级价格
    /// </summary>
    public int scienceTechnologyTwoUnlockPrice;
    /// <summary>
    /// 科技树三升级价格
    /// </summary>
    public int scienceTechnologyThreeUnlockLevel;

    /// <summary>
    /// 收到半场外内部音乐范围（一区，二区有效）
    /// </summary>
    public float WithinAmbientSoundRange;
    /// <summary>
    /// 收到半场外外部音乐范围（一区，二区有效）
    /// </summary>
    public float OutsideAmbientSoundRange;
    public float HighVolumeAttenuationRatio;
    public float LevelVolume;


    //月卡

    /// <summary>
    /// 大月卡立即到账钻石
    /// </summary>
    public int BigMonthCardImmediateAccess;
    /// <summary>
    /// 大月卡领钻石数量
    /// </summary>
    public int BigMonthCardEveryDay;
    /// <summary>
    /// 小月卡立即到账钻石
    /// </summary>
    public int SmallMonthCardImmediateAccess;
    /// <summary>
    /// 小月卡领钻石数量
    /// </summary>
    public int SmallMonthCardEveryDay;
    /// <summary>
    /// 商店卡片抽卡限制次数
    /// </summary>
    public int DrawCardMaxNumber;

    /// <summary>
    /// 购买钻石1元RMB
    /// </summary>
    public int PurchaseMoneyOne;
    /// <summary>
    /// 购买钻石648元RMB
    /// </summary>
    public int PurchaseMoneyTwo;
    /// <summary>
    /// 购买钻石6480元RMB
    /// </summary>
    public int PurchaseMoneyThree;

    /// <summary>
    /// 购买钻石数量
    /// </summary>
    public int[] BuyDiamondCount;
    /// <summary>
    /// 钻石罐每小时获得数量
    /// </summary>
    public int[] DiamondPigScheduleMaxs;
    //随机事件
    /// <summary>
    /// 每日修改随机事件概率上限几率
    /// </summary>
    public int AttributeRandomEventInitialFrequencyUpL;
    /// <summary>
    /// 初始化随机时间概率
    /// </summary>
    public float AttributeRandomEventInitialProbability;
    /// <summary>
    /// 属性概率增加值
    /// </summary>
    public float AttributeRandomEventAddProbability;
    /// <summary>
    /// 概率性事件,判断概率
    /// </summary>
    public float RandomEventProbability;

    //Card
    public float CardCloseMagnification;
    public float CardRemoteMagnification;
    public float CardRareInitaiativeSkill;
    public float CardNormalInitaiativeSkill;
    public float CardPassivitySkill;
    public int CardExchangeUp;
    public int CardExchangeNormal;
    public int CardExchangeRare;
    public int CardExchangeLegend;
    //塔
    //最高可获得资源万分比
    public float Instanceport_Resourcedropmin;
    //最低可获得资源万分比
    public float Instanceport_Resourcedropmax;
    //塔起手摸钱
    public float Instanceport_Currencystarttake;
    //塔移动速度
    public float Instanceport_speed;
    //塔卡片攻击范围
    public float Instanceport_cardRange;
    //塔攻击间隔
    public float Instanceport_cardColSp;
    /// <summary>
    /// 塔复活时间
    /// </summary>
    public float Instanceport_reviveTime;
}
