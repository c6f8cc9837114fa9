/*
 * Handles unlock display: OpenUIUnlock stores the function index and opens UIUnLock when it is
 * non-zero, and ShowEffect relabels one icon.
 */
using UnityEngine;
using UnityEngine.UI;
public class UnLockProp
{
    public int funType;
    #region 接口：tooltips开启
    public void OpenUIUnlock(int funIndex)
    {
        funType = funIndex;
        if (funType != 0)
        {
            // 将准备好的解锁界面Open
            UIManager.Show<UIUnLock>();
        }
    }
    #endregion

    /// <summary>
    /// 解锁特效UI表现
    /// </summary>
    public void ShowEffect(Transform _tran, int IconIndex)
    {
        foreach (Transform item in _tran)
        {
            // Child objects are matched by name against the icon index as text, so an icon named
            // "4" matches index 4.
            if (item.name == IconIndex.ToString())
            {
                item.Find("txt").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3112);
            }
        }
    }

    public static readonly UnLockProp Inst = Singleton<UnLockProp>.Inst;
}
