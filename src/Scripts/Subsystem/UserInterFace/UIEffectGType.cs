/// <summary>
/// 跳字类型(UIEffectManager.CreatGetJump，预制体 getJump+编号)：0 临时资源 1 洗衣 2 餐食 3 基因碎片 4 据点免费奖励
/// </summary>
public enum UIEffectGType
{
    ProcessedResources = 0,
    Laundry = 1,
    Meal = 2,
    GeneDebris = 3,
    FreeRewardJump = 4,
}
