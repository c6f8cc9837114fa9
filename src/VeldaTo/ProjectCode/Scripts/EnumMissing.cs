using System;

//与 EnumConfig.cs 同类的游戏枚举；带数值的成员，数值取自调用处（表数据、事件编号、层号、资源编号等）

#region 房间设施
/// <summary>
/// 设施类型 = TRoomcontent.Unitdescript 的编码
/// 塔的三种旧名/别名(TOWERIN、mainFirePoint；ARCANE、rover、THROWROCK；SAKURATOWER、basic、SLINGSHOOT)与三种塔同值：
/// TowerRoom 只认 TOWERIN/ARCANE/SAKURATOWER/AUTOMATICTURRET 为塔，而 AIManager 只为 WEAPONSTATION/MOLOTOVCOCKTAIL/SNOWBALL/AUTOMATICTURRET 建 AITower
/// 1012、1013 为巡逻队开火点(Unitdescript.fireA/fireB)
/// </summary>
public enum ContentType
{
    NULL = 1000,
    WEAPONSTATION = 1001,           //武器站
    MOLOTOVCOCKTAIL = 1002,         //燃烧瓶
    SNOWBALL = 1003,                //雪球
    ARMOR = 1004,                   //枪支架(GuardRoom)
    DOORPANEL = 1005,               //门板
    DOORPLANK = DOORPANEL,          //门板(DoorRoom.GetDoorPlanks 取 AIDoorPlank，AIManager 只为 DOORPANEL 建)
    GATECELLS = ROADBLOCK,          //大门路障(DoorRoom 取 AIRoadblock，AIManager 只为 ROADBLOCK 建)
    VEHICLEAROMR = 1008,
    SANDBAG = 1009,
    HOSPITALBED = 1010,
    AUTOMATICTURRET = 1011,         //自动炮台(AITower.IsHavePeople、TowerRoom 以 1011 判断)
    SMOKEEXTRACTOR = 1014,          //烟雾机
    ROADBLOCK = 1015,               //路障(BaseRoom 以 1015 取 AIRoadblock.MaxHp)
    CLEANINGSUPPLIES = 1016,        //清洁台(CleaningRoom 以 1016 取打扫用具)
    VEHICLEFUELTANK = 1017,
    VEHICLEWEAPON = 1018,
    SERVINGCOUNTER = 1019,          //售卖窗口(AIInstrument 以 1019 开始供餐)
    STOVE = 1020,                   //炉
    DININGHALLTABLE = 1021,         //餐桌
    REFRIGERATION = 1022,           //冰箱
    BED = 1023,
    SORTER = 1024,                  //分拣机(WarehouseRoom 噪音以 1024 按人数计)
    TOILET = 1025,
    WASHBASIN = 1026,
    WARDROBE = 1027,
    SOFA = 1028,
    DISCOVERYSET = 1029,            //探险装置(QuestTeamRoom 以 1029 判断)
    OPERATINGTABLE = 1031,
    DOG = 1034,                     //狗座(QuestTeamRoom 以 1034 加狗座)
    STORAGESHELF = 1035,
    REFININGMACHINE = 1037,
    ACCELERATIONCOMPONENT = 1038,
    REPAIRDEVICE = 1039,
    ILLUMINATION = 1040,
    VEHICLECAPACITY = 1041,
    camp = 1047,
    crow = 1048,
    SINK = 1054,                    //洗衣机(BaseDormitoryRoom 以 1054 判断)

    TOWERIN = WEAPONSTATION,
    ARCANE = MOLOTOVCOCKTAIL,
    SAKURATOWER = SNOWBALL,
    mainFirePoint = WEAPONSTATION,
    rover = MOLOTOVCOCKTAIL,
    basic = SNOWBALL,
    THROWROCK = MOLOTOVCOCKTAIL,    //投掷动画(throw_7)
    SLINGSHOOT = SNOWBALL,
}

/// <summary>
/// 餐厅设施(Unitdescript)：食物=售卖窗口，工作=灶，就坐=餐桌
/// </summary>
public enum CustomUnitdescriptEnum
{
    食物 = ContentType.SERVINGCOUNTER,
    工作 = ContentType.STOVE,
    就坐 = ContentType.DININGHALLTABLE,
}

