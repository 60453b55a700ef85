using UnityEngine;
using System.Collections;
using Gnog;

// play a non-looping clip
// when the clip is (clip length - offset) seconds from finishing,
// play a looping track

public class PlayClipsAB : MonoBehaviour {
	[SerializeField]
	private AudioSource srcAudio;

	[SerializeField]
	private AudioClip clipA;

	[SerializeField]
	private AudioClip clipB;

	[SerializeField]
	private float offsetB;

	private bool startedPlayingOther = false;
	private bool fired = false;

	[SerializeField]
	private Destroyables destroyType = Destroyables.Component;

	IEnumerator Start() {
		srcAudio.loop = false;
		srcAudio.clip = clipA;
		srcAudio.Play();
		// Clip B starts offsetB seconds before A ends; an offset longer than A
		// starts B at once.
		yield return new WaitForSeconds(clipA.length - offsetB);
		// The same source is reused, so starting B cuts off A's tail.
		srcAudio.loop = true;
		srcAudio.clip = clipB;
		srcAudio.Play();

		switch (this.destroyType) {
			case Destroyables.Component:
				Destroy(this);
				break;

			case Destroyables.GameObject:
				Destroy(gameObject);
				break;
		}
	}
}
