using UnityEngine;

/// <summary>
/// The mobile pause page. PressResume is its resume button: the level's sound comes back up and
/// play goes on (EvtUnpause, EvtControlsEnabled). So far only what the cursor's build needs.
/// </summary>
public class PauseMenuMobile : MonoBehaviour
{
	public void PressResume()
	{
		PauseMenuBase pauseMenuBase = FindObjectOfType<PauseMenuBase>();
		if (null != pauseMenuBase)
		{
			pauseMenuBase.StartUnpauseAnim();
			pauseMenuBase.Unpause();
		}
		EventManager.Push(Events.EvtUnpause.ToString(), null);
		EventManager.Push(Events.EvtControlsEnabled.ToString(), null);
	}
}
