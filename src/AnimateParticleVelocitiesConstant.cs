/*
 * Gives particles a velocity over lifetime picked between two vectors, axis by axis. Start enables
 * the module and switches the x, y and z curves to two-constant mode. Each frame, Update writes
 * the per-axis bounds into the cached curves and assigns them back, because the module hands out
 * struct copies of its curves.
 */
using UnityEngine;

public class AnimateParticleVelocitiesConstant : MonoBehaviour
{
    public ParticleSystem pSys;
    public Vector3 velocityMin;
    public Vector3 velocityMax;

    private ParticleSystem.VelocityOverLifetimeModule module;
    private ParticleSystem.MinMaxCurve curveX;
    private ParticleSystem.MinMaxCurve curveY;
    private ParticleSystem.MinMaxCurve curveZ;

    void Start()
    {
        module = pSys.velocityOverLifetime;
        module.enabled = true;
        curveX = module.x;
        curveY = module.y;
        curveZ = module.z;
        curveX.mode = ParticleSystemCurveMode.TwoConstants;
        curveY.mode = ParticleSystemCurveMode.TwoConstants;
        curveZ.mode = ParticleSystemCurveMode.TwoConstants;
    }

    void Update()
    {
        curveX.constantMin = velocityMin.x;
        curveX.constantMax = velocityMax.x;
        module.x = curveX;

        curveY.constantMin = velocityMin.y;
        curveY.constantMax = velocityMax.y;
        module.y = curveY;

        curveZ.constantMin = velocityMin.z;
        curveZ.constantMax = velocityMax.z;
        module.z = curveZ;
    }
}
