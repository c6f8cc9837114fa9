/*
 * Previews a zombie model: createCard parses the id from inputField, takes that zombie prefab from
 * ObjectPoolTemp, parents it under Plane, caches its Animator and switches on the skill effect for
 * ids that have one; payAnimation casts an int to ZombieAnimType and fires it as an Animator
 * trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterAnimationTestZombie : MonoBehaviour
{
    private int zombieID;
    public Transform Plane;
    private Transform tran;

    private Animator anim;
    private ZombieAnimType currentAnim = ZombieAnimType.no;


    public InputField inputField;

    /// <summary>
    /// Resets the previous trigger before setting the new one, so an unconsumed trigger cannot fire
    /// later.
    /// </summary>
    private void ChangeAnim(ZombieAnimType _type)
    {
        if (currentAnim != ZombieAnimType.no)
            anim.ResetTrigger(currentAnim.ToString());

        currentAnim = _type;
        anim.SetTrigger(_type.ToString());
    }

    public void createCard()
    {
        zombieID = int.Parse(inputField.text);
        if (zombieID > 0)
        {
            if (tran != null)
                Destroy(tran.gameObject);

            GameObject obj = ObjectPoolTemp.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_zombie, "zombie" + zombieID.ToString());
            tran = obj.transform;
            tran.SetParent(Plane);
            tran.localPosition = Vector3.zero;
            tran.localRotation = Quaternion.Euler(Vector3.zero);
            tran.localScale = Vector3.one;

            anim = tran.GetChild(0).GetChild(0).GetComponent<Animator>();
        }

        // Runs even when the id was not positive; such ids match no case in GetSkillEffect, so
        // nothing changes.
        GetSkillEffect(zombieID, true);
    }

    public void rightButton()
    {
        tran.eulerAngles += new Vector3(0, 15f, 0);
    }

    public void leftButton()
    {
        tran.eulerAngles -= new Vector3(0, 15f, 0);
    }

    public void payAnimation(int _animTypeInt)
    {
        ZombieAnimType _animType = (ZombieAnimType)_animTypeInt;
        ChangeAnim(_animType);
    }



    public void GetSkillEffect(int _id,bool _isOpen)
    {
        Transform _tran = null;
        // Only ids 7 and 10 have an effect object, found by its full bone path; Find returns null
        // when the path is missing, which the check below absorbs.
        switch (_id)
        {
            case 7:
                _tran = tran.Find("body/et_scavenger@skin/root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bone003/etball_skill");
                break;
            case 10:
                _tran = tran.Find("body/et_savage@skin/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bone001/ettest_skill");
                break;
            default:
                break;
        }
        if(_tran != null)
        {
            _tran.gameObject.SetActive(_isOpen);
        }
    }
}