/// <summary>
/// 设施词条id(TRoomcontent.EffectN，AIInstrument.MyBufferDic 的键)
/// 10 攻击、11 攻速、12 范围、13 攻击方式、17 减速、6 联络、20 资源小队 取自各处 GetMyBufferValue(数字)
/// </summary>
public enum ContentEffectEnum
{
    increaseSatiety = 1,
    increaseOperating = 3,
    noise = 5,
    contact = 6,
    waterTank = 7,
    warehouseUpper = 23,            //仓库上限(WarehouseRoom 以 23 累加，存储架 55/56 取 MyBufferDic[23])
    resConverted = 9,
    damage = 10,
    atkSpd = 11,
    atkRange = 12,
    hp = 15,
    gateRepairSpeed = 16,
    atkSlow = 17,
    patorlSpdAdd = 18,
    resTeamMax = 21,                //探险收集上限(QuestTeamRoom 以 21 累加；22 为材料量倍率)
    resTeam = 20,
    reduceFurnaceTime = 37,         //UIRoom 以 37 显示为减少的百分比
    mealTime = 38,                  //餐厅两项无调用处给出数值，取未占用的值
    eatingTime = 39,
    patrolResTime = 24,
    patrolAtkAdd = 25,

    AttackSpeed = damage,           //临时营地/副本塔的攻击词条(临时营地科技加成乘在攻击上)
    AddZombieCancelRange = atkRange,
}

/// <summary>
/// 仓库词条id(同 ContentEffectEnum)
/// </summary>
public enum BufferType
{
    Noise = ContentEffectEnum.noise,
    WarehouseUpper = ContentEffectEnum.warehouseUpper,
    TeamSize = ContentEffectEnum.resConverted,  //分拣机转换量
}

/// <summary>
/// 餐厅词条id(同 ContentEffectEnum)
/// </summary>
public enum BufferEnum
{
    供餐时提供食物健康值 = ContentEffectEnum.increaseSatiety,
    减少食品生产时间 = ContentEffectEnum.reduceFurnaceTime,
    用餐时间 = ContentEffectEnum.mealTime,
    用餐用时 = ContentEffectEnum.eatingTime,
    制作一份食物所需时间 = 26,
}

/// <summary>
/// 宿舍词条id(同 ContentEffectEnum)
/// </summary>
public enum EffectEnum
{
    person_Mood = 27,
    Continue1 = 28,
}

/// <summary>
/// 设施属性取值种类(BaseRoom.CheckValue)
/// </summary>
public enum ContentAttrType
{
    water,
    electricity,
    time,
    fitness,
    foodness,
    happiness,
    health,
    effectValue,
}

/// <summary>
/// 顶点UI上门的强化提示
/// </summary>
public enum VertxType
{
    DoorStrong = 6,
}
public enum VertexPointType
{
    CommonHeadPoint = 7,
}
#endregion

#region 员工
/// <summary>
/// 职业 = Employee.AIMode = AIHuman.ID
/// 取自 DailyPaperManager 的职业序号、CleaningRoom(3)、BuildTeamRoom(2)、UIEmploy(6 医生、a7 哨兵=巡逻、a1 侦察兵=探险)、AIManager(9 狗无属性)
/// </summary>
public enum EmployeeType
{
    Explorer = 1,
    Repairman = 2,
    Cleaner = 3,
    Cook = 4,
    Warehouse = 5,
    Doctor = 6,
    Partrol = 7,
    Guard = 8,
    Dog = 9,

    a1 = Explorer,      //侦察兵
    a7 = Partrol,       //哨兵
}

/// <summary>
/// 餐厅的员工(AIManager.GetWorkHumanNumber 取厨师数)
/// </summary>
public static class CustomerEnum
{
    public const int dining = (int)EmployeeType.Cook;
}

/// <summary>
/// 员工活动 = EmployeeTimeAxis.Activity；工作为 5(AIRepairman 以 Activity == 5 上班)，吃/玩/洗/睡 为 DailyPaperManager 的 1..4
/// </summary>
public enum EmployeeActivityEnum
{
    None = 0,
    Eat = 1,
    Play = 2,
    Wash = 3,
    Sleep = 4,
    Work = 5,
    Cook = 6,
    Atk = 7,
    Fire = 8,
    Die = 9,
    Exit = 10,
    Sick = 11,
    Asylum = 12,
}

/// <summary>
/// 排队/使用设施的呼叫状态
/// </summary>
public enum CallState
{
    queue,
    get,
    getToUse,
    use,
    useEnd,
}

/// <summary>
/// 员工招募刷新(RefreshResEvent 的状态：12 有难民可招募)
/// </summary>
public enum AIUpdateType
{
    Refugees = 12,
}
#endregion

#region 卡牌
/// <summary>
/// 卡牌经营技能 = TCardSkill.ID (Type 1、2 的技能)
/// </summary>
public enum CardMapEffectEnum
{
    questTeam = 1,
    questTeamAdd = 2,
    warehouse = 3,
    warehouseAdd = 4,
    dining = 5,
    diningAdd = 6,
    diningDecline = 7,
    guard = 8,
    guardAdd = 9,
    hospital = 10,
    hospitalAdd = 11,
    health = 12,
    cleaning = 13,
    cleaningDown = 14,
    cleaningDecline = 15,
    buidle = 16,
}
/// <summary>
/// 卡牌行为
/// </summary>
public enum CardBehaviorEnum
{
    array,          //排列
    standby,        //备战
    work,           //工作
    fighting,       //战斗
    dining,
    artForExercise,
}
#endregion

