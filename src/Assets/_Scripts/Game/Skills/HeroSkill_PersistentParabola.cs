/*
 * Lobbed zone skill that lands and stays active for five seconds through a trigger sphere. Born
 * sizes the SphereCollider and attaches a BulletRemote whose arrival calls Click to enable the
 * trigger; BornEvent applies the Checkpoint-mode effect of id 46 at launch. While active, the
 * trigger callbacks apply and undo per-id effects: id 45 mocks zombies, id 46 gives a dodge value
 * to barricades and heroes. Update ends the zone after five seconds, id 45 also dealing area
 * damage then, and Die and RecycleObj remove it in two steps.
 */
using DG.Tweening;
using UnityEngine;

public class HeroSkill_PersistentParabola : MonoBehaviour
{
    private Vector3 targetPos;
    private int id = 0;
    private float range = 0;

    private float atkNum = 0;
    
    /// <summary>
    /// Keeps Die and the id 45 burst to one run, since isClick stays true for the frames until the
    /// component is destroyed.
    /// </summary>
    private bool die;
    
    private bool isClick;
    private float clickT;

    private bool isMain;
    public void Born(Vector3 _targetPos, int _id, float _range, float _atkNum,bool _isMain)
    {
        isMain = _isMain;
        die = false;
        targetPos = _targetPos;
        id = _id;
        range = _range;
        atkNum = _atkNum;
        // Trigger radius is half of _range: _range 6 gives radius 3.
        GetComponent<SphereCollider>().radius = _range * 0.5f;
        gameObject.AddComponent<BulletRemote>().Born(transform,isMain, _targetPos, delegate { Click(); }, true, false);
        BornEvent();
    }

    private void BornEvent()
    {
        // In Checkpoint mode id 46 acts through CheckpointAIManager as soon as the shot is
        // launched, not on landing; Die sends 0 to end it.
        if (GameProp.Inst.FunModule == FunModuleEnum.Checkpoint && id == 46)
        {
            CheckpointAIManager.Inst.SkillDodge_46(atkNum);
        }
        
    }
    
    private void Click()
    {
        isClick = true;
        clickT =  TimeManager.TimeTime;
        // The trigger turns on only at landing, so nothing is mocked or buffed in flight;
        // RecycleObj turns it off again before pooling.
        GetComponent<SphereCollider>().enabled = true;
    }

