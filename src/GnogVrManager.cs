using UnityEngine;

/// <summary>
/// The game's VR settings, and the Oculus runtime's manager for the headsets that need it.
/// </summary>
public class GnogVrManager : MonoBehaviour
{
	public bool doVrCursorOffset;	// the player asked for the off-centre cursor, which sits at the depth of what it points at
	public bool allowDismountVr;	// VR carries on with the headset taken off

	private OVRManager ovrManager;

	/// <summary>
	/// Starts the Oculus runtime: an OVRManager on an object of its own that lives across scenes.
	/// Once there, later calls make no other.
	/// </summary>
	public void InstantiateOvrManager()
	{
		if (null == ovrManager)
			ovrManager = FindObjectOfType<OVRManager>();
		if (null == ovrManager)
		{
			ovrManager = new GameObject("OVRManager").AddComponent<OVRManager>();
			DontDestroyOnLoad(ovrManager.gameObject);
		}
	}
}
