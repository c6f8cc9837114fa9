/*
 * Drives one spawned zombie. Born sets up its animator and a NavMeshAgent and sends it toward a
 * random active child of the target parent. Update picks a new target whenever the current one is
 * deactivated. Touching a collider whose parent name contains "die" starts a timed death, after
 * which Die recycles the pooled effect and destroys the zombie.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class CGZombie : MonoBehaviour
{
    private bool isDie;

    private float dieTime;
    
    private Animator anim;
    private NavMeshAgent agent;

    private GameObject dieEffect;

    Transform parent;
    CGZombieManage cgManage;

    private Transform targetParent;
    private Transform target;
    public void Born(Transform _target,Transform _parent,CGZombieManage _cgM)
    {
        targetParent = _target;
        parent = _parent;
        // The Animator is expected on the first child of the first child.
        anim = transform.GetChild(0).GetChild(0).GetComponent<Animator>();
        anim.SetTrigger("walk");
        agent = gameObject.AddComponent<NavMeshAgent>();
        agent.speed = 3;
        agent.acceleration = 800;
        agent.angularSpeed = 720;
        ChangeTarget();
        cgManage = _cgM;
    }

    private void ChangeTarget()
    {
        List<Transform>randomlist = new List<Transform>();
        foreach (var t in targetParent)
        {
            Transform tran = (Transform) t;
            if(tran.gameObject.activeSelf)randomlist.Add(tran);
        }

        // With no active targets left, the zombie is removed at once rather than standing idle.
        if (randomlist.Count <= 0)
        {
            Die();
            return;
        }

        target = randomlist[Random.Range(0, randomlist.Count)];
        agent.SetDestination(target.position);
    }

    private void OnTriggerEnter(Collider _col)
    {
        // The flag stops a second trigger from restarting the death sequence.
        if (isDie)
        {
            return;
        }

        if (_col.transform.parent.name.Contains("die"))
        {
            // Leaves the manager's list first, so the spawn cap counts only living zombies.
            cgManage.RecyleZombie(this);
            isDie = true;
            // The die animation gets three seconds before Update calls Die.
            dieTime = Time.time + 3f;
            anim.SetTrigger("die");
            Destroy(agent);

            dieEffect = ObjectPoolTemp.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_effect, "zombieDie");
            dieEffect.transform.position = transform.position;
            dieEffect.transform.SetParent(parent);
        }
    }

    private void Update()
    {
        if (isDie)
        {
            if (Time.time > dieTime)
            {
                Die();
            }
        }
        else
        {
            if (target != null && !target.gameObject.activeSelf)
            {
                ChangeTarget();
            }
        }
    }

    public void Die()
    {
        if(dieEffect!=null)
            ObjectPoolTemp.GetInstance().RecycleObj(dieEffect,false);
        
        Destroy(gameObject);
    }
}
