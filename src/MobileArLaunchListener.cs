using UnityEngine;

/// <summary>
/// The mobile AR launch UI beside PauseMenuBase. Only the call PauseMenuBase makes is here, for
/// the cursor's build; what it shows comes with the menus work.
/// </summary>
public class MobileArLaunchListener : MonoBehaviour
{
	public void ResetUi()
	{
	}
}
