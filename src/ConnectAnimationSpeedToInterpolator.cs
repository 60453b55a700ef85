using UnityEngine;

/// <summary>
/// Plays an Animation's default clip at a speed set by an interpolator: each frame the clip's
/// speed is the value times speedMult, so a value of 0 holds it still. The Animation is the one
/// on this object unless one is assigned.
/// </summary>
public class ConnectAnimationSpeedToInterpolator : MonoBehaviour
{
	public Interpolator interpolator;
	public Animation animComp;
	public float speedMult = 1f;

	/// <summary>
	/// Plays the clip again from its start.
	/// </summary>
	public void RestartThing()
	{
		animComp.Stop(animComp.clip.name);
		animComp.Play(animComp.clip.name);
	}

	void Awake()
	{
		if (null == animComp)
			animComp = GetComponent<Animation>();
	}

	void Start()
	{
		RestartThing();
	}

	void Update()
	{
		if (null != interpolator)
			animComp[animComp.clip.name].speed = interpolator.Value * speedMult;
	}
}
