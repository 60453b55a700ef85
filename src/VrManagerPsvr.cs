/*
 * Holds PlayStation VR settings, and Awake removes the component on any platform other than
 * PlayStation.
 */
using UnityEngine;
using UnityEngine.XR;

public class VrManagerPsvr : MonoBehaviour
{
	public bool switchModeOnHmdMount = false;
	public bool switchModeOnHmdDismount = false;
	public bool showPs4Controller = false;

	GameObject instPs4Controller;

	GnogVrManager vrBasic;

	#region from inspector
	[SerializeField] float renderScale = 1.4f;
	#endregion

	[SerializeField]
	bool showHmdViewOnMonitor = true;

	/// <summary>
	/// Plain field with a default of 4, not exposed in the inspector.
	/// </summary>
	int defaultAASettings = 4;

	// Use this for initialization
	void Awake()
	{
		if(!Gnog.Utility.IsPlayStation())
		{
			Destroy( this );
		}
	}
}
