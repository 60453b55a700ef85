using UnityEngine;

/// <summary>
/// An animation clip whose time follows an interpolator (see ConnectAnimationToInterpolator);
/// animClip names the clip and may be swapped while it runs.
/// </summary>
public class InterpolatorControlledAnimation : ConnectAnimationToInterpolator
{
	public AnimationClip animClip;

	protected override AnimationClip Clip
	{
		get { return animClip; }
	}
}
