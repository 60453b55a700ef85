/*
 * on the level end message, disables controls and starts the ending: the voice source's
 * interpolator component is removed, a fade out is added to the voice, and the voice object is
 * handed off with fadeOutTime as its deletion time.
 */
using UnityEngine;
using System.Collections;

public class Bedroom : MonoBehaviour
{
	[SerializeField]
	AudioSource srcGnogVoice;

	[SerializeField]
	float fadeOutTime = 5.0f;

	[SerializeField]
	float fadeLerp = 0.01f;

	void MsgLevelReachedEndState()
	{
		if(!enabled) return;

		StartCoroutine(DoEnding());
	}

	IEnumerator DoEnding()
	{
		EventManager.Push(Events.EvtControlsDisabled.ToString(), new object[] {true});

		// fade out voice
		var interp = srcGnogVoice.GetComponent<DriveAudioVolumeWithInterpolator>();
		// Unity only removes a destroyed component at the end of the frame, so the yield below
		// lets it go before the fade is added.
		Destroy(interp);
		yield return null;

		var fade = srcGnogVoice.gameObject.AddComponent<FadeOutAudio>();
		fade.fadeLerp = fadeLerp;

		var handoff = srcGnogVoice.gameObject.AddComponent<HandoffThing>();
		handoff.timeBeforeDeletion = fadeOutTime;
		handoff.Handoff();

		yield return null;
	}
}
