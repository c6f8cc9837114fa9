/*
 * Makes this object's NavMeshAgent follow tran, re-targeting its position every frame.
 */
using UnityEngine;
using UnityEngine.AI;
public class MoveTest : MonoBehaviour
{
    public Transform tran;
    UnityEngine.AI.NavMeshAgent ai;
    private void Start()
    {
        ai = transform.GetComponent<NavMeshAgent>();
    }
    private void Update()
    {
        ai.SetDestination(tran.position);
    }
}
