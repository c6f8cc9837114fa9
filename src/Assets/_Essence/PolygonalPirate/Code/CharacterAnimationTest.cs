/*
 * Previews one character card at a time. createCard parses the id typed into inputField, takes the
 * matching prefab from ObjectPool, parents it under Plane and caches the Animator two children
 * down. payAnimation then fires triggers named after AnimType values. Before each trigger it
 * undoes the per-card extras of the current animation and applies those of the new one. By cardID,
 * these extras shift a texture offset, show a prop, or swap which of two child models is active;
 * the swap also reassigns anim.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterAnimationTest : MonoBehaviour
{
    /// <summary>
    /// Parsed from the input field; every per-card switch below keys on it, so it has to match the
    /// spawned prefab.
    /// </summary>
    private int cardID;
    public Transform Plane;
    private Transform tran;

    private Animator anim;

    private bool isRun;

    private AnimType currentAnim = AnimType.no;


    public InputField inputField;

    /// <summary>
    /// Resets the previous trigger before setting the new one, so a trigger the Animator has not
    /// consumed cannot fire a stale transition later; each AnimType name must exist as a trigger
    /// parameter, and no means nothing has been set yet.
    /// </summary>
    private void ChangeAnim(AnimType _type)
    {
        if(currentAnim != AnimType.no)
            anim.ResetTrigger(currentAnim.ToString());

        currentAnim = _type;
        anim.SetTrigger(_type.ToString());
    }

    private void ChangeAnimWalk()
    {
        ChangeAnim(isRun ? AnimType.run : AnimType.walk);
    }

    /// <summary>
    /// Skips the call when that animation is already current, so a repeated request does not
    /// re-fire its trigger.
    /// </summary>
    private void ChangeAnimOnce(AnimType _type)
    {
        if (currentAnim != _type)
        {
            ChangeAnim(_type);
        }
    }

    public void createCard()
    {
        // int.Parse throws on empty or non-numeric text; zero or negative ids leave the current
        // card in place.
        cardID = int.Parse(inputField.text);
        if (cardID > 0)
        {
            if(tran != null)
                Destroy(tran.gameObject);

            GameObject obj= ObjectPool.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_human_card, "cardHero"+cardID.ToString());
            tran = obj.transform;
            tran.SetParent(Plane);
            tran.localPosition = Vector3.zero;
            tran.localRotation = Quaternion.Euler(Vector3.zero);
            tran.localScale = Vector3.one;

            // Expects the Animator on the first child of the prefab's first child.
            anim = tran.GetChild(0).GetChild(0).GetComponent<Animator>();
        }
    }

    public void rightButton()
    {
        // Turns the card 15 degrees about the world Y axis; tran is set only by a successful
        // createCard.
        tran.eulerAngles += new Vector3(0, 15f, 0);
    }

    public void leftButton()
    {
        tran.eulerAngles -= new Vector3(0, 15f, 0);
    }

    public void payAnimation(int _animTypeInt)
    {
        AnimType _animType = (AnimType)_animTypeInt;
        // Has to run before currentAnim is overwritten, because it reads currentAnim to undo the
        // extras of the animation that is ending.
        NotSpecialTreatment();

        // With currentAnim already holding the new type, the ResetTrigger in ChangeAnim targets
        // the new trigger just before it is set again.
        currentAnim = _animType;
        // Runs before ChangeAnim because cards 22 and 25 can point anim at the other model, and
        // the trigger must reach the Animator that is now active.
        SpecialTreatment(_animType);
        ChangeAnim(_animType);
    }

    /// <summary>
    /// Entry half of the extras: passes true to the handler for the animation; attack0, attack1 and
    /// attack2 share the attack handler, other types do nothing.
    /// </summary>
    public void SpecialTreatment(AnimType _animType)
    {
        switch (_animType)
        {
            case AnimType.walk:
                SpecialHandling_Walk(true);
                break;
            case AnimType.run:
                SpecialHandling_Run(true);
                break;
            case AnimType.moyu:
                SpecialHandling_Moyu(true);
                break;
            case AnimType.attack:
                SpecialHandling_Attack(true);
                break;
            case AnimType.attackIdle:
                SpecialHandling_AttackIdle(true);
                break;
            case AnimType.skill:
                SpecialHandling_Skill(true);
                break;
            case AnimType.idle:
                SpecialHandling_Idle(true);
                break;
            case AnimType.attack0:
            case AnimType.attack1:
            case AnimType.attack2:
                SpecialHandling_Attack(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Exit half: same mapping with false for currentAnim, so a state switched on by one animation
    /// is switched off before the next.
    /// </summary>
    public void NotSpecialTreatment()
    {
        switch (currentAnim)
        {
            case AnimType.walk:
                SpecialHandling_Walk(false);
                break;
            case AnimType.run:
                SpecialHandling_Run(false);
                break;
            case AnimType.moyu:
                SpecialHandling_Moyu(false);
                break;
            case AnimType.attack:
                SpecialHandling_Attack(false);
                break;
            case AnimType.attackIdle:
                SpecialHandling_AttackIdle(false);
                break;
            case AnimType.skill:
                SpecialHandling_Skill(false);
                break;
            case AnimType.idle:
                SpecialHandling_Idle(false);
                break;
            case AnimType.attack0:
            case AnimType.attack1:
            case AnimType.attack2:
                SpecialHandling_Attack(false);
                break;
            default:
                break;
        }
    }


    private void SpecialHandling_Walk(bool _isEnterAtk)
    {

    }

    private void SpecialHandling_Run(bool _isEnterAtk)
    {

    }

    private void SpecialHandling_Moyu(bool _isEnterAtk)
    {
        // Only card 8 has an extra: on entry the prop under child 2/0 plays its moyu state and is
        // shown, and a callback hiding it goes to SeqCallback with 1.05 * 3 = 3.15; on exit it is
        // hidden at once.
        switch (cardID)
        {
            case 8:
                GameObject apple = tran.GetChild(2).GetChild(0).gameObject;
                if (_isEnterAtk)
                {
                    apple.GetComponent<Animator>().Play("moyu");

                    apple.SetActive(true);
                    SeqCallback _seqCallback = new SeqCallback();
                    _seqCallback.GetSeq(1.05f * 3, () => 
                    {
                        apple.gameObject.SetActive(false);
                    });
                }
                else
                {
                    apple.SetActive(false);
                }
                break;
        }
    }

    public void SpecialHandling_Attack(bool _isEnterAtk)
    {
        // Card 1 sets the main texture x offset of its first skinned material to 1 on entry and
        // 0.5 on exit; cards 22 and 25 show child 1 instead of child 0 while attacking and point
        // anim at the one shown.
        switch (cardID)
        {
            case 1:
                Material m = tran.GetChild(0).GetChild(0).GetChild(0).GetComponent<SkinnedMeshRenderer>().materials[0];
                float f = _isEnterAtk ? 1 : 0.5f;
                Vector2 v2 = new Vector2(f, 0);
                m.SetTextureOffset("_MainTex", v2);
                break;
            case 22:
                tran.GetChild(0).GetChild(0).gameObject.SetActive(!_isEnterAtk);
                tran.GetChild(0).GetChild(1).gameObject.SetActive(_isEnterAtk);
                // Example: entering attack on card 22 activates child 1 and takes its Animator;
                // leaving activates child 0 and takes that one back.
                anim = tran.GetChild(0).GetChild(_isEnterAtk ? 1 : 0).GetComponent<Animator>();
                break;
            case 25:
                tran.GetChild(0).GetChild(0).gameObject.SetActive(!_isEnterAtk);
                tran.GetChild(0).GetChild(1).gameObject.SetActive(_isEnterAtk);
                anim = tran.GetChild(0).GetChild(_isEnterAtk ? 1 : 0).GetComponent<Animator>();
                break;
            default:

                break;
        }

    }

    private void SpecialHandling_AttackIdle(bool _isEnterAtk)
    {
        // Only card 25 swaps models for the attack idle, the same way as for attacks.
        switch (cardID)
        {
            case 25:
                tran.GetChild(0).GetChild(0).gameObject.SetActive(!_isEnterAtk);
                tran.GetChild(0).GetChild(1).gameObject.SetActive(_isEnterAtk);
                anim = tran.GetChild(0).GetChild(_isEnterAtk ? 1 : 0).GetComponent<Animator>();
                break;
            default:
                break;
        }
    }

    private void SpecialHandling_Skill(bool _isEnterAtk)
    {
        // Card 21 changes its offset on entry only when the SeqCallback given 0.67741936 runs, but
        // resets it at once on exit; card 25 swaps models as for attacks.
        switch (cardID)
        {
            case 21:
                if(_isEnterAtk)
                {
                    //技能时光晕变化
                    SeqCallback _seqCallback = new SeqCallback();
                    _seqCallback.GetSeq(0.67741936f, () =>
                    {
                        Skill21Switch(_isEnterAtk);
                    });
                }
                else
                {
                    Skill21Switch(_isEnterAtk);
                }
                break;
            case 25:
                tran.GetChild(0).GetChild(0).gameObject.SetActive(!_isEnterAtk);
                tran.GetChild(0).GetChild(1).gameObject.SetActive(_isEnterAtk);
                anim = tran.GetChild(0).GetChild(_isEnterAtk ? 1 : 0).GetComponent<Animator>();
                break;
            default:
                break;
        }
    }

    private void SpecialHandling_Idle(bool _isEnterAtk)
    {

    }


    /// <summary>
    /// Sets the main texture x offset of the first skinned material under child 0/0/0: 0.5 while
    /// the skill is on, 0 otherwise.
    /// </summary>
    private void Skill21Switch(bool _isEnterAtk)
    {
        Material m = tran.GetChild(0).GetChild(0).GetChild(0).GetComponent<SkinnedMeshRenderer>().materials[0];
        float f = _isEnterAtk ? 0.5f : 0.0f;
        Vector2 v2 = new Vector2(f, 0);
        m.SetTextureOffset("_MainTex", v2);
    }
}
