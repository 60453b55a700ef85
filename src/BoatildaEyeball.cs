/*
 * Drives an eyeball that hangs from a pivot like a damped pendulum and can be spun with the mouse.
 * A mouse press moves the two-state machine to Spinning and a release returns it to Idle. Only
 * Idle swings the pivot, while every frame decelerates the spin, turns the eyeball about local up
 * and sets the cranking loop's volume. BoatildaHorn and BoatildaMountedFish read SpinSpeed to
 * decide when to turn.
 */
using UnityEngine;

public class BoatildaEyeball : MonoBehaviour
{
	public Transform eyePivot;
	public Transform eyePivotReference;
	public Transform boatReference;

	public float gravity = 1;
	public float eyeMass = 1;
	public float rotationLimit = 35;
	public float swingDamp = 0.1f;
	float angularSpeed;

	public AudioClip sndGrab;
	public AudioClip sndRelease;
	public AudioSource srcEffects;
	public AudioSource srcCranking;
	float loopAudioMaxVol;

	public float dragMult = 1;
	public float dragLerp = 0.4f;
	public float spinMult = 1;
	public float spinDecel = 1;
	public float spinMaxSpeed = 10;

	/// <summary>
	/// The field defaults to Idle, the enum's first value.
	/// </summary>
	State state;
	enum State {
		Idle,
		Spinning,
	}

	Quaternion dragStartRotation;
	float startAngle;
	float dragAngle;

	float spinSpeed;

	void StartIdle () {
		state = State.Idle;
	}
	void UpdateIdle () {
		SwingEyeball();

		if (Input.GetMouseButtonDown(0)) {
			StartSpinning();
		}
	}

	void StartSpinning () {
		state = State.Spinning;
		spinSpeed = 0;
		srcEffects.PlayOneShot(sndGrab,0.5f);
	}
	void UpdateSpinning () {
		// Mouse movement accumulates into speed. SpinEyeball later in the same frame subtracts up
		// to spinDecel, so the speed only grows while the mouse moves faster than that.
		spinSpeed += spinMult * Input.GetAxis("mouse x");
		spinSpeed = Mathf.Clamp(spinSpeed,-spinMaxSpeed,spinMaxSpeed);

		if (Input.GetMouseButtonUp(0)) {
			StopSpinning();
			StartIdle();
		}
	}
	void StopSpinning () {
		srcEffects.PlayOneShot(sndRelease,0.5f);
	}

	public float SpinSpeed () {
		return spinSpeed;
	}

	void SwingEyeball () {
		Vector3 pivotSpaceAntiGrav = eyePivotReference.InverseTransformDirection(Vector3.down);
		float rotZ = Vector3.Angle(pivotSpaceAntiGrav,Vector3.down);
		if (0 < Vector3.Cross(pivotSpaceAntiGrav,Vector3.down).z) rotZ = -rotZ;
		float pivotAngle = eyePivot.transform.localRotation.eulerAngles.z;
		// Maps euler angles above 180 to a signed value, so 350 becomes -10.
		if (pivotAngle > rotationLimit && 180f < pivotAngle) pivotAngle -= 360;

		// With gravity 1, mass 1, rotZ 10 and pivotAngle 0, the torque adds 10 to angularSpeed. At
		// an angularSpeed of 10 with swingDamp 0.1, the damping subtracts 1.
		float torque = (rotZ - pivotAngle) * gravity * eyeMass;
		float dampForce = -angularSpeed * swingDamp;

		angularSpeed += torque + dampForce;

		// Past either limit the pivot is clamped to the limit and the speed is reversed at 80
		// percent, which makes it bounce.
		if (pivotAngle > rotationLimit + 0.01f) {
			eyePivot.transform.localRotation = Quaternion.Euler(0,180f,rotationLimit);
			angularSpeed = -angularSpeed * 0.8f;
		}

		else if (pivotAngle < -rotationLimit - 0.01f) {
			eyePivot.transform.localRotation = Quaternion.Euler(0,180f, -rotationLimit);
			angularSpeed = -angularSpeed *0.8f;
		}

		else eyePivot.transform.localRotation = Quaternion.Euler(0,180f, pivotAngle + angularSpeed);
	}

	void SpinEyeball () {
		if (0 < Mathf.Abs(spinSpeed)) {
			// Decelerates by a fixed step per frame, stopping at zero rather than passing it.
			spinSpeed -= Mathf.Sign(spinSpeed) * Mathf.Min(spinDecel, Mathf.Abs(spinSpeed));
			// While idle, a speed under 0.1 snaps to zero.
			if (state == State.Idle && 0.1f > Mathf.Abs(spinSpeed)) spinSpeed = 0;
		}
		// spinSpeed is applied as degrees per frame.
		transform.Rotate(Vector3.up,spinSpeed);
	}

	void AdjustAudio () {
		// A spin speed of 5 with a maximum of 10 gives half of loopAudioMaxVol.
		float prct = Mathf.Abs(spinSpeed) / spinMaxSpeed;
		srcCranking.volume = prct * loopAudioMaxVol;
	}

	void Awake () {
		// Parenting to eyePivot makes the pendulum swing carry the spinning eyeball with it.
		transform.parent = eyePivot;
		// The inspector volume is the maximum, read once, before any enable silences the loop.
		loopAudioMaxVol = srcCranking.volume;
	}

	void OnEnable () {
		angularSpeed = 0;
		srcCranking.volume = 0;
		// The loop stays silent until AdjustAudio raises its volume.
		srcCranking.Play();
	}

	void Update () {
		switch (state) {
			case State.Idle: UpdateIdle(); break;
			case State.Spinning: UpdateSpinning(); break;
		}
		SpinEyeball();
		AdjustAudio();
	}

	void OnDisable () {}
}
