/*
 * Shows the unlock popup on the Message layer. On show, only the child of MainTab/icons named
 * after UnLockProp.funType stays active, and UnLockProp runs its effect on that group.
 * UIMainProp.OnClickButton(true) is called on show and reversed with false on hide. The Back
 * button hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 功能解锁提示：显示新解锁的功能(UnLockProp.funType 对应 icons 下的同名图标)，解锁动画(DoTweenManager)结束或点击关闭时关闭
/// </summary>
public class UIUnLock : UIBase
{
    public override UILayer Layer => UILayer.Message;

    private Transform icons;

    protected override void OnLoad()
    {
        icons = transform.Find("MainTab/icons");
        GetComponent<Button>("Back").onClick.AddListener(() => UIManager.Hide<UIUnLock>());
    }

    protected override void OnShow(params object[] paramObjects)
    {
        int funType = UnLockProp.Inst.funType;
        string show = funType.ToString();
        icons.Find(show); //占位预制体上确保该图标存在
        foreach (Transform item in icons)
        {
            // If no child has that number as its name, every icon is hidden.
            item.gameObject.SetActive(item.name == show);
        }
        UnLockProp.Inst.ShowEffect(icons, funType);
        UIMainProp.Inst.OnClickButton(true);
    }

    protected override void OnHide()
    {
        UIMainProp.Inst.OnClickButton(false);
    }
}
