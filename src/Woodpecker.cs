/*
 * Makes the bird peck: DoPecking plays the sound once and swings its local yaw 15 degrees back and
 * forth six times, each half-swing lasting peckTime. A peck starts from a tap whose ray from the
 * main camera hits this object, or from the intermittent event when doOccasionalPecking is set.
 * Level completion stops both triggers. OnEnable records the resting angles and registers the tap
 * recognizer that OnDisable removes.
 */
using System.Collections;
using UnityEngine;

public class Woodpecker : MonoBehaviour {
	public GameObject littleWorm;
	public AudioClip woodpeckerSound;
	public float peckTime = 0.05f;
	public float wormDelay = 0.25f;
	public bool doOccasionalPecking = false;

	bool pecking = true;
	Vector3 basicAngles;

	TKTapRecognizer tkTapRec;

	void SetupInputs() {
		tkTapRec = new TKTapRecognizer();
		tkTapRec.gestureRecognizedEvent += (r) => {
			CheckTapOnBird();
		};
		TouchKit.addGestureRecognizer(tkTapRec);
	}

	void EvtGnogLevelComplete() {
		pecking = false;
	}

	void EvtIntermittentAction() {
		// Either flag being false makes the intermittent event do nothing; pecks already running
		// still finish.
		if (!pecking || !doOccasionalPecking) {
			return;
		}

		// peck!
		StartCoroutine(DoPecking());
	}

	IEnumerator DoPecking() {
		GetComponent<AudioSource>().PlayOneShot(woodpeckerSound);

		// Every swing is built from basicAngles, not the current rotation, so overlapping pecks
		// still end at the resting pose; e.g. peckTime 0.05 gives 11 waits, about 0.55 s per peck.
		transform.localRotation = Quaternion.Euler(basicAngles.x, basicAngles.y - 15, basicAngles.z);
		yield return new WaitForSeconds(peckTime);
		transform.localRotation = Quaternion.Euler(basicAngles.x, basicAngles.y, basicAngles.z);
		yield return new WaitForSeconds(peckTime);

		transform.localRotation = Quaternion.Euler(basicAngles.x, basicAngles.y - 15, basicAngles.z);
		yield return new WaitForSeconds(peckTime);
		transform.localRotation = Quaternion.Euler(basicAngles.x, basicAngles.y, basicAngles.z);
		yield return new WaitForSeconds(peckTime);

		transform.localRotation = Quaternion.Euler(basicAngles.x, basicAngles.y - 15, basicAngles.z);
		yield return new WaitForSeconds(peckTime);
		transform.localRotation = Quaternion.Euler(basicAngles.x, basicAngles.y, basicAngles.z);
		yield return new WaitForSeconds(peckTime);

		transform.localRotation = Quaternion.Euler(basicAngles.x, basicAngles.y - 15, basicAngles.z);
		yield return new WaitForSeconds(peckTime);
		transform.localRotation = Quaternion.Euler(basicAngles.x, basicAngles.y, basicAngles.z);
		yield return new WaitForSeconds(peckTime);

		transform.localRotation = Quaternion.Euler(basicAngles.x, basicAngles.y - 15, basicAngles.z);
		yield return new WaitForSeconds(peckTime);
		transform.localRotation = Quaternion.Euler(basicAngles.x, basicAngles.y, basicAngles.z);
		yield return new WaitForSeconds(peckTime);

		transform.localRotation = Quaternion.Euler(basicAngles.x, basicAngles.y - 15, basicAngles.z);
		yield return new WaitForSeconds(peckTime);
		transform.localRotation = Quaternion.Euler(basicAngles.x, basicAngles.y, basicAngles.z);
	}

	/// <summary>
	/// A tap on this bird makes it peck, until the level completes.
	/// </summary>
	void CheckTapOnBird() {
		RaycastHit hit;
		// The conditions short-circuit, so no ray is cast once pecking is false, and only a hit
		// whose transform is this object starts a peck.
		if (pecking
			&& Physics.Raycast(Camera.main.ScreenPointToRay(tkTapRec.touchLocation()), out hit)
			&& gameObject == hit.transform.gameObject) {
			StartCoroutine(DoPecking());
		}
	}

	void OnEnable() {
		// Taken on each enable, so the resting pose is whatever rotation the bird has at that
		// moment.
		basicAngles = transform.localRotation.eulerAngles;
		// Each enable adds a tap recognizer, which the disable removes.
		SetupInputs();
	}

	void OnDisable() {
		TouchKit.removeGestureRecognizer(tkTapRec);
	}

	// Use this for initialization
	void Start () {
	
	}
}
