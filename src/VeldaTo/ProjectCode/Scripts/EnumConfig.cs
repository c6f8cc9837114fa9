using System;

#region 游戏资源路径枚举
public enum SpritesType
{
    ChipIcon,
    UIMakeIcon,
    ContentIcon_unlock,
    ContentLockIcon,
    TechIcon,
    Zombies,
    CardSkillIcon,
    TempPropObjIcon,
    FacNoContent,
    FacNewContent,
    UI,
    UIGray,
}
#endregion

#region 时间线动画类型
public enum TimelineType
{
    none,
    hire = 8,
}
#endregion

#region 音效相关
public enum ProcessState
{
    Prepare,
    Run,
    End,
}
public enum ProcessStateAug
{
    Awake,
    Prepare,
    Run,
    End,
    Over,
}
//音效类型    
public enum SoundType
{
    Human,            //人物人声
    AIInstrument,     // 人物用的仪器
    Card,             //角色操作音效
    Room,
}
//指定的播放停止的音源
public enum SpecialSoundEffect
{
    CombustionBottleAtk,//燃烧瓶播放破碎音效
    SnowballAtk,        //雪球碰撞地面音效
    ZombieATK,          //消灭僵尸 特殊指派僵尸音源
    ZombieYelp,         //消灭僵尸 特殊指派僵尸音源
}

public enum SoundSource
{
    Null = -1,
    LTower = 0,     //队塔左
    RTower = 1,     //队塔右

    ZombieATK = 2,  //专门配置僵尸攻击音效
    ZombieYelp = 3, //专门配置僵尸吼叫音效

    CardMelee = 4,  //卡牌音效
    CardRemote = 5, //卡牌音效
    CardSkill = 6,  //卡牌音效

    DogYelp = 7,

    CookWork = 8,
    LWashingMachine = 9,    //洗衣机
    RWashingMachine = 10,   //洗衣机
    SortingMachine = 11,    //分类器
    LBathe = 12,    //洗澡
    RBathe = 13,    //洗澡

}

public enum SpecialChannel
{
    Null = -1,
    WeaponStationL = 0,  //武器工作台左
    WeaponStationR = 1,
    AutomaticTurretL = 2,//自动炮台左
    AutomaticTurretR = 3,
}

// 游戏Audio_Effect文件下的音效文件、
public enum SoundEffect
{
    RoomOpen = 1,           //'房间开启音效
    RoomExit = 2,           //房间退出音效

    FacilityStrengthening = 3,      //设施强化音效
    RecruitMembers = 4,      //成员招募音效
    ButtonClick = 5,       //按钮点击音效

    FailureDefend = 6,     //守卫失败 UI出现音效

    GetReward = 7,          //获取奖励 UI出现音效
    TriggerCorpseTide = 8, //触发尸潮音效
    ZombiesDisappear = 9,  //僵尸消失音效

    LevelChallengeSuccess = 10,     //关卡胜利结算音效

    LevelChallengeFailure = 11,     //关卡失败结算音效

    LevelStartButton = 12,           //关卡开始按钮音效

    RandomEvent = 13,           //随机事件事件

    EmployeeDieIllness = 14,    //角色死亡 因病死亡

    DiscoveryTeamCar = 15,      //发现小队回到基地音效
    SortingMachinePly = 16,           //分拣器分拣音效

    UseToiletEnd = 17,

    UseBoxing = 18,  //拳击

    Shower = 19,               //淋浴
    WashingMachine = 20,       //分类机
    Clean = 21,                //清扫
    RepairAndBuild = 22,       //设施修建

    Cook = 23,                 //厨房

    DogBark = 24,              //犬吠

    PatrolAtk = 25,            //巡逻攻击
    CardMeleeAtk = 26,         //卡牌近战攻击
    CardRemoteAtk = 27,         //卡牌远程攻击
    CardSkill = 28,            //卡牌技能

    WeaponStationAtk = 29,      //武器工作台攻击
    CombustionBottleAtk = 30,   //燃烧瓶攻击
    SnowballAtk = 31,           //雪球攻击
    AutomaticTurretAtk = 32,    //自动炮台攻击

    ZombieAtkOne = 33,  //僵尸攻击音效
    ZombieAtkTwo = 34,  //僵尸攻击音效
    ZombieCryOne = 35,  //僵尸吼叫音效
    ZombieCryTwo = 36,  //僵尸吼叫音效
    ZombieCryThree = 44, //僵尸吼叫三

