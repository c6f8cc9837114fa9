/*
 * Splits a Button click into a press and a later release. A click calls the down callback and arms
 * the component. Once armed for over half a second, Update calls the up callback on the next
 * left-mouse press or while any touch is present. When control is requested,
 * UIMainProp.Inst.OnClickButton gets true on press and false on release.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonDUCheck:MonoBehaviour
{
    public UnityAction downAction;
    public UnityAction upAction;
    private Button thisButton;

    private bool activateState;
    private bool isNeedControl;

    private float activateTime;
    private float closeTime;

    /// <summary>
    /// Reuses this object's Button or adds one, then removes its earlier click listeners so only
    /// this handler remains.
    /// </summary>
    public void SetDUAction(UnityAction _downAction,UnityAction _upAction,bool _isneedControl = true)
    {
        downAction = _downAction;
        upAction = _upAction;
        isNeedControl = _isneedControl;
        if (thisButton == null)
        {
            thisButton = gameObject.GetComponent<Button>();
            if (thisButton == null)
            {
                thisButton = gameObject.AddComponent<Button>();
            }
        }

        thisButton.onClick.RemoveAllListeners();
        thisButton.onClick.AddListener(()=>
        {
            // Clicks within half a second of the last release are ignored: with closeTime 10.0, a
            // click at 10.3 does nothing, while one at 10.6 arms.
            if (Time.time - closeTime > 0.5f)
            {
                OnPointerDown(null);
                activateState = true;
                activateTime = Time.time;
                if(isNeedControl)UIMainProp.Inst.OnClickButton(true);
            }
        });
    }

    public void ClearAddListen()
    {
        downAction = null;
        upAction = null;
    }

    public void SetDUAction(UnityAction _downAction, UnityAction _upAction, params object[] _objects)
    {
        
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        downAction?.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        upAction?.Invoke();

    }

    private void Update()
    {
        if (activateState)
        {
            // The half-second wait keeps the same input that armed the button from releasing it
            // straight away.
            if (Time.time - activateTime > 0.5f)
            {
                if (Input.GetMouseButtonDown(0)||Input.touchCount > 0)
                {
                    OnPointerUp(null);
                    activateState = false;
                    closeTime = Time.time;
                    if(isNeedControl)UIMainProp.Inst.OnClickButton(false);
                }
            }
        }
    }
}
