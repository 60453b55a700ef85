using Gnog;
using UnityEngine;
using UnityEngine.XR.iOS;

/// <summary>
/// AR on iOS: whether the device can run ARKit, whether a session runs, the prefab of a detected
/// plane, the manager of the session's planes (made when the session starts running), and the AR
/// camera's pose as it was last saved.
/// </summary>
public class IosArMeta : SingletonMonoBehaviour<IosArMeta>
{
	public GameObject ArPlanePrefab;

	private bool isArKitRunning;

	public bool IsArKitSupported
	{
		get { return Utility.IsIos(); }
	}

	public bool IsArKitRunning
	{
		get { return isArKitRunning; }
		set
		{
			isArKitRunning = value;
			if (value && null == AnchorManager)
			{
				AnchorManager = new GnogArAnchorManager();
			}
		}
	}

	public GnogArAnchorManager AnchorManager { get; private set; }

	public Vector3 ArCamPosition { get; private set; }
	public Quaternion ArCamRotation { get; private set; }

	/// <summary>
	/// Keeps the AR camera's world pose.
	/// </summary>
	public void SetArCamTransform(Transform xfm)
	{
		ArCamPosition = xfm.position;
		ArCamRotation = xfm.rotation;
	}
}
