/*
 * Forwards an animation event to the event manager as a play-sound event, and removes itself after
 * the first call when doOnce is set.
 */
using UnityEngine;
using Gnog;

public class PlayAudioFromAnimation : MonoBehaviour {
	public string description = string.Empty;

	public bool doOnce = false;
	
	public void PlayAudioOneShot(AnimationEvent evt) {
		EventManager.Push(Events.EvtPlaySoundFromAnimation.ToString(), new object[] { evt });
		if (doOnce) {
			Destroy(this);
		}
	}
}
