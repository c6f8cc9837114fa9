/*
 * Runs a guide zombie on a MoveAI_Nav agent toward an end point after first facing the door.
 * Touching a trigger whose name contains Door while the manager reports the door closed halts
 * navigation and plays attack. ChangeEnd later resumes the run to the same end point. Born must
 * run before any other call, since it creates the nav and Animator references.
 */
using UnityEngine;
using System;

public class AIGuideZombies2 : MonoBehaviour
{
    Vector3 endPos;
    Vector3 doorPos;
    MoveAI_Nav nav;
    Animator anim;
    GuideManagerCG3 manger;
    public void Born(Vector3 _endPos, Vector3 _doorPos, GuideManagerCG3 _manger)
    {
        manger = _manger;
        endPos = _endPos;
        doorPos = _doorPos;
        transform.LookAt(_doorPos);
        nav = gameObject.AddComponent<MoveAI_Nav>();
        nav.Born(false);
        nav.ChangeSpeed(3);
        anim = transform.GetChild(0).GetChild(0).GetComponent<Animator>();
        ChangeAnim(ZombieAnimType.run.ToString());
        nav.ChangeEnable(true);
        nav.ChangeTarget(endPos);
    }
    public void ChangeMove()
    {
        ChangeAnim(ZombieAnimType.walk.ToString());
    }
    public void Update()
    {

    }
    public void ChangeAnim(string _str)
    {
        anim.SetTrigger(_str);
    }
    public void OnTriggerEnter(Collider _col)
    {
        if (_col.name.Contains("Door"))
        {
            // If the door is already open, entering its trigger does nothing, so the zombie keeps
            // running.
            if (!manger.isOpenDoor)
            {
                Debug.LogError("触发  " + _col);
                nav.ChangeEnable(false);
                ChangeAnim(ZombieAnimType.attack.ToString());
            }
        }
    }
    public void ChangeEnd()
    {
        nav.ChangeEnable(true);
        ChangeAnim(ZombieAnimType.run.ToString());
        nav.ChangeTarget(endPos);
    }
    public void Exit()
    {
        Destroy(gameObject);
    }
}
