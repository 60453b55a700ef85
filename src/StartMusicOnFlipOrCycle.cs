/*
 * Starts every music source on the first flip or carousel rotation. Without a mixer it skips any
 * fade and removes its message components and itself at once. With a mixer, Update fades the
 * parameter from -80 to 0 through an interpolator. Once the interpolator stops moving, it removes
 * the message components, the interpolator and itself.
 */
using UnityEngine;
using Gnog;
using UnityEngine.Audio;

public class StartMusicOnFlipOrCycle : MonoBehaviour {
	public AudioSource[] musicSources;
	public AudioMixer amxFadeInMixer;
	public string fadeInParameter = string.Empty;
	public float fadeInLerp = 0.1f;

	[SerializeField]
	private Interpolator interpolator;

	private bool signaled = false;

	void MsgGnogStartFlip(FlipFacingInfo info) {
		if (!signaled) {
			StartTheMusic();
		}
	}

	void MsgCarouselStartsRotating(bool leftButton) {
		if (!signaled) {
			StartTheMusic();
		}
	}

	void StartTheMusic() {
		signaled = true;
		foreach(AudioSource src in musicSources) {
			src.Play();
		}

		if (null == amxFadeInMixer) {
			foreach(SendMessageOnEvent smoe in gameObject.GetComponents<SendMessageOnEvent>()) {
				Destroy(smoe);
			}
			Destroy(this);
		}
		else {
			if (null == interpolator) {
				interpolator = gameObject.AddComponent<Interpolator>();
				interpolator.description = "Music fade in";
			}
			interpolator.Value = 0f;
			interpolator.GoTo(new SmoothingData(1f, this.fadeInLerp), Smoothing.LowPass);
		}
	}

	void Awake() {
		gameObject.AddSendMessageComponent(Events.EvtGnogStartFlip);
		gameObject.AddSendMessageComponent(Events.EvtCarouselStartsRotating);
	}

	void Update() {
		if (signaled) {
			// A value of 0.25 gives -80 + 0.25 * 80 = -60.
			this.amxFadeInMixer.SetFloat(this.fadeInParameter, -80f + (interpolator.Value * 80f));
			if (!interpolator.Interpolating) {
				foreach(SendMessageOnEvent smoe in gameObject.GetComponents<SendMessageOnEvent>()) {
					Destroy(smoe);
				}
				Destroy(interpolator);
				Destroy(this);
			}
		}
	}
}
