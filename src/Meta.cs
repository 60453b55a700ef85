using UnityEngine;

/// <summary>
/// The root of the Meta prefab, which holds the game's managers (save system, level observer,
/// InControl's manager). It lives through scene loads, so the boot scene makes it only once.
/// </summary>
public class Meta : MonoBehaviour
{
	public enum RestartReason
	{
		None,
		FullWipe
	}

	// Why the game went back to the boot scene; set before the reload.
	public RestartReason restartReason = RestartReason.None;
	public GameObject pfbDratavexAnimatedLogo;
	public bool eraseEverythingInLogosAlways = false;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
