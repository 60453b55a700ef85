/*
 * Debug helper. Awake registers a SendMessage hook for the flip-start event. Each press of Action2
 * on the active InControl device prints every interpolator's value and the active state of the two
 * left-wheel objects.
 */
using UnityEngine;
using System.Collections;
using InControl;

public class CabinMaster : MonoBehaviour
{
	[SerializeField] private Interpolator[] interps;

	[SerializeField] private GameObject objLtWheelDisabled;
	[SerializeField] private GameObject objLtWheelEnabled;

	void Awake()
	{
		Gnog.Utility.AddSendMessageComponent(gameObject, Events.EvtGnogStartFlip);
	}

	IEnumerator Start()
	{
		yield return null;
	}


	void Update()
	{
		if (InputManager.ActiveDevice.Action2.WasPressed)
		{
			string s = string.Empty;
			for(int i = 0; i < interps.Length; i++)
			{
				// For example, with two interpolators the line begins "0: 0.5, 1: 1, ".
				s += i + ": " + interps[i].Value + ", ";
			}
			s +=
				"lt wheel disabled: " + objLtWheelDisabled.activeInHierarchy + ", enabled hierarchy: " +
				objLtWheelEnabled.activeInHierarchy + ", enabled general: " + objLtWheelEnabled.activeSelf;
			
			MonoBehaviour.print(s);
		}
	}

}
