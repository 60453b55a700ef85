using UnityEngine;

/// <summary>
/// The mobile pause button's UI beside PauseMenuBase. Only the calls PauseMenuBase makes are here,
/// for the cursor's build; what they show comes with the menus work.
/// </summary>
public class MobilePauseMenuListener : MonoBehaviour
{
	public void SignalPauseEnd(bool resumed)
	{
	}

	public void ResetUi()
	{
	}
}
