// Stand-in for GOG Galaxy's Unity manager component: the first one awake initialises Galaxy (and
// signs the user in); destroying it shuts Galaxy down.
using UnityEngine;

public class GogGalaxyManager : MonoBehaviour
{
	static GogGalaxyManager instance;

	public static bool IsInitialized()
	{
		return instance != null;
	}

	void Awake()
	{
		if (instance != null)
			return;
		instance = this;
		Galaxy.Api.GalaxyInstance.Init();
	}

	void OnDestroy()
	{
		if (instance != this)
			return;
		instance = null;
		Galaxy.Api.GalaxyInstance.Shutdown();
	}
}