    //-------------------基地相关---------------------
    GateBloodVolumePrompt = 37, //队塔血量提示音效
    OpenAndCloseDoor = 38,      //开关门音效
    //-------------------基地相关---------------------

    //背景音乐
    MianBgm = 39,//乙游运营用--三个bgm更改关卡可见



    LevelBgm = 40,//关卡内bgm--乙游运用

    SorterWork = 41,            //分拣机工作
    LevelSuccessfulPlacement = 42,  //角色放置成功
    CardUpButton = 43,              //玩家点击卡牌升级按钮
    CardDisplayODoor = 45,              //卡牌盲盒唤醒阶段的通用音效
    CardDisplayEpic = 46,              //史诗级的特效反馈

    //----------------------------临时营地相关------

    //合成游戏相关
    TCSlotMachineStart = 49,        //点击获取到的滚动音效
    TCSlotMachineWin = 50,          //点满3个之后播放
    TCSlotMachineAwardOne = 51,     //奖励一
    TCSlotMachineAwardTwo = 52,     //奖励二
    TCSlotMachineAwardThree = 53,   //奖励三
    //跳跃和发射子弹相关
    TCPlayerSkillOne = 54,          //cannon
    TCPlayerSkillTwo = 55,          //laserBeam
    TCPlayerSkillThree = 56,        //trebuchet
    TCPlayerSkillFour = 57,         //jelly

    //合成游戏的bgm
    TempCampBgm = 58,               //大界面的bgm

    TempCampGameBgm = 59,           //游戏界面的bgm

    TCSlotMachineBgm = 60,           //老虎机游戏界面的bgm
    //---------------------
    ZombieSkill10 = 62,               //识别僵尸设定为10的技能音效


    //--------------卡牌自走棋相关--------
    ICardMove = 63,//角色移动
    ICardDie = 64,//角色死亡
    ICardMeleeAtk = 65,//近战
    ICardRemoteAtk = 66,//远程
    IDestroyPackage = 67,//破坏物资
    IExpendMoney = 69,//花费金币
    ITurretUp = 70,//炮台升级

    ILose = 72,//本局游戏失败
    IRain = 74,//样式切换

    //--------------ogg 格式的音效(SoundManager.IsOgg)--------
    ZombieDeath = 75,//僵尸死亡
    AchievementToList = 76,//成就进入列表
    AchievementGetIcon = 77,//成就获得图标
    AchievementGetPro = 78,//成就获得进度
    InstanceOpen = 79,//副本开启
    CutBoard = 80,//切换面板
    Cash = 81,//金币
    AutoFire = 82,//自动开火

}
#endregion

#region 效果相关
public enum ShopItemID
{
    TenChip = 1,   //一源零件
    SingleDrawCharacter = 2, // 一召干员
    TenCompanyCharacter = 3, // 十召干员
    ADBox = 4, // 广告宝箱
    SixtyDrill = 5,   //60源石
    ThreeHundredDrill = 6,   //300源石
    SixHundredDrill = 7,   //600源石
    TwelveHundredDrill = 8,  //1200源石
    ThreeThousandDrill = 9,  //3000源石
    SixThousandDrill = 10,   //6000源石
    SmallMonthCard = 11,     //小月卡
    BigMonthCard = 12,     //大月卡
}

public enum ZombiesAttrChanged
{
    none,//全不影响
    hero_atk_fx,//我方数值
    hero_spd_fx,//敌方数值
    all,//全部影响
}

public enum brokenEnum
{
    none,//不破损
    completelyBroken,//完全破损
    halfDamage,//损坏50%
    goodCondition,//完好
}
#endregion

#region 游戏地图枚举

/// <summary>
/// 主城地图节点排序
/// </summary>
public enum MainMapEnum
{
    veryLow,
    low,
    high,
    veryHigh,
    top,
}
/// <summary>
/// 地图设施节点
/// </summary>
public enum MapFacilityEnum
{
    path,
    door,
    tower,
    questTeam,
    warehouse,
    dormitoryDay,
    dormitoryDayRoom,
    dormitoryNight,
    dormitoryNightRoom,
    dining,
    kenner, //厨房
    guard, //武器库
    hospital, //医院
    cleaning, //清洁静穴
    buildTeam, //工程队
    bunker, //掩体
    electricRoom, //发电机
    waterRoom, //供水设施

