/*
 * Blank mask panel on the Net layer, with no behaviour beyond the base show and hide.
 */
using UnityEngine;

/// <summary>
/// UI遮罩
/// </summary>
public class UIMask : UIBase
{
    public override UILayer Layer => UILayer.Net;

    protected override void OnLoad()
    {
    }

    protected override void OnShow(object[] paramObjects)
    {
        base.OnShow(paramObjects);
    }

    protected override void OnHide()
    {
        base.OnHide();
    }
}
