using Gnog;
using UnityEngine;
using UnityEngine.XR.iOS;

/// <summary>
/// AR on iOS: whether the device can run ARKit, whether a session runs, the prefab of a detected
/// plane, and the manager of the session's planes, made when the session starts running. So far
/// only what the cursor's build needs.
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
}