    Science=18,
    refugees=19, //难民营(不显示建造耗水耗电)
    office=100,
}
/// <summary>
/// 人物路线
/// </summary>
public enum PathStr
{
    recruit,
    fire,
    bunker,
    input,
    output,
    door,
    sleep,
    work,
    play,
    shower,
    patrol,
    eat,
    get,
    send,
    startQ,//进入队列
    queue,//挂起队列
    endQ,//出队列

    cook,//食堂工作

    clean,
    car,
    lazy,//摸鱼瘫倒
    parts,//上下层的辅助路径

    atkWith,//天平辅助路径
    doorLine,//出门的辅助路径
    atkArea,

    build,//工程队建造
    repair,//工程队修理

    office,//科学堂
    remote,//远程发射器
    melee,//近战发射器

    //临时营地
    card,//使用卡牌
    rooms,//进入房间
    cardidle,//使用闲置卡
}
/// <summary>
/// 地图路线枚举
/// </summary>
public enum MapPath
{
    zombie,
    startOrd,
    survive,//难民路线根节点
    get,//难民领取点
    cross,//难民路口
}
/// <summary>
/// 其他的一些位置枚举
/// </summary>
public enum OtherStr
{
    start,
    body,
    broken,//破损后雕塑
    brokefull,//破损后为空的块
    up,
    Vicinity,
    AirWall,
    born,
    wall
}
#endregion

#region 科技树相关

//科研
public enum ScienceHallEffectEnum
{
    Null = -1,
    doorReductionInjury = 1,            //门减伤
    weaponRange = 2,                    //武器站攻击半径
    molotovCocktailsDamage = 3,         //燃烧伤害
    snowballDeceleration = 4,           //雪球减速 sd
    automaticTurretDamage = 5,          //炮台射速加成 percent
    exploreResources = 6,               //挂机奖励
    exploreResourcesCeiling = 7,        //挂机奖励上限
    warehouseCeiling = 8,               //挂机奖励上限
    sorterEfficiency = 9,               //分拣机数量级
    priceDormitoryParts = 10,            //卡牌所需物资
    foodSatiety = 11,                   //图纸解锁所需时间
    treatmentTime = 12,                 //治疗时间
    roomHealthFalling = 13,             //健康值下降(右侧蓝条)
    repairSpeed = 14,                   //基地修复时长
    electricity = 15,                   //烤电数量
    amountWater = 16,                   //水的数量

    SpeedBumps = 17,                    //路障（自毁 减速 Sd ）
    ExplosiveMines = 18,                //地雷（自毁 减速 Sd ）
    ObstacleHealth = 19,                //障碍物血量（）
    LevelCurrencyGrowth = 20,           //量产比例 （）

    oZombiesMovementSpeed = 21,         //奥特曼移动速度（僵尸）
    oZombiesAttack = 22,                //奥特曼对基地攻击（僵尸）
    oZombiesDamageCards = 23,           //奥特曼对卡牌攻击（僵尸）
    oZombiesHp = 24,                    //奥特曼血量（僵尸）

    eZombiesAttack = 25,                //精英僵尸对基地攻击（僵尸）
    eZombiesDamageCards = 26,           //精英僵尸对卡牌攻击（僵尸）
    bZombiesDamageCards = 27,           //boss僵尸对卡牌攻击（僵尸）
    zombiesAttackScope = 28,            //范围盾血量（僵尸）

    resinTideGrowthRate = 29,           //资源回收得的资源数(收菜奖励)


    //buff

    noTunlock = -1,
    employeesMovementSpeed = 30,        //员工移动速度
    employeesHealthDropSpeed = 31,      //员工的健康值下降速度
    employeesFeedDegree = 32,           //员工的饱食度下降
    sanitaryDeclineRatem = 33,          //员工卫生值下降速度
    moodDropSpeed = 34,                 //员工心情值下降速度
    probabilityleaving = 35,            //员工随机事件的概率
    liveResinProbability = 36,          //树脂概率 可以解锁这个关卡
    moraleVersusAttack = 37,            //士气值与攻击力的关系
    randomEventsProbability = 38,       //随机事件的概率

