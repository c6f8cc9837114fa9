using UnityEngine;

/// <summary>
/// 第三段引导CG：僵尸冲向大门，门没打开时在门前攻击(AIGuideZombies2 读 isOpenDoor)
/// </summary>
public class GuideManagerCG3 : MonoBehaviour
{
    /// <summary>
    /// 大门是否已打开
    /// </summary>
    public bool isOpenDoor;
}