    private void Update()
    {
        if (isMain != (GameProp.Inst.FunModule == FunModuleEnum.Main))
        {
            return;
        }
        if (isClick)
        {
            switch (id)
            {
                case 45:
                    // Die runs before the damage loop, but it only moves the object and schedules
                    // recycling, so the loop still runs this frame.
                    if (TimeManager.TimeTime - clickT > 5 && !die)
                    {
                        Die();
                        die = true;
                        // Deals atkNum once to each zombie found around the landing point that
                        // GetTagetAIZombie resolves.
                        var targetList = RangeDetector.Inst.Sphere(targetPos, range,
                            LayerMask.GetMask(GameLayer.Zombie.ToString()));
                        foreach (Transform tf in targetList)
                        {
                            AIZombies ai = AIManager.Inst.GetTagetAIZombie(transform, tf, false);
                            if (ai != null)
                            {
                                ai.BeHurt(atkNum);
                            }
                        }
                    }
                    break;
                case 46:
                    if (TimeManager.TimeTime - clickT > 5 && !die)
                    {
                        Die();
                        die = true;
                    }
                    break;
            }
            
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        switch (id)
        {
            case 45:
                // Layer 10 zombie colliders carry ColTools on the same transform; the zombie is
                // pulled toward the zone through IsMocked until OnTriggerExit releases it.
                if (other.gameObject.layer == 10)
                {
                    ColTools tools = other.transform.GetComponent<ColTools>();
                    if (tools == null)
                    {
                        return;
                    }

                    AIZombies ai = tools.ai as AIZombies;
                    if (ai == null)
                    {
                        return;
                    }

                    ai.IsMocked(transform.position);
                }

                break;
            case 46:

                // Trigger effects of id 46 apply only in Main mode; Checkpoint mode uses BornEvent
                // and Die instead.
                if (GameProp.Inst.FunModule == FunModuleEnum.Main)
                {
                    // Layer 14 colliders keep their ColTools on the parent. The instrument's
                    // room-content table row picks the concrete type: door panels and roadblocks
                    // get atkNum as basic dodge, other content is ignored.
                    if (other.gameObject.layer == 14)
                    {
                        ColTools tools = other.transform.parent.GetComponent<ColTools>();
                        if (tools == null || tools.ai == null)
                        {
                            return;
                        }

                        AIInstrument instrument = tools.ai as AIInstrument;
                        if (instrument != null)
                        {
                            var tableData = TRoomcontentReader.Lookup(instrument.ID);
                            switch ((ContentType)tableData.Unitdescript)
                            {
                                case ContentType.DOORPANEL:
                                    var ai = instrument as AIDoorPlank;
                                    ai.ChangeSkillDodgeBasic(atkNum);
                                    break;
                                case ContentType.ROADBLOCK:
                                    var ai1 = instrument as AIRoadblock;
                                    ai1.ChangeSkillDodgeBasic(atkNum);
                                    break;
                            }
                        }
                    }
                    else if (other.gameObject.layer == 8)
                    {
                        AICardHero ai = other.GetComponent<ColTools>().ai as AICardHero;
                        if (ai != null)
                        {
                            ai.skill_dodge_46 = atkNum;
                        }
                    }
                }
                
                
                break;
        }
    }

    /// <summary>
    /// Mirrors OnTriggerEnter with the same checks, resetting dodge values to 0 and ending the
    /// mock, so each effect lasts only while its target overlaps the zone.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        switch (id)
        {
            case 45:
                if (other.gameObject.layer == 10)
                {
                    ColTools tools = other.transform.GetComponent<ColTools>();
                    if (tools == null)
                    {
                        return;
                    }

                    AIZombies ai = tools.ai as AIZombies;
                    if (ai == null)
                    {
                        return;
                    }

                    ai.IsMockedRemove();
                }

                break;
            case 46:
                if (GameProp.Inst.FunModule == FunModuleEnum.Main)
                {
                    if (other.gameObject.layer == 14)
                    {
                        ColTools tools = other.transform.parent.GetComponent<ColTools>();
                        if (tools == null || tools.ai == null)
                        {
                            return;
                        }

                        AIInstrument instrument = tools.ai as AIInstrument;
                        if (instrument != null)
                        {
                            var tableData = TRoomcontentReader.Lookup(instrument.ID);
                            switch ((ContentType)tableData.Unitdescript)
                            {
                                case ContentType.DOORPANEL:
                                    var ai = instrument as AIDoorPlank;
                                    ai.ChangeSkillDodgeBasic(0);
                                    break;
                                case ContentType.ROADBLOCK:
                                    var ai1 = instrument as AIRoadblock;
                                    ai1.ChangeSkillDodgeBasic(0);
                                    break;
                            }
                        }
                    }
                    else if (other.gameObject.layer == 8)
                    {
                        AICardHero ai = other.GetComponent<ColTools>().ai as AICardHero;
                        if (ai != null)
                        {
                            ai.skill_dodge_46 = 0;
                        }
                    }
                }
                break;
        }
    }

    private void Die()
    {
        if (GameProp.Inst.FunModule == FunModuleEnum.Checkpoint && id == 46)
        {
            CheckpointAIManager.Inst.SkillDodge_46(0);
        }
        // Lifting the object 50 units moves the still-enabled trigger off everything it
        // overlapped, so those targets get OnTriggerExit and their effects are undone before the
        // collider is disabled 0.5 s later.
        transform.position+=new Vector3(0,50,0);
        // Called by name, so renaming RecycleObj breaks this call without a compile error.
        Invoke("RecycleObj",0.5f);
    }

    void RecycleObj()
    {
        GetComponent<SphereCollider>().enabled = false;
        ObjectPool.GetInstance().RecycleObj(gameObject);
        Destroy(gameObject.GetComponent<HeroSkill_PersistentParabola>());
    }
}
