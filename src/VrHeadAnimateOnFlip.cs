/*
 * Scales a head object by an animation curve while it flips in VR. Start removes the component
 * when VR is off or no GenericFacingControls is found, and otherwise registers for the flip start
 * message. A flip that starts while the head is in focus runs a coroutine that sets the scale each
 * frame and restores the exact starting scale when the flip ends.
 */
using UnityEngine;
using System.Collections;

public class VrHeadAnimateOnFlip : MonoBehaviour
{

	[SerializeField] AnimationCurve scaleProfile = null;

	GenericFacingControls head;		// anim is based on head control object properties

	#region custom gnog events
	void MsgGnogStartFlip( FlipFacingInfo info )
	{
		if( head.IsInFocus )
		{
			StartCoroutine( FireFlipAnimation() );
		}
	}
	#endregion

	IEnumerator FireFlipAnimation()
	{
		Vector3 initialScale = head.transform.localScale;

		while( head.Flipping )
		{
			// Example: with a starting scale of 1 and a curve value of 1.2 at the current
			// FlipAlong, the scale is 1.2 for that frame.
			float factor = scaleProfile.Evaluate( head.FlipAlong );
			head.transform.localScale = initialScale * factor;

			yield return null;
		}

		// reset exact
		head.transform.localScale = initialScale;
	}

	void Start()
	{
		if( !Gnog.Utility.GetVrEnabled() )
		{
			Destroy( this );
			return;
		}

		head = Gnog.Utility.GetComponentOnSelf<GenericFacingControls>( this, true );
		if( !head )
		{
			Destroy( this );
			return;
		}

		Gnog.Utility.AddSendMessageComponent( gameObject, Events.EvtGnogStartFlip );
	}
}
