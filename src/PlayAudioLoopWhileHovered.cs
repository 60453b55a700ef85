/*
 * Plays a looping sound while its widget is hovered, fading volume between minVol and maxVol.
 * Hover may switch to the next clip from a shuffled bucket, starts playback and fades the
 * interpolator up, and Unhover fades it down. When resetWhenOff is set, Update stops the source
 * once a fade-out drops below 0.01.
 */
using UnityEngine;
using System.Collections.Generic;
using Gnog;

public class PlayAudioLoopWhileHovered : MonoBehaviour {
	public Widget widget;
	public AudioSource srcAudio;
	public float minVol;
	public float maxVol = 1f;
	public AudioClip[] audioClips;

	private Interpolator interpolator;

	[SerializeField]
	private float onLerp = 0.1f;
	[SerializeField]
	private float offLerp = 0.1f;

	public bool resetWhenOff = true;

	private bool hovered = false;

	void MsgHoverWidget(List<Widget> w) {
		if (w.Contains(widget)) {
			Hover();
		}
	}

	void MsgUnhoverWidget() {
		if (hovered) {
			Unhover();
		}
	}

	void Hover() {
		hovered = true;
		if (0 < audioClips.Length) {
			StartNewClip();
		}
		
		// With resetWhenOff the clip restarts on each hover, and without it a loop that is already
		// playing keeps its position.
		if (resetWhenOff || !srcAudio.isPlaying) {
			srcAudio.Play();
		}

		interpolator.GoTo(new SmoothingData(1f, this.onLerp), Smoothing.LowPass);
		
	}

	void Unhover() {
		hovered = false;
		interpolator.GoTo(new SmoothingData(0f, this.offLerp), Smoothing.LowPass);
	}

	List<AudioClip> clipBucket = new List<AudioClip>();
	/// <summary>
	/// This is only called when the bucket is empty, so each clip plays once per shuffled round.
	/// </summary>
	void RefillBucket() {
		foreach(AudioClip ac in audioClips) {
			clipBucket.Add(ac);
		}
		Gnog.TypedUtility<AudioClip>.FisherYatesShuffle(clipBucket);
	}

	void StartNewClip() {
		if (0 == clipBucket.Count) {
			RefillBucket();
		}
		srcAudio.clip = clipBucket[0];
		clipBucket.RemoveAt(0);
	}

	void Start() {
		if (null == widget) {
			widget = Gnog.Utility.GetComponentOnSelf<Widget>(this, true);
		}
		if (null == srcAudio) {
			srcAudio = Gnog.Utility.GetComponentOnSelf<AudioSource>(this, true);
		}

		interpolator = gameObject.AddComponent<Interpolator>();
		interpolator.description = "hover looping audio";
		interpolator.Value = 0f;

		gameObject.AddSendMessageComponent(Events.EvtHoverWidget);
		gameObject.AddSendMessageComponent(Events.EvtUnhoverWidget);
	}

	void Update() {
		if (resetWhenOff && !hovered && srcAudio.isPlaying) {
			if (0.01f > interpolator.Value) {
				srcAudio.Stop();
			}		
		}
		// With minVol 0.2 and maxVol 1, a value of 0.5 gives 0.2 + 0.5 * 0.8 = 0.6.
		srcAudio.volume = minVol + (interpolator.Value * (maxVol - minVol));
	}
}
