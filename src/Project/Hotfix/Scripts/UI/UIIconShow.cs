/*
 * A tooltip bubble on the message layer, placed next to an anchor RectTransform. OnShow picks one
 * of three child layouts, depending on whether a name id, a description id or both are non-zero.
 * It fills in the localized text, moves the bubble to the anchor and activates that layout. OnHide
 * turns all three layouts off, so the next show starts with only the one it picks.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIIconShow : UIBase
{
    public override UILayer Layer
    {
        get { return UILayer.Message; }
    }
    int clickTime;
    protected override void OnLoad()
    {

    }

    protected override void OnFixedUpdate()
    {
    }

    protected override void OnShow(params object[] paramObjects)
    {
        // Once any parameter is passed, indexes 0 to 2 are all read. Callers must pass the anchor
        // RectTransform, the name language id and the description language id, in that order. If
        // both ids are 0, no branch runs, and "IconShowTab" is activated with whatever text it
        // already held.
        if (paramObjects.Length > 0)
        {
            RectTransform rectTransform = paramObjects[0] as RectTransform;
            int language = (int)paramObjects[1];
            int description = (int)paramObjects[2];
            Transform callbackSure = transform.Find("IconShowTab");
            if (description != 0 && language != 0)
            {
                MultiText desc = callbackSure.Find("bag/back/desc").GetComponent<MultiText>();
                string str = UIMainProp.Inst.GetLanguage(description);
                desc.text = str;
                desc.text = PublicFunction.SmartWrap(str, 2);
                // This maps the anchor's screen X to -1 at the left edge, 0 at the centre and 1 at
                // the right edge. For an anchor at three quarters of the screen width, x = (0.75W
                // - 0.5W) / 0.5W = 0.5.
                float x = (UIManager.UICamera.WorldToScreenPoint(rectTransform.position).x - Screen.width / 2f) / (Screen.width / 2f);
                // The offset grows with the square of x and always points toward the screen
                // centre, so bubbles near an edge stay on screen. For x = 0.5 it is -1.5 * 0.25 =
                // -0.375 world units, a shift to the left.
                float xPosition = (x < 0 ? 1.5f : -1.5f) * Mathf.Pow(x, 2);
                callbackSure.Find("bag").GetComponent<RectTransform>().position = rectTransform.position + new Vector3(xPosition, 0.6f, 0);
                callbackSure.Find("bag/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(language);

            }
            else if (description == 0 && language != 0)
            {
                callbackSure = transform.Find("IconShowTab_nodes");
                float x = (UIManager.UICamera.WorldToScreenPoint(rectTransform.position).x - Screen.width / 2f) / (Screen.width / 2f);
                float xPosition = (x < 0 ? 1.5f : -1.5f) * Mathf.Pow(x, 2);
                // The name-only layout sits 0.3 above the anchor, lower than the 0.6 used when a
                // description is also shown.
                callbackSure.Find("bag").GetComponent<RectTransform>().position = rectTransform.position + new Vector3(xPosition, 0.3f, 0);
                callbackSure.Find("bag/back/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(language);
            }
            else if (description != 0 && language == 0)
            {
                // The description-only layout uses no horizontal correction. It shows the
                // description id's text in its single "name" label.
                callbackSure = transform.Find("IconShowTab_des");
                callbackSure.Find("bag").GetComponent<RectTransform>().position = rectTransform.position + new Vector3(0, 0.7f, 0);
                callbackSure.Find("bag/back/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(description);
            }
            callbackSure.gameObject.SetActive(true);
        }
    }

    protected override void OnHide()
    {
        transform.Find("IconShowTab").gameObject.SetActive(false);
        transform.Find("IconShowTab_nodes").gameObject.SetActive(false);
        transform.Find("IconShowTab_des").gameObject.SetActive(false);
    }
}
