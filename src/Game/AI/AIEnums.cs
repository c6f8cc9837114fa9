/// <summary>
/// 伤害来源（飘字颜色与反伤判断用）
/// </summary>
public enum DamageSource
{
    Zombie = 0,
    Hero = 1,
    Critical = 2,
}

/// <summary>
/// 人物/丧尸表ID（TZombieman、Employee 的ID）
/// </summary>
public enum Zombieman
{
    ZombieMan0 = 0,
    ZombieMan1 = 1,
    ZombieMan3 = 3,
    ZombieMan4 = 4,
    ZombieMan5 = 5,
    ZombieMan6 = 6,
    ZombieMan9 = 9,
    ZombieMan13 = 13,
    ZombieMan99 = 99,
}

/// <summary>
/// 丧尸技能编号（与 AIZombies.SkillEnum 一致）
/// </summary>
public enum ZombieSkillClass
{
    Summon = 11,
}

/// <summary>
/// 界面特效种类（UIProp 特效池）
/// </summary>
public enum GameGear
{
    synthesis = 0,
}

/// <summary>
/// 关卡中路障数据
/// </summary>
public class AIRoadblockAttribute
{
    public AIRoadblockEnum type;
}

/// <summary>
/// 路障种类
/// </summary>
public enum AIRoadblockEnum
{
    Null = 0,
    Door = 1,
    DoorPlank = 2,
    Draggable = 3,
    SpeedBumps = 4,
    Mines = 5,
    UntractableObstacle = 6,
}

/// <summary>
/// 顶点UI种类（UIProp 的 vertex 预制体编号；28 为丧尸头顶的点击提示）
/// </summary>
public enum VertexUIEnum
{
    hint = 28,
    boss = 31,
}

/// <summary>
/// 界面顶点类型(UIProp.GetVertex, 预制体 vertex+编号)
/// </summary>
public enum UIVertex
{
    heroSkillAtt = 32,//关卡英雄释放技能的图标
}

/// <summary>
/// 卡牌技能类型（TCardSkill.Type：1、2 为营地事务技能，其余为战斗技能）
/// </summary>
public enum CardSkillTypeEnum
{
    find = 1,
    push = 2,
    active = 3,
}

/// <summary>
/// 引导中卡牌英雄的战斗状态
/// </summary>
public enum HeroState
{
    Idle = 0,
    Atk = 1,
    Rest = 2,
}

/// <summary>
/// 卡牌被控制的状态（AICardHero.controlState）
/// </summary>
public static class unFunctionState
{
    /// <summary>未被控制</summary>
    public const int NoControl = 0;
}
