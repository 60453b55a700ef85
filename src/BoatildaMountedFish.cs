/*
 * Turns a mounted fish head about the chosen axis while the eyeball pivot is tilted past a
 * threshold and the eyeball spins fast enough. OnEnable first turns the head 180 degrees away.
 * Once the head is within 1 degree of desiredAngle it snaps there and sends MsgFishHeadInPlace to
 * the Gnah object.
 */
using UnityEngine;

public class BoatildaMountedFish : MonoBehaviour
{
	public Transform eyePivot;
	public BoatildaEyeball eyeball;
	public float enterZone = 0.1f;

	public float minEyeSpeed = 0.5f;
	public float headRotSpeed = 100;
	public float desiredAngle = 270;
	public Vector3 axis;

	public AudioClip sndClickIntoPlace;

	bool locked;
	float rotLimit;

	void SpinHead () {
		float lz = eyePivot.localRotation.eulerAngles.z;
		// Folding makes 327 read as 33, so a tilt to either side can pass. With rotLimit 35 and
		// enterZone 0.1, the tilt must exceed 31.5.
		if (270<lz)
			lz = 360 - lz;
		if ((1 - enterZone) * rotLimit < lz && 180 > lz && Mathf.Abs(eyeball.SpinSpeed()) > minEyeSpeed) {
			transform.Rotate(headRotSpeed*Time.deltaTime*axis,Space.Self);
		}
	}
	void LockInPlace () {
		locked = true;
		Vector3 rot = transform.localRotation.eulerAngles;
		rot.y = desiredAngle * axis.y;
		rot.z = desiredAngle * axis.z;
		transform.localRotation = Quaternion.Euler(rot);
		GetComponent<AudioSource>().PlayOneShot(sndClickIntoPlace);
		GameObject.Find("Gnah").SendMessage("MsgFishHeadInPlace");
	}

	void OnEnable () {
		locked = false;
		rotLimit = eyeball.rotationLimit;
		transform.localRotation = Quaternion.AngleAxis(180,axis) * transform.localRotation;
	}

	void Update () {
		if (!locked) {
			SpinHead();

			// With axis (0,0,1) this reads the euler z; with (0,1,0) it reads the euler y.
			float lz = transform.localRotation.eulerAngles.y * axis.y + transform.localRotation.eulerAngles.z * axis.z;
			if (1 >= Mathf.Abs(lz - desiredAngle)) {
				LockInPlace();
			}
		}
	}
}
