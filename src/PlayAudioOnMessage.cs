/*
 * Plays a one-shot when a play-sound-from-animation message carries a string equal to msgName. The
 * clip comes from the event's object parameter and the volume from its float parameter.
 */
using UnityEngine;
using Gnog;

public class PlayAudioOnMessage : MonoBehaviour {
	AudioSource srcAudio;

	public string msgName = string.Empty;

	void MsgPlaySoundFromAnimation(AnimationEvent evt) {
		if (msgName == evt.stringParameter) {
			AudioClip ac = (AudioClip)evt.objectReferenceParameter;
			float vol = evt.floatParameter;
			srcAudio.PlayOneShot(ac, vol);
		}
	}

	void Start() {
		srcAudio = Gnog.Utility.GetComponentOnSelf<AudioSource>(this, true);
		gameObject.AddSendMessageComponent(Events.EvtPlaySoundFromAnimation);
	}
}
