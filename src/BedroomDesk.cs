/*
 * when a flip starts, the desk clip is blended straight to full weight.
 */
using UnityEngine;

public class BedroomDesk : MonoBehaviour
{
	[SerializeField]
	Animation animationComponent;
	[SerializeField]
	AnimationClip animClip;

	void MsgGnogStartFlip(FlipFacingInfo info)
	{
		animationComponent.Blend(animClip.name, 1.0f, 0.0f);
	}
}