#region 僵尸
/// <summary>
/// 僵尸受到的攻击标记
/// </summary>
public enum AtkZombieTagEnum
{
    ordinary,
    noOrdinary,
    beingAssisted,
    guide,
    snow,
    playerSkill,
    encouraging,
    chaos,
    rebel,
    latent,
    control,
    heroSkill23,
    heroSkill43,
    heroSkill61,
}
/// <summary>
/// 僵尸种类 = TZombieman.Type (0 普通、1 精英、2 boss：AIZombies 的科技加成)
/// </summary>
public enum ZombieTypeEnum
{
    OrdinaryZombies = 0,
    EliteZombie = 1,
    Boss = 2,
}
public enum EnemyType
{
    Normal = 0,
    Aromor = 1,
    HeavyArmer = 2,
}
/// <summary>
/// 僵尸技能(TZombieman.SkillID，同 AIZombies.SkillEnum.summon)
/// </summary>
public static class AIZombiesSkillEnum
{
    public enum Summons_lbac
    {
        蚁后 = 11,
    }
}
#endregion

#region 物理层_标签_相机
/// <summary>
/// 物理层(LayerMask 名与层号)：8 人(卡牌)、9 可点击(关卡炮塔，TouchCheckpoint 以 ClickRoom 射线点中)、10 僵尸、14 门板与路障
/// </summary>
public enum GameLayer
{
    Human = 8,
    ClickRoom = 9,
    Zombie = 10,
    Wall = 11,
    Door = 14,
}
public enum GameTag
{
    TouchCreat,
    ExploreProp,
}
public enum CameraView
{
    GameCamera,
    EmployCamera,
}
/// <summary>
/// 临时营地相机节点名
/// </summary>
public enum CameraTag
{
    night,
    change,
}
/// <summary>
/// 运行平台：PC 即 Windows 编辑器
/// </summary>
public static class PlatType
{
    public const WorkTerrace PC = WorkTerrace.Editor_Win;
}
#endregion

#region 功能模块
public enum FunModuleEnum
{
    Main,
    CG,
    Checkpoint,
    Explore,
    TempCamp,
    InstancePort,
    TheTown,
    Net,
    Common,
}
/// <summary>
/// 模块阶段：门只在主城受伤(新手引导时不受伤)
/// </summary>
public static class FunModuleStage
{
    public const FunModuleEnum clearMineState = FunModuleEnum.Main;
}
#endregion

#region 引导
/// <summary>
/// 引导类型 = Guide.Type；GuideN / typeN 为编号 N
/// </summary>
public enum GuideType
{
    Dialog = 1,
    Switch = 2,
    Click = 3,
    Click_3d = 4,
    type5 = 5,
    Click_Choose = 6,
    Move_Camera = 7,
    Ani = 8,
    Ani_People = 9,
    Guide10 = 10,
    Move_Car = 11,

    Guide3 = 3,
    Guide4 = 4,
    Guide6 = 6,
    Guide7 = 7,
}
/// <summary>
/// 引导时间线信号(信号资源名)
/// </summary>
public enum GuideSignalType
{
}
/// <summary>
/// 帮助记录(HelpRecord 的同名字段)
/// </summary>
public enum HelpTypeEnum
{
    profittab,
    uicamp,
    uiemploy,
    uicard,
    openRooms,
}
#endregion

#region 界面事件编号
/// <summary>
/// HintMessageEvent 的类型：1 限频文字、3 文字
/// </summary>
public enum NotificationType
{
    Fail = 1,
}
public enum HintMessageType
{
    RedBeep = 3,
}
/// <summary>
/// Refresh_UIMain2Event 的状态：3 底栏开关、9 显示钱与钻石、13 隐藏钱与钻石
/// </summary>
public enum Refresh_UIMain2Type
{
    OnlyCard = 13,
}
public enum Refresh_UIType
{
    UICard = 13,
}
public static class UI_TYPE
{
    public const int Effect = 3;
}
public static class TopBarType
{
    public const int SCIENCE_TOP_BAR = 3;
}
public static class UIMainOrder
{
    public const int FREE_TO = 9;
}
/// <summary>
/// RefreshTempcampResEvent 的状态：10 打开随机事件、11 关闭
/// </summary>
public enum ResUpdateType
{
    GenerateRandomEvent = 10,
    RandomEventOver = 11,
}
/// <summary>
/// TempcampEvent 的类型：9 雷达底色(3501..3503)、11 引导按钮(id, true/false)
/// </summary>
public enum Tempcamp_FunctionType
{
    setRadarBgColor = 9,
    GuideImageBtn = 11,
    GetTimelineCtl = 12,
    GuideTimeline34200 = 13,
}
/// <summary>
/// PresentationRewards 的种类：1 芯片、3 资源、4 钻石、5 卡牌、8 临时营地金币
/// </summary>
public enum PresentationRewardsStatus
{
    chipStatus = 1,
    diamondStatus = 4,
    cardStatus = 5,
    dicount = 6,
    coinStatus = 8,
}
/// <summary>
/// 广播 = Boardcast.ID
/// </summary>
public enum BoardCastEnum
{
    fire = 1,
    hire = 2,
    survival = 3,
}
#endregion

