/*
 * Each frame, in edit mode too, sets the particle system's emission rate to the constant
 * particleRate.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimateParticleRate : MonoBehaviour
{
    public ParticleSystem particleSys;
    public float particleRate;

    void Update()
    {
        ParticleSystem.EmissionModule em = particleSys.emission;
        em.rate = new ParticleSystem.MinMaxCurve {constantMax = particleRate};
    }
}
