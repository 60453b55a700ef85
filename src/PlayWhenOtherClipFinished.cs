/*
 * Starts srcAudio once srcOther has played and then stopped, then removes this component or its
 * object as destroyType says.
 */
using UnityEngine;
using Gnog;

public class PlayWhenOtherClipFinished : MonoBehaviour {
	[SerializeField]
	private AudioSource srcOther;

	[SerializeField]
	private AudioSource srcAudio;

	private bool startedPlayingOther = false;
	private bool fired = false;

	[SerializeField]
	private Destroyables destroyType = Destroyables.Component;

	void Fire() {
		srcAudio.Play();
		switch (this.destroyType) {
			case Destroyables.Component:
				Destroy(this);
				break;

			case Destroyables.GameObject:
				Destroy(gameObject);
				break;
		}
		fired = true;
	}

	void Update() {
		// srcOther must first be seen playing, so a source that has not started yet does not
		// trigger this at once.
		if (startedPlayingOther) {
			if (!fired && !srcOther.isPlaying) {
				Fire();
			}
		}
		else {
			if (srcOther.isPlaying) {
				startedPlayingOther = true;
			}
		}
	}
}
