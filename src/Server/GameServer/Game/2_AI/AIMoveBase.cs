/*
 * Adds nothing to AIBase; its OnBorn override only calls the base.
 */
using UnityEngine;
using UnityEngine.AI;

public class AIMoveBase : AIBase
{
    protected override void OnBorn()
    {
        base.OnBorn();
    }
}
