/*
 * Collects two completion signals, the fish head in place and the horn honked, and once both have
 * arrived rotates the trap object a quarter turn with iTween and plays a latch sound. The first
 * mouse click fades in the backing track. OnEnable clears every flag so the sequence can run
 * again.
 */
using UnityEngine;

public class Boatilda : MonoBehaviour
{
	public GameObject trapObj;
	public iTween.EaseType trapEase;
	public float trapTime = 0.5f;
	public GameObject backingTrackObj;
	public AudioClip sndHorn;
	public AudioClip sndLatch;

	bool startedMusic;
	bool fishInPlace;
	bool hornHonked;
	bool finished;

	void EvtGnahStartFlipping () {}
	void EvtGnahStopFlipping () {}
	void EvtGnogLevelComplete () {}

	void MsgFishHeadInPlace () {
		fishInPlace = true;
		CheckFinished();
	}
	void MsgHornHonked () {
		// The horn sound plays on every honk, but only the first honk counts toward finishing.
		if (!hornHonked) {
			hornHonked = true;
			CheckFinished();
		}
		GetComponent<AudioSource>().PlayOneShot(sndHorn);
	}
	void CheckFinished () {
		// The finished guard stops the trap from rotating a second time when a signal arrives
		// again.
		if (fishInPlace && hornHonked && !finished) Finished();
	}

	void Finished () {
		finished = true;
		// With iTween's RotateBy, 0.25 is a quarter turn, because its amounts are multiplied by
		// 360.
		iTween.RotateBy(trapObj,iTween.Hash("y",0.25f,"time",trapTime,"easetype",trapEase));
		GetComponent<AudioSource>().PlayOneShot(sndLatch);
	}

	void OnEnable () {
		startedMusic = false;
		fishInPlace = hornHonked = finished = false;
	}

	void Update () {
		// Only the first click after enabling fades the track in.
		if (!startedMusic && Input.GetMouseButtonDown(0)) {
			startedMusic = true;
			backingTrackObj.SendMessage("MsgFadeAudioIn");
		}
	}

	void OnDisable () {}
}
