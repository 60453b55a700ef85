using System;

using UnityEngine;
using InControl;

[Serializable]
public class CarouselAnimation
{
	/// <summary>
	/// Script is 0, so new entries default to scripted causes.
	/// </summary>
	public enum CauseType : int
	{
		Script = 0,
		Left,
		Right
	}

	public string description = string.Empty;

	public CauseType cause;
	public GenericFacingControls fromHead;
	public GenericFacingControls toHead;
	public AnimationClip clip;

	// these two sets of variables hold animations which, when our head
	// goes from one animation to another, should be played (in case of playAnimations)
	// or blended in (in case of blendAnimations)
	public AnimCompAndClip[] playAnimations;
	public AnimCompAndClip[] blendAnimations;

}