    advertisingMaterials = 39,          //广告原料

}

#endregion

#region 临时营地

public enum TempcampScienceEnum
{
    Null = -1,
    WeaponUp = 0,
    MolotovUp = 1,
    SnowUp = 2,
    MoneyDown = 3,
    ZombieHpDown = 4,
    ZombieSpeedDown = 5,
}

#endregion

#region 左侧最新事件展示

[Serializable]
public enum LogDataItemType
{
    EmployeeDieIllness = 2,
    EmployeeDie,
    NewCard,
    EmployeeRoutine,
    EmployeeRandomEvent,
    EmployeeAttribute,
    EmployeeState,

    WarehouseOutage,
    KitchenOutage,
    CompletionConstruction,
    EmployeeWorkState,

}

#endregion

#region 数据统计相关
public enum StatisticType
{
    LevelPassTime,  //关卡 通关时间
    LevelStartTime, //关卡 开始时间

    ZombieKillNum,  //僵尸击杀总数
    TowerDamage,    //塔造成的伤害
    CardDamage,     //卡牌造成的伤害

    MineNum,        //同一关卡中的雷使用数量
    MineDamage,     //雷造成的伤害
    RoadDefence,    //路障对僵尸的防御伤害
    CardDefence = 9,    //卡牌对僵尸的防御伤害

    RoadNum = 8,        //匿名关卡中路障的使用数量
    CreateLevelCoin = 10, //关卡 生成的金币(覆盖记录)
}
#endregion

#region 界面_UI相关

//界面UI层级分类
public enum UILayer
{
    Normal, //普通
    Back, //后部
    High, //上方
    Message, //消息管理
    Loading, //加载
    Net, //网络遮罩
}
/// <summary>
/// 日志记录下划线类型
/// </summary>
public enum UnderLineType
{
    Bottom,
    Center
}
/// <summary>
/// UI窗口动态分类
/// </summary>
public enum UIShowMessage
{
    OpenTween,
    Jump,
}
#endregion

#region 角色职业_干员状态
/// <summary>
/// 角色解锁程度
/// </summary>
public enum Unlock
{
    no,
    notUnlock,
    unlock,
}
#endregion

#region 动画类型_土卫六动画
public enum ZombieAnimType
{
    no,
    born,
    idle,
    walk,
    attack,
    skill,
    die,
    down,
    run,
}
#endregion

#region 修复&建造
/// <summary>
/// 设施工作状态
/// </summary>
#if SECOND_COPY // WorkState_AIRepairman stands twice: the copy in AIRepairman.cs is built
public enum WorkState_AIRepairman
{
    none,//啥都不干
    repair,//正在修复
    build,//正在建造
    waitbuild,//等待建造
}
#endif
#endregion

#region 框架相关
public enum WorkTerrace
{
    Editor_Win,//windows编辑器模式
    Editor_OSX,//苹果编辑器模式
    Android,//安卓
    IOS,//苹果
    Editor_CN,//国内包(MainProp 按安卓处理)
}
public enum RoomPrefabType
{
    All,// 大量纸牌 无提示
    NoChip,// 少量纸牌 无提示
    NoChip_NoCard,// 少量纸牌 无提示 无cendRoom的弱引导
}
public enum RunType
{
    DirectorMotion = 1,
    XieProjectileCalculate,
}
public delegate void SROptionsPropertyChanged( object sender, string propertyName );

#endregion

#region 商店相关
public enum PropsEnum
{
    Bento,
    Pan,
    Book,
    MedicineBox,
    Rifle
}
public enum TakeFunctionalPropType
{
    Foodness = 1,
    Happiness = 2,
    Cleaningness = 3,
    Health=4,
    Resource = 5,
    Diamond = 6,
    HpUp=7
}
#endregion

#region 智能检查工具
public enum QuickColor
{
    Green_Num,
    Green = Green_Num,  //数值绿色(与 Red 对比)
    Green_Money,
    Red_People,
    Red_Fail,
    Red,
    White,
    White_Two,
    Brown,
    Yellow,
}
public enum QuickLanguage
{
    day,
    hour,
    min,
    minute,
    second,
    minuteSort,
    bigHour,
    bigMin,
    bigSecond,
    temp,
    lv,
    Lv,
}
#endregion
