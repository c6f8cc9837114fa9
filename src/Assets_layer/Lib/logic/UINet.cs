/*
 * Shows a network-wait overlay. Its "anim" child appears at once when OnShow receives any
 * parameter, otherwise once WaitActiveT seconds have passed, checked on each fixed tick.
 */
using UnityEngine;

public class UINet : UIBase
{
    UnityEngine.GameObject animObj;
    public override UILayer Layer { get { return UILayer.Net; } }
    protected override void OnLoad()
    {
        base.OnLoad();
        animObj = transform.Find("anim").gameObject;
    }

    protected override void OnShow(object[] paramObjects)
    {
        base.OnShow(paramObjects);
        // Shown at Time.time 10 without parameters, the anim appears after 13.
        showTime = Time.time + WaitActiveT;
        animObj.gameObject.SetActive(paramObjects.Length > 0);
    }
    const float WaitActiveT = 3;
    float showTime = 0;
    protected override void OnFixedUpdate()
    {
        base.OnFixedUpdate();
        if (!animObj.activeSelf && Time.time > showTime)
        {
            animObj.gameObject.SetActive(true);
        }
    }
}
