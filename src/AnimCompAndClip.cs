/*
 * Serializable pairing of an Animation component and clip with blend weight and fade length.
 */
using UnityEngine;

[System.Serializable]
public class AnimCompAndClip {

	public Animation animationComp;
	public AnimationClip animationClip;
	public float targetWeight=1.0f;
	public float fadeLength=.5f;
}
