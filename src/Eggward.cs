using UnityEngine;

public class Eggward : MonoBehaviour
{
	public GameObject ltEye;
	public GameObject rtEye;
	public Transform eyeUp;
	public Transform eyeDn;
	GameObject grabbedEye;
	Vector3 grabOffset;
	float grabDepth;

	public GameObject ltStairs;
	public GameObject rtStairs;

	public GameObject ltSwitch;
	public GameObject rtSwitch;

	public LayerMask playerInteractableMask;

	void CheckClick () {
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray,out hit,1000,playerInteractableMask)) {
			if (ltEye == hit.transform.gameObject) grabbedEye = ltEye;
			else if (rtEye == hit.transform.gameObject) grabbedEye = rtEye;
			else print("Grabbed " + hit.transform.name);
			// The offset keeps the eye from jumping to the cursor when grabbed; the cursor is taken at
			// the eye's depth from the camera.
			if (null != grabbedEye) {
				grabDepth = Camera.main.WorldToScreenPoint(grabbedEye.transform.position).z;
				grabOffset = grabbedEye.transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition + grabDepth * Vector3.forward);
			}
		}
	}

	void DragEye () {
		// At the grab's depth, so with a perspective camera the eye moves in its own plane.
		grabbedEye.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition + grabDepth * Vector3.forward) + grabOffset;
	}

	void Start () {
	}

	void Update () {
		if (Input.GetMouseButtonDown(0)) CheckClick();
		// The eye is released on button up, but dragged in that frame first.
		if (null != grabbedEye) {
			DragEye();
			if (Input.GetMouseButtonUp(0)) {
				grabbedEye = null;
			}
		}
	}
}