#region 资源_奖励
/// <summary>
/// 飞字资源(DoTweenManager.UITween_Ueattifly：0 金币、1 钻石)
/// </summary>
public enum ResourceType
{
    金币 = 0,
    钻石 = 1,
}
/// <summary>
/// 属性图标编号(resource_ui_attributeicon)：钻石 24
/// </summary>
public enum RewardType
{
    diamond = 24,
}
/// <summary>
/// 随机事件属性图标编号：心情、清洁、健康、饱食
/// </summary>
public enum RewardTypeIndexEnum
{
    attr1 = 16,
    attr2 = 14,
    attr3 = 15,
    attr4 = 13,
}
/// <summary>
/// 临时营地奖励类型 = TempCampAchievement.rewardType (名称文本 8030+类型、说明 8278+类型)
/// </summary>
public enum TempCampRewardType
{
    time = 1,
    discount = 2,
    coupon = 3,
    coin = 4,
    tech = 5,
    basement = 6,
    curancy = 7,
    dice = 8,
    diamond = 9,
    resource = 10,
}
/// <summary>
/// 临时营地礼包 = TempCampGiftPack.ID
/// </summary>
public enum TempcampShopType
{
    VipBag = 1,             //月卡
    ScienceBag = 2,         //科技礼包
    SlotMachineBag = 3,     //老虎机礼包
    CommonBag = 4,          //老虎机核心礼包
    TenRandomBag = 5,       //限时礼包科技点
    SellDiamondsBag = 6,    //卖钻石(不弹获得界面)
    SlotMachineFive = 7,
}
#endregion

#region 文本
/// <summary>
/// 背包文本 = LangueTxt.ID
/// </summary>
public enum Languagekey
{
    HeartStampBag = 9101,
    Use = 9102,
    MakeHeatStamp = 9103,
    HeartStampPrompt = 9104,
    choujiangquan = 9105,
    EvalutionProp2 = 9106,
}
/// <summary>
/// 网络错误文本 = LangueTxt.ID
/// </summary>
public enum LanguageTypes
{
    ReqNum = 9111,
    Reconnect = 9112,
}
#endregion

#region 埋点
public static class BuryEventID
{
    public enum BurySystemResult
    {
        评价未通过弹窗 = 3001,
        评价未通过后离开商店 = 3002,
    }
}
public static class BuryingPoint
{
    public const int TempCamp_Game_DialogBox_SomebodyHere_Remove = 3101;
    public const int TempCamp_Game_DialogBox_FindResources_Remove = 3102;
}
public enum BuryingPointType
{
    RandomEventbail = 3201,
    RandomEventADbail = 3202,
    MonthCardTwoVideoBail = 3203,
    ClickMonthCardThreeAd = 3204,
    介绍页_首次点击视频 = 3205,
    介绍页_再次点击弃 = 3206,
    首充后营地事件弹窗视频 = 3207,
    首充后营地事件弹窗弃 = 3208,
}
#endregion

#region 动画
/// <summary>
/// 人物动画(Animator 触发器/状态名)
/// </summary>
public enum AnimType
{
    no,
    idle,
    walk,
    run,
    stand,
    attack,
    attack0,
    attack1,
    attack2,
    attackIdle,
    skill,
    moyu,
    sleep1,
    queue,
    stair,
    stairup,
    squat,
    wave,
    holding,
    record,
    tidy,
    interactive_cook,
    clean_3,
    cooking_4,
    washing_4,
    moyu_4,
    moyu_6,
    machine_6,
    weapon1_7,
    weapon2_7,
    weapon3_7,
    throw_7,
    run_8,
    walk_8,
    patrol_8,
    shoot_8,
    repaircrouch1_1,
    repaircrouch2_1,
    repaircrouch1_2,
    repaircrouch2_2,
    moyuTwo_42,
    moyu_100,
}
#endregion

#region 资源刷新
/// <summary>
/// RefreshResEvent 的状态(UIMain)：0 水电、2 人数
/// </summary>
public static class RefreshResTypeProp
{
    public const int buildRefreshResEvent = 0;  //建造完成刷新水电
    public const int attrRefreshResEvent = 2;   //尸潮结束刷新人数
}
#endregion
