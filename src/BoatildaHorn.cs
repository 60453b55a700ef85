/*
 * A horn spins about local y while the eyeball pivot is tilted far to the negative side and the
 * eyeball spins fast enough. It then locks at y 0, and after that each click on it sends
 * MsgHornHonked to the Gnah object, which Boatilda handles.
 */
using UnityEngine;

public class BoatildaHorn : MonoBehaviour
{
	GameObject gnahObj;
	public Transform eyePivot;
	public BoatildaEyeball eyeball;
	public float enterZone = 0.2f;

	public float minEyeSpeed = 0.5f;
	public float headRotSpeed = 100;

	public AudioClip sndClickIntoPlace;

	bool locked;
	float rotLimit;

	// The level's head, which holds Boatilda.
	void GetEssentials () {
		gnahObj = GameObject.Find("Gnah");
	}

	void SpinHorn () {
		float lz = eyePivot.localRotation.eulerAngles.z;
		// With rotLimit 35 and enterZone 0.2, lz must lie between 180 and 332, a tilt past -28
		// degrees.
		if (360 - (1-enterZone) * rotLimit > lz && 180 < lz && Mathf.Abs(eyeball.SpinSpeed()) > minEyeSpeed) {
			transform.Rotate(0,headRotSpeed*Time.deltaTime,0);
		}
	}
	void LockInPlace () {
		locked = true;
		Vector3 rot = transform.localRotation.eulerAngles;
		rot.y = 0;
		transform.localRotation = Quaternion.Euler(rot);
		GetComponent<AudioSource>().PlayOneShot(sndClickIntoPlace);
	}

	// A click on the horn honks it.
	void CheckClick () {
		RaycastHit hit;
		// The ray must hit this object's own collider, because a hit on a child's collider
		// compares unequal.
		if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && gameObject == hit.transform.gameObject) {
			gnahObj.SendMessage("MsgHornHonked");
		}
	}

	void Awake () {
		// The limit is copied once, so later changes to the eyeball's value are not seen.
		rotLimit = eyeball.rotationLimit;
		locked = false;
		GetEssentials();
	}

	void OnEnable () {
	}

	void Update () {
		if (!locked) {
			SpinHorn();
			float ly = transform.localRotation.eulerAngles.y;
			// Locks on the first frame that y lies strictly between 0 and 180, then snaps y to 0.
			if (0 < ly && 180 > ly) {
				LockInPlace();
			}
		}
		if (locked && Input.GetMouseButtonDown(0)) {
			CheckClick();
		}
	}

	void OnDisable () {}
}
