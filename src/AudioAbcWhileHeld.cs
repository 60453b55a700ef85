/*
 * Plays a three-part sound for a held widget: clip A once when the watched widget's collider is
 * grabbed, clip B looping on a second source just before A ends, and clip C once on release. Start
 * sets up the loop source and registers the grab and release messages. The grabbed flag keeps B
 * from starting after an early release.
 */
using System.Collections;
using UnityEngine;

public class AudioAbcWhileHeld : MonoBehaviour {
	// grrr
	[SerializeField] Widget watchedWidget;

	// audio stuff to adjust
	[SerializeField] AudioSource srcAudio;
	[SerializeField] AudioSource srcAudioLoop;
	[SerializeField] AudioClip clipA;
	[SerializeField] AudioClip clipB;
	[SerializeField] AudioClip clipC;

	bool grabbed = false;

	[SerializeField] float preemptedLoopTime = 0.01f;

	// coroutine stuff
	IEnumerator coroutine;

	void MsgGrabbedWidget(GameObject colliderObj) {
		if (colliderObj == watchedWidget.colliderObject){
			coroutine = Grab();
			StartCoroutine(coroutine);
		}
	}

	void MsgReleasedWidget() {
		if (grabbed) {
			Release();
		}
	}

	IEnumerator Grab() {
		grabbed = true;
		PlayA();
		// Waiting slightly less than A's length starts B just before A finishes; e.g. a 2 s clip
		// with preemptedLoopTime 0.01 starts B at 1.99 s.
		yield return new WaitForSeconds(clipA.length - preemptedLoopTime);
		if (grabbed) {
			PlayB();
		}
	}

	void Release() {
		grabbed = false;
		// Release runs only while grabbed, and grabbed is set in Grab's first step, so coroutine
		// holds the Grab started by the last matching grab message.
		StopCoroutine(coroutine);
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

 		Gnog.Utility.AddSendMessageComponent(gameObject, Events.EvtGrabbedWidget);
 		Gnog.Utility.AddSendMessageComponent(gameObject, Events.EvtReleasedWidget);
	}
}
