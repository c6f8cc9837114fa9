/*
 * Models a stationary loot box that only takes damage and dies. On death it plays an effect and a
 * sound, counts the destruction and removes its hint at once. After 0.3 seconds it hides itself
 * and drops a random amount of resources. Its update, movement, tag, trigger and pause overrides
 * are empty, so it never acts on its own.
 */
using UnityEngine;
public class AIZombiesPacket : AIZombies
{
    protected override void OnBorn()
    {
        vertexUI = UIProp.Inst.GetVertex(VertexUIEnum.boss, Tran);
        vertexUI.gameObject.SetActive(false);
        BindingColTools(Tran);
        UIInstancePortProp.Inst.AddShowHintGoldBox(tran);
        // Base box hp times the intensity of zombie config entry 1; e.g. 200 × 1.5 = 300.
        hpMax = hp = InstancePortProp.Inst.Hp_zombie3 * (InstancePortProp.Inst.GetInstancePortZombie(1).ZombieHPIntensity);
        hpMaxFx = 1f / hpMax;
    }
    public override void HPControl(float _num, bool _isAdd, bool rangeddamage = false, params DamageSource[] damageSources)
    {
        if (hp <= 0)
            return;
        // _isAdd is ignored, so every call subtracts _num.
        hp -= _num;
        ChangeHpUI();
        if (hp <= 0)
        {
            Die();
        }
    }
    protected override void OnDie()
    {
        DoTweenManager.Inst.DelayFunction(0.3f, () => {
            tran.gameObject.SetActive(false);//hp为0消失
            // Integer Random.Range excludes the maximum: min 5 and max 10 give 5 to 9.
            float _value = Random.Range((int)GameProp.Inst.MyGameConfig.Instanceport_Resourcedropmin, (int)GameProp.Inst.MyGameConfig.Instanceport_Resourcedropmax);
            InstancePortAIManager.Inst.Create_Instanceport_aidrop(_value, Tran.localPosition);
        });
        UIProp.Inst.RecycleVertex(2, vertexUI.gameObject);
        state = State.Die;
        EffectManager.Inst.CreatEffect("port_boxopen", Tran.position, 2);
        InstancePortProp.Inst.SetResourcesDestroyedNum();
        UIInstancePortProp.Inst.RemoveShowHintGodBox(tran);
        SoundManager.Inst.PlayLevelOnceSound(SoundEffect.IDestroyPackage);
    }
    //释放
    protected override void OnExit()
    {
        Destroy(tran.gameObject);
        InstancePortAIManager.Inst.RemoveAIZombiesPacket(this);
        if (vertexUI != null)
        {
            EffectManager.Inst.Rrecycling(vertexUI.gameObject);
        }
    }
    protected override void OnManTriggerEnter(Collider _col) { }
    protected override void OnManTriggerExit(Collider _col){}
    //增加仇恨标签
    public override void ChangeAtkTag(AtkZombieTagEnum _enum, bool _isAdd)
    {
    }
    protected override void OnUpdate()
    {
    }
    public override void ControlMoveAI(bool _isOpen)
    {
    }
    public override void AnimPasue(bool _isPasue)
    {
    }
}
