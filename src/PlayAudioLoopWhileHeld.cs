/*
 * Plays a looping sound while its widget is held. A grab naming the widget's collider starts the
 * source and fades the interpolator toward 1. A release fades it toward 0 without stopping
 * playback. Update scales the value by volMult into the volume. Start fills in missing references
 * and removes the component if the widget or source is absent.
 */
using UnityEngine;
using Gnog;

public class PlayAudioLoopWhileHeld : MonoBehaviour {
	[SerializeField] private Widget widget;
	[SerializeField] private AudioSource srcAudio;

	[SerializeField] private Interpolator interpolator;
	[SerializeField] private float onLerp = 0.1f;
	[SerializeField] private float offLerp = 0.1f;

	public float volMult = 1f;

	private bool grabbed = false;

	void MsgGrabbedWidget(GameObject obj) {
		if (obj == widget.colliderObject) {
			Grab();
		}
	}

	void MsgReleasedWidget() {
		// The release message names no object, so the grabbed flag limits it to releases following
		// this widget's own grab.
		if (grabbed) {
			Release();
		}
	}

	void Grab() {
		grabbed = true;
		srcAudio.Play();
		interpolator.GoTo(new SmoothingData(1f, this.onLerp), Smoothing.LowPass);
	}

	void Release() {
		grabbed = false;
		interpolator.GoTo(new SmoothingData(0f, this.offLerp), Smoothing.LowPass);
	}

	void Start() {
		if (!widget) {
			widget = gameObject.GetComponent<Widget>();
			if (!widget) {
				Destroy(this);
				return;
			}
		}
		if (!srcAudio) {
			srcAudio = gameObject.GetComponent<AudioSource>();
			if (null == srcAudio) {
				Debug.LogError("Could not find audio source for " + gameObject.name);
				Destroy(this);
				return;
			}
		}
		if (null == interpolator) {
			interpolator = gameObject.AddComponent<Interpolator>();
			interpolator.description = "Audio loop vol";
		}

		gameObject.AddSendMessageComponent(Events.EvtGrabbedWidget);
		gameObject.AddSendMessageComponent(Events.EvtReleasedWidget);
	}

	void Update() {
		srcAudio.volume = (this.volMult * (interpolator.Value));
	}
}
