using UnityEngine;

/// <summary>
/// The mobile AR launch UI beside PauseMenuBase, on the AR canvas: its prompt to start AR.
/// ResetUi puts the prompt away, so the next pause opens without it.
/// </summary>
public class MobileArLaunchListener : MonoBehaviour
{
	[SerializeField]
	private GameObject objLaunchPrompt;

	public void ResetUi()
	{
		if (objLaunchPrompt)
		{
			objLaunchPrompt.SetActive(false);
		}
	}
}
