using UnityEngine;

/// <summary>
/// The mobile pause page, on PauseMenuBase's mobile canvas (mobile loads no pause scene).
/// PressResume is its resume button: the level's sound comes back up and play goes on
/// (EvtUnpause, EvtControlsEnabled).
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
