/*
 * Fades an audio mixer parameter in or out as the watched head flips toward or away from this
 * side, or as the carousel moves heads. Flip and carousel messages call Arrive or Depart, which
 * aim the interpolator at 1 or 0. Update maps the interpolator's value linearly from minVal to
 * maxVal onto the named parameter every frame. Awake must run first to find the carousel, add an
 * interpolator if none is assigned, and seed its value.
 */
using UnityEngine;
using Gnog;
using UnityEngine.Audio;

public class GnogOrientationMixerGroupEffectInterpolator : MonoBehaviour {
	private CarouselControlsAdvanced carousel;
	public GenericFacingControls watchedHead;
	public FacingDirection facing;
	public AudioMixer amxMixer;

	public string effectName = string.Empty;
	public Interpolator interpolator;
	public float arriveLerp = 0.05f;
	public float departLerp = 0.05f;

	bool isOn = false;

	public float minVal = -80f;
	public float maxVal = 0f;

	void MsgGnogStartFlip(FlipFacingInfo info) {
		// Flips are ignored unless the watched head is in focus. Flipping off the front takes the
		// front side out and brings the back side in, and flipping off the back does the reverse.
		if (watchedHead.IsInFocus) {
			if (info.wasOnFront) {
				if (FacingDirection.Front == this.facing) {
					Depart();
				}
				else if (FacingDirection.Back == this.facing) {
					Arrive();
				}
			}
			else {
				if (FacingDirection.Front == this.facing) {
					Arrive();
				}
				else if (FacingDirection.Back == this.facing) {
					Depart();
				}
			}
		}
	}

	void MsgGnogStopFlip() {
		
	}

	void MsgCarouselStartsRotating(bool leftButton) {
		if (carousel.DepartureHead == watchedHead) {
			Depart();
		}
	}


	void MsgCarouselStopsRotating(CarouselCycleInfo info) {
		// Only a front-side instance fades in when its head arrives, so a back side stays out
		// until a flip brings it in.
		if (carousel.DestinationHead == watchedHead) {
			if (FacingDirection.Front == this.facing) {
				Arrive();
			}
		}
	}

	void Arrive() {
		isOn = true;
		interpolator.GoTo(new SmoothingData(1f, this.arriveLerp), Smoothing.LowPass);
	}

	void Depart() {
		isOn = false;
		interpolator.GoTo(new SmoothingData(0f, this.departLerp), Smoothing.LowPass);
	}


	// Use this for initialization
	void Awake () {
        carousel = FindObjectOfType<CarouselControlsAdvanced>();
        if (null == interpolator) {
        	interpolator = gameObject.AddComponent<Interpolator>();
        	interpolator.description = "Gnog orientation mixer effect";
    	}

		switch (facing) {
			case FacingDirection.Front:
				// A front-side instance starts fully on only if its head is already in focus.
				interpolator.Value = watchedHead.IsInFocus ? 1f : 0f;
				isOn = (1f == interpolator.Value);
				break;

			case FacingDirection.Back:
				interpolator.Value = 0f;
				isOn = false;
				break;
		}

		gameObject.AddSendMessageComponent(Events.EvtGnogStartFlip);
		gameObject.AddSendMessageComponent(Events.EvtGnogStopFlip);
		gameObject.AddSendMessageComponent(Events.EvtCarouselStartsRotating);
		gameObject.AddSendMessageComponent(Events.EvtCarouselStopsRotating);
	}

	void Start() {
	}

	// Update is called once per frame
	void Update () {
		// With -80 and 0, a value of 0.5 gives -80 + 0.5 * 80 = -40.
		amxMixer.SetFloat(this.effectName, this.minVal + (interpolator.Value * (this.maxVal - this.minVal)));
	}
}
