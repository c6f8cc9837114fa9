/*
 * Plays a door's open or close animation when a collider whose name has no "zombie" enters or
 * leaves, setting the Animator integer "open" to 1 to open and 2 to close.
 */
using UnityEngine;

public class SwitchDoor : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        DoorSwitch(true, other.name);
    }

    private void OnTriggerExit(Collider other)
    {
        DoorSwitch(false, other.name);
    }

    private void DoorSwitch(bool _isOpen, string _name)
    {
        // The match is case-sensitive and made on the collider's object name.
        if (_name.Contains("zombie")) return;

        Animator _anim = GetComponent<Animator>();
        // In guide mode, closing waits one second through DoTweenManager, while opening stays
        // immediate.
        if (GameProp.Inst.IsGuideTemp && !_isOpen)
        {
            DoTweenManager.Inst.DelayFunction(1f, () =>
            {
                _anim.SetInteger("open", 2);
            });
        }
        else
        {
            _anim.SetInteger("open", _isOpen ? 1 : 2);
        }
    }
}
