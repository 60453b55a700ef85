/*
 * Plays a clip when the interpolator moves by more than moveThreshold within a single frame while
 * the widget is grabbed. Release re-arms it, so at most one sound plays per grab. When
 * destroyWhenFired is set, the component is removed after the first sound.
 */
using UnityEngine;
using Gnog;

public class PlayAudioWhenInterpolatorStartsMoving : MonoBehaviour {
	public Widget widget;
	public AudioSource srcAudio;
	public AudioClip audioClip;
	public Interpolator interpolator;
	public bool destroyWhenFired = false;
	public float moveThreshold = 0.1f;
	private bool grabbed = false;

	private float prevVal = 0f;
	private bool readyToFire = true;

	void MsgGrabbedWidget(GameObject obj) {
		if (obj == widget.colliderObject) {
			Grab();
		}
	}

	void MsgReleasedWidget() {
		if (grabbed) {
			Release();
		}
	}

	void Grab() {
		grabbed = true;
	}

	void Release() {
		grabbed = false;
		readyToFire = true;
	}

	void Fire() {
		readyToFire = false;
		srcAudio.PlayOneShot(audioClip);
		if (destroyWhenFired) {
			Destroy(this);
			return;
		}
	}

	void Start() {
		if (!widget) {
			widget = Gnog.Utility.GetComponentOnSelf<Widget>(this, true);
		}
		gameObject.AddSendMessageComponent(Events.EvtGrabbedWidget);
		gameObject.AddSendMessageComponent(Events.EvtReleasedWidget);
	}

	void Update() {
		if (readyToFire && grabbed && (moveThreshold < Mathf.Abs(prevVal - interpolator.Value))) {
			Fire();
		}
		// The value is stored every frame, grabbed or not, so the check always measures one
		// frame's change.
		prevVal = interpolator.Value;
	}
}
