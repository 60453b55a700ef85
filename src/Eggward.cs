using UnityEngine;

public class Eggward : MonoBehaviour
{
	public GameObject ltEye;
	public GameObject rtEye;
	public Transform eyeUp;
	public Transform eyeDn;
	GameObject grabbedEye;
	Vector3 grabOffset;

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
			// The offset keeps the eye from jumping to the cursor when grabbed.
			if (null != grabbedEye) grabOffset = grabbedEye.transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
		}
	}

	void DragEye () {
		// ScreenToWorldPoint uses the mouse z of 0, so for a perspective camera this maps to the
		// near plane.
		grabbedEye.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition) + grabOffset;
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
