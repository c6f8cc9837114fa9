/*
 * Template screen on the back layer: showing it calls UIMainProp.Inst.OnClickButton(true) and
 * hiding calls it with false, while load and fixed update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPrefab : UIBase
{
    public override UILayer Layer => UILayer.Back;

    private Text timeT;

    protected override void OnLoad()
    {

    }


    void OnClick()
    {
        DebugGame.Log("点击事件");
    }

    protected override void OnFixedUpdate()
    {

    }

    protected override void OnShow(object[] paramObjects)
    {
        UIMainProp.Inst.OnClickButton(true);
    }

    protected override void OnHide()
    {
       
        UIMainProp.Inst.OnClickButton(false);
        
    }

   

}
