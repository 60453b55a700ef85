/*
 * Plays clips at random intervals for as long as the component lives. The first plays after
 * initialMinPeriod to initialMaxPeriod seconds, and each later one after minPeriod to maxPeriod
 * seconds. Clips come from a bucket that is refilled and shuffled whenever it runs out, so each
 * plays once per round.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayOneSoundRandomInterval : MonoBehaviour {
	[SerializeField] private AudioSource srcAudio;
	[SerializeField] private float initialMinPeriod = 0f;
	[SerializeField] private float initialMaxPeriod = 1f;
	[SerializeField] private float minPeriod = 1f;
	[SerializeField] private float maxPeriod = 10f;
	[SerializeField] private List<AudioClip> clips = new List<AudioClip>(); 

	List<AudioClip> bucket = new List<AudioClip>(); 

	void Play() {
		if (0 == bucket.Count) {
			foreach(AudioClip ac in clips) {
				bucket.Add(ac);
			}
			Gnog.TypedUtility<AudioClip>.FisherYatesShuffle(bucket);
		}
		AudioClip bucketVal = bucket[0];
		bucket.RemoveAt(0);
		srcAudio.PlayOneShot(bucketVal);
	}

	IEnumerator Start() {
		float t = Random.Range(initialMinPeriod, initialMaxPeriod);
		yield return new WaitForSeconds(t);
		Play();
		while (true) {
			// do the random interval
			t = Random.Range(minPeriod, maxPeriod);
			yield return new WaitForSeconds(t);
			Play();
		}
	}
}
