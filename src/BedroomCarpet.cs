/*
 * raises and lowers the carpet with hysteresis on its interpolator, and lets the player push the
 * stick up to snap the lamp to a whole turn. Raise turns on the raised collider and turns off the
 * lowered and lamp colliders; Lower does the reverse.
 */
using UnityEngine;
using InControl;

/// <summary>
/// controls how the carpet affects the lamp bulb light
/// </summary>
public class BedroomCarpet : MonoBehaviour
{
	[SerializeField]
	GameObject affordanceObject;
	[SerializeField]
	Interpolator carpetInterpolator;
	[SerializeField]
	Collider raisedCollider;

	[SerializeField]
	Collider lowerdCollider;

	[SerializeField]
	Collider lampCollider;
	[SerializeField]
	Interpolator lampInterpolator;

	bool grabbed = false;
	bool raised = false;
	bool spunLamp = false;

	void MsgGrabbedWidget(GameObject obj)
	{
		// only a grab of the affordance counts, but any release drops a current grab.
		if(obj == affordanceObject)
		{
			Grab();
		}
	}
	void MsgReleasedWidget()
	{
		if(grabbed)
		{
			Release();
		}
	}

	void Grab()
	{
		grabbed = true;
	}

	void Release()
	{
		grabbed = false;
	}

	void Raise()
	{
		raised = true;
		raisedCollider.enabled = true;

		lowerdCollider.enabled = false;
		lampCollider.enabled = false;
	}

	void Lower()
	{
		raised = false;
		raisedCollider.enabled = false;

		lowerdCollider.enabled = true;
		lampCollider.enabled = true;

		// lowering again allows one more lamp snap.
		spunLamp = false;
	}

	void ReturnLampToStart()
	{
		spunLamp = true;
		var lampValue = lampInterpolator.Value;

		// rounds the lamp to the nearest whole value, with .5 going down: 2.7 goes to 3 and 2.5
		// goes to 2.
		var frac = lampValue - ((int)lampValue);
		var toGo = (0.5f < frac) ? Mathf.Ceil(lampValue) : Mathf.Floor(lampValue);

		lampInterpolator.GoTo(new SmoothingData(toGo, 0.1f, 0.0f), Smoothing.LowPass);
	}

	void Start()
	{
		raisedCollider.enabled = false;
	}

	void Update()
	{
		// raising needs more than 0.9 and lowering needs less than 0.1, so values in between keep
		// the current state.
		if(!raised && (0.9f < carpetInterpolator.Value))
		{
			Raise();
		}
		else if(raised && (0.1f > carpetInterpolator.Value))
		{
			Lower();
		}

		// stick pushed up while the lowered carpet is still grabbed
		if(!raised && grabbed && !spunLamp)
		{
			if((0.25f) < InputManager.ActiveDevice.LeftStickY.Value)
			{
				ReturnLampToStart();
			}
		}
	}
}
