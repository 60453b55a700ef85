/*
 * Runs a zit button that MsgEnableZit arms and MsgDisableZit darkens. Once armed, Update waits
 * until Gnah's facing interpolator reaches about 2, then lights the zit after a random delay.
 * Clicking its own object forwards MsgClickZit to the constellations object when enabled and
 * MsgDenyClickZit when not.
 */
using UnityEngine;
using System.Collections;

public class BedroomZit : MonoBehaviour
{
	[SerializeField] private Transform mouseCursorXfm;
	[SerializeField] private Interpolator gnahFacingInterpolator;

	public GameObject constellations;
	public Material offFaceMaterial;
	public Material offSideMaterial;
	public Material onFaceMaterial;
	public Material onSideMaterial;
	
	TKTapRecognizer tkTapRec;
	bool zitEnabled;
	bool waitingForFacing;
	
	void MsgEnableZit()
	{
		zitEnabled = true;
		waitingForFacing  = true;
	}
	
	void MsgDisableZit()
	{
		zitEnabled = false;
		SetZitMaterial();
	}
	
	void MsgGrabbedWidget(GameObject obj)
	{
		if (obj == gameObject)
		{
			if (zitEnabled)
				StartCoroutine(ClickZit());
			else
				constellations.SendMessage("MsgDenyClickZit");
		}
	}
	
	void MsgReleasedWidget() 
	{}
	
	void GetEssentials()
	{}

	IEnumerator ClickZit()
	{
		constellations.SendMessage("MsgClickZit");
		// Shows a short press: the collider is disabled and the zit moves to local y 0.33 for 0.1
		// s, then both are restored. This also blocks further clicks during the press.
		gameObject.GetComponent<SphereCollider>().enabled = false;
		Vector3 basepos = gameObject.transform.localPosition;
		Vector3 pos = basepos;
		pos.y = 0.33f;
		gameObject.transform.localPosition = pos;
		yield return new WaitForSeconds(0.1f);
		gameObject.GetComponent<SphereCollider>().enabled = true;
		gameObject.transform.localPosition = basepos;
	}
	
	void SetZitMaterial()
	{
		foreach (Renderer r in gameObject.GetComponentsInChildren<Renderer>())
		{
			if (zitEnabled)
			{
				// Child renderers named "side" get the side material, and every other child gets
				// the face material.
				if (r.transform.name == "side")
					r.material = onSideMaterial;
				else
					r.material = onFaceMaterial;
			}
			else
			{
				if (r.transform.name == "side")
					r.material = offSideMaterial;
				else
					r.material = offFaceMaterial;
			}
		}
	}

	void OnEnable()
	{
		zitEnabled = false;
		SetZitMaterial();
		GetEssentials();
	}
	
	// If zit is enabled, wait until Gnah faces us and then light up
	void Update()
	{
		if (waitingForFacing)
		{
			float val = gnahFacingInterpolator.Value;
			// For example, a value of 1.8 gives |2 - 1.8| = 0.2, which passes; 1.7 gives 0.3, so
			// it keeps waiting.
			if (0.25f > Mathf.Abs(2 - val))
			{
				waitingForFacing = false;
				StartCoroutine(LightUp());
			}
		}
	}

	IEnumerator LightUp()
	{
		float time = Random.Range(0.1f, 1.5f);
		yield return new WaitForSeconds(time);
		// The material reflects zitEnabled at the end of the delay, so a MsgDisableZit that
		// arrives during the wait leaves the zit unlit.
		SetZitMaterial();
	}
}
