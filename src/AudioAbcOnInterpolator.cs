using System.Collections;
using UnityEngine;

/// <summary>
/// Plays A, then loop B, while the interpolator is above the threshold, and C once it drops below.
/// </summary>
public class AudioAbcOnInterpolator : MonoBehaviour {
	// grrr
	[SerializeField] Interpolator watchedInterpolator;

	// audio stuff to adjust
	[SerializeField] AudioSource srcAudio;
	[SerializeField] AudioSource srcAudioLoop;
	[SerializeField] AudioClip clipA;
	[SerializeField] AudioClip clipB;
	[SerializeField] AudioClip clipC;

	// toggle value for happy bool value
	[SerializeField] float threshold = 0.9f;
	bool grabbed = false;

	float currVal = 0;
	float prevVal = 0;

	[SerializeField] float preemptedLoopTime = 0.01f;

	// coroutine stuff
	IEnumerator coroutine;

	IEnumerator TurnOn() {
		grabbed = true;
		PlayA();
		// B starts preemptedLoopTime before A ends, to cover the gap between the clips.
		yield return new WaitForSeconds(clipA.length - preemptedLoopTime);
		// If the value has dropped during the wait, the loop is not started.
		if (grabbed) {
			PlayB();
		}
	}

	void TurnOff() {
		grabbed = false;
		if (coroutine != null) {
			StopCoroutine(coroutine);
		}
		srcAudio.Stop();
		PlayC();
	}

	// play initial thing
	void PlayA() {
		srcAudio.clip = clipA;
		srcAudio.loop = false;
		srcAudio.Play();
	}

	// play new audio
	void PlayB() {
		// and let it know to
		srcAudioLoop.Play();
	}

	// play end thing
	void PlayC() {
		// stop this first.
		srcAudioLoop.Stop();

		srcAudio.clip = clipC;
		srcAudio.loop = false;
		srcAudio.Play();
	}

	// Use this for initialization
	void Start () {
		srcAudioLoop.clip = clipB;
		srcAudioLoop.loop = true;

		currVal = prevVal = watchedInterpolator.Value;
	}
	
	// Update is called once per frame
	void Update () {
		currVal = watchedInterpolator.Value;

		// Values exactly equal to the threshold change nothing in either state.
		if (grabbed) {
			if (currVal < threshold) {
				TurnOff();
			}
		}
		else {
			if (currVal > threshold) {
				// The handle is kept so TurnOff can stop the wait before B starts.
				coroutine = TurnOn();
				StartCoroutine(coroutine);
			}
		}
	}
}
