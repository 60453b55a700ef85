using UnityEngine;

/// <summary>
/// Makes an animation follow an interpolator: while enabled, the clip's normalised time is the
/// interpolator's value (0 its start, 1 its end), so the pose moves only when the value does.
/// Drives the Animation's default clip; the Animation is the one on this object or above it
/// unless one is assigned.
/// </summary>
public class ConnectAnimationToInterpolator : MonoBehaviour
{
	public Interpolator interpolator;
	public Animation animComp;

	AnimationState driven;

	protected virtual AnimationClip Clip
	{
		get { return animComp.clip; }
	}

	void LateUpdate()
	{
		if (null == animComp)
			animComp = GetComponentInParent<Animation>();
		if (null == interpolator || null == animComp || null == Clip)
			return;
		AnimationState state = animComp[Clip.name];
		if (null == state)
		{
			animComp.AddClip(Clip, Clip.name);
			state = animComp[Clip.name];
		}
		// A swapped clip lets go of the one it drove before.
		if (null != driven && state != driven)
			driven.enabled = false;
		driven = state;
		// The state holds still (speed 0) at the time taken from the value.
		state.enabled = true;
		state.weight = 1f;
		state.speed = 0f;
		state.normalizedTime = interpolator.Value;
	}

	void OnDisable()
	{
		if (null != driven)
			driven.enabled = false;
		driven = null;
	}
}
