/*
 * Advances the attached ParticleSystem by unscaled frame time every frame, so it keeps playing
 * while Time.timeScale is slowed or zero.
 */
using UnityEngine;

public class RealParticleSystem : MonoBehaviour
{
    private ParticleSystem mParticle;

    void Awake()
    {
        
        if (null == mParticle)
        {
            
            mParticle = gameObject.GetComponent<ParticleSystem>();
        }
    }

    void Update () 
    {
        if (null == mParticle) return;
        mParticle.Simulate(Time.unscaledDeltaTime, true, false);
    }
}
