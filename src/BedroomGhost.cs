/*
 * on a flip, controls are disabled and the ghost animation plays after 0.75 seconds. Controls come
 * back once it ends, then both the ghost and this object are destroyed.
 */
using UnityEngine;
using System.Collections;

public class BedroomGhost : MonoBehaviour
{
	[SerializeField]
	Animation ghostAnimation;

	[SerializeField]
	AudioClip sndGhost;

	void MsgGnogStartFlip(FlipFacingInfo info)
	{
		StartCoroutine(PlayGhost());
	}

	IEnumerator PlayGhost()
	{
		EventManager.Push(Events.EvtControlsDisabled.ToString(), new object[] {true});

		yield return new WaitForSeconds(0.75f);

		ghostAnimation.enabled = true;
		ghostAnimation.Play();

		// isPlaying is polled once a frame, so controls come back on the frame after the clip
		// ends.
		while(ghostAnimation.isPlaying)
		{
			yield return null;
		}

		EventManager.Push(Events.EvtControlsEnabled.ToString(), null);

		Destroy(ghostAnimation.gameObject);
		Destroy(this.gameObject);
	}

	void Awake()
	{
		// keeps the ghost from animating before the flip.
		ghostAnimation.enabled = false;
	}
}
