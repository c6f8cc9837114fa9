/*
 * A panel on the back UI layer. While it is shown, UIMainProp's button state is set to true, and
 * hiding sets it back to false. SwitchUI hides this panel and opens UIZombieManual in its place.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHire : UIBase
{
    public override UILayer Layer
    {
        get { return UILayer.Back; }
    }

    protected override void OnLoad()
    {

    }
    void ShowRefresh()
    {

    }
    void OnClick()
    {
        DebugGame.Log("点击事件");

    }

    protected override void OnFixedUpdate()
    {

    }

    void SwitchUI()
    {
        UIManager.Hide<UIHire>();
        UIManager.Show<UIZombieManual>();
    }

    protected override void OnShow(params object[] paramObjects)
    {

        UIMainProp.Inst.OnClickButton(true);
        ShowRefresh();
    }

    protected override void OnHide()
    {
        UIMainProp.Inst.OnClickButton(false);
    }


}
