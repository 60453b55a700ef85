/*
 * Swaps music at a loop boundary after a watched interpolator reaches threshold. Start waits for
 * srcLooping to play, then for the value to reach threshold, then for playback time to jump
 * backward. Switch destroys the objects of srcsKill, then activates and plays srcsLive at liveVol,
 * before this component or its object is removed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Gnog;

public class SwitchMusicOnInterpolatorAfterLoop : MonoBehaviour {
	[SerializeField] private Interpolator watchedInterpolator;
	[SerializeField] private AudioSource srcLooping;
	[SerializeField] private Destroyables destroyType;
	[SerializeField] private float threshold = 0.9f;
	[SerializeField] private List<AudioSource> srcsKill = new List<AudioSource>();
	[SerializeField] private List<AudioSource> srcsLive = new List<AudioSource>();
	[SerializeField] private float liveVol = 1f;

	void Switch() {
		// kill
		foreach(AudioSource src in this.srcsKill) {
			Destroy(src.gameObject);
		}

		// live
		foreach(AudioSource src in this.srcsLive) {
			src.volume = this.liveVol;
			src.gameObject.SetActive(true);
			src.Play();
		}
	}

	IEnumerator Start() {
		while (!srcLooping.isPlaying) {
			yield return null;
		}
		while (this.threshold > watchedInterpolator.Value) {
			yield return null;
		}
		float prevTime = srcLooping.time;
		float currTime = prevTime;
		while(true) {
			currTime = srcLooping.time;
			// Time falling from, for example, 31.9 back to 0.1 means the looping clip has just
			// wrapped around.
			if (prevTime > currTime) {
				break;
			}
			prevTime = currTime;
			yield return null;
		}
		Switch();

		switch(destroyType) {
			case Destroyables.Component:
				Destroy(this);
				break;

			case Destroyables.GameObject:
				Destroy(this.gameObject);
				break;
		}
	}
}
