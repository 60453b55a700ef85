/*
 * Each frame measures how far the pivot reference is tilted from world down about z. It maps that
 * signed angle to a spin value and sends it to the interpolator with low-pass smoothing. Awake
 * parents the chest to this transform.
 */
using UnityEngine;

public class BoatildaChestPivot : MonoBehaviour
{
	public Transform chest;
	public Transform chestPivotReference;
	public Transform boatReference;
	public Interpolator interpolator;

	public float rotationLimit = 17;
	public float swingDamp = 0.1f;
	public float friction = 1;
	public float frictionThreshold = 0.2f;

	void SwingChest () {
		Vector3 pivotSpaceAntiGrav = chestPivotReference.InverseTransformDirection(Vector3.down);
		float rotZ = Vector3.Angle(pivotSpaceAntiGrav,Vector3.down);
		// Vector3.Angle is unsigned, so the sign of the cross product's z picks the direction.
		if (0 < Vector3.Cross(pivotSpaceAntiGrav,Vector3.down).z) rotZ = -rotZ;
		float pivotAngle = transform.localRotation.eulerAngles.z;
		if (pivotAngle > rotationLimit && 180f < pivotAngle) pivotAngle -= 360;

		// With rotationLimit 17, a tilt of -17 gives 1, 0 gives 0.5 and 17 gives 0; tilts beyond
		// the limit fall outside 0 to 1.
		float spin = ( -rotZ + rotationLimit ) / (2 * rotationLimit);

		interpolator.GoTo(new SmoothingData(spin,0.01f,0),Smoothing.LowPass);
	}

	void Awake () {
		chest.parent = transform;
	}

	void OnEnable () {
	}

	void Update () {
		SwingChest();
	}
}
