/*
 * A tip window on the message layer: OnLoad fills three MultiText labels from language entries and
 * makes a click on the background hide it, while OnShow and OnHide only call UIBase.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITempCampTip2 : UIBase
{
    public override UILayer Layer { get { return UILayer.Message; } }

    protected override void OnLoad()
    {
        base.OnLoad();
        this.GetComponent<Button>("background").onClick.AddListener(() =>
        {
            UIManager.Hide<UITempCampTip2>();
        });
        this.GetComponent<MultiText>("background/TitleShow").text = UIMainProp.Inst.GetLanguage(10003);
        this.GetComponent<MultiText>("TitleTxt").text = UIMainProp.Inst.GetLanguage(6491);
        this.GetComponent<MultiText>("winTxt").text = UIMainProp.Inst.GetLanguage(6477);
    }

    protected override void OnShow(params object[] paramObjects)
    {
        base.OnShow(paramObjects);
    }

    protected override void OnHide()
    {
        base.OnHide();
    }
}
