/*
 * Drives a handle from the left stick while its affordance object is held. Each frame, stick X
 * scaled by stickMult nudges the interpolator target within 0 to 1, and forward or backward audio
 * plays at a pitch equal to the stick's magnitude. Grabbing picks the fail or good window clip
 * from the lock state, and unlocking, also sent by the F key, eases the interpolator back to 0.
 */
using InControl;
using UnityEngine;

public class VicHandle : MonoBehaviour {
	[SerializeField] GameObject affordanceObj;
	[SerializeField] Interpolator interpolator;
	[SerializeField] InterpolatorControlledAnimation windowAnimationControl;
	[SerializeField] AnimationClip failClip, goodClip;

	[SerializeField] AudioSource srcFwd;
	[SerializeField] AudioSource srcBak;

	[SerializeField] float stickMult = 0.5f;

	[SerializeField] float animLerp = 0.01f;
	[SerializeField] float unlockLerp = 0.05f;

	bool locked = true;
	bool grabbed = false;

	void MsgGrabbedWidget(GameObject obj) {
		if (affordanceObj == obj){
			Grab();
		}
	}

	void MsgReleasedWidget() {
		if (grabbed) {
			Release();
		}
	}

	void MsgUnlock() {
		locked = false;
		interpolator.GoTo(new SmoothingData(0, unlockLerp), Smoothing.LowPass);
	}

	void Grab() {
		grabbed = true;
		// The lock state at grab time decides the clip; unlocking while held does not change it.
		windowAnimationControl.animClip = (locked ? failClip : goodClip);
	}

	void Release() {
		grabbed = false;
		GetComponent<AudioSource>().pitch = 0;
	}

	public bool IsLocked() {
		return locked;
	}

	// Use this for initialization
	void Start () {
		GetComponent<AudioSource>().Play();
		GetComponent<AudioSource>().pitch = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// move the thingy
		if (grabbed) {
			float axis = (float)InputManager.ActiveDevice.LeftStickX;
			float pos = axis * stickMult;

			// A stick at exactly 0 counts as backward, so srcBak plays at pitch 0.
			AudioSource src = (0 < axis ? srcFwd : srcBak);

			if (0 < axis) {
				if (!srcFwd.isPlaying) { srcFwd.Play(); }
				if (srcBak.isPlaying) { srcBak.Pause(); }
			}
			else {
				if (srcFwd.isPlaying) { srcFwd.Pause(); }
				if (!srcBak.isPlaying) { srcBak.Play(); }
			}

			src.pitch = Mathf.Abs(axis);

			float currpos = interpolator.Value;
			// The offset is added to the current interpolated value, not the target; e.g. value
			// 0.9 and stick 0.5 with stickMult 0.5 gives 1.15, clamped to 1.
			currpos += pos;
			currpos = Mathf.Clamp(currpos, 0, 1);

			interpolator.GoTo(new SmoothingData(currpos, animLerp), Smoothing.LowPass);
		}

		if (Input.GetKeyDown(KeyCode.F)) {
			gameObject.SendMessage("MsgUnlock");
		}
	}

	void OnGUI() {
		string str = locked ? "locked" : "open";

		GUI.Box(new Rect(0, 0, 100, 25), str);
	}
}
