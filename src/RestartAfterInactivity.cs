using UnityEngine;
using UnityEngine.SceneManagement;
using Gnog;

/// <summary>
/// Restarts at the first scene after the player has been idle for inactiveSecondsBeforeRestart
/// seconds. The idle timer runs only after the player has given input at least once.
/// </summary>
public class RestartAfterInactivity : MonoBehaviour
{
	float lastActivityTime;
	bool hasFirstInput;
	bool hasInput;
	[SerializeField] float inactiveSecondsBeforeRestart = 60;
	[SerializeField] float joystickThreshold = 0.05f;
	[SerializeField] float mouseThreshold = 0.5f;
	bool doChecking = true;

	/// <summary>
	/// Resets the idle clock on every level start, and the timer waits for input again. On the
	/// mobile title screen, checking is turned off, so that screen never triggers a restart on its own.
	/// </summary>
	void MsgGnogLevelStarts()
	{
		lastActivityTime = Time.time;

		TitleScreenMobile titleScreen = FindObjectOfType<TitleScreenMobile>();
		if (titleScreen)
		{
			doChecking = false;
			hasFirstInput = false;
		}
		else
		{
			doChecking = true;
			hasFirstInput = false;
		}
	}

	bool JoystickHasInput()
	{
		// Input counts only when a stick axis goes past the dead zone. With a threshold of 0.05, a
		// drift of 0.03 on either axis is ignored.
		return joystickThreshold < Mathf.Abs(InControl.InputManager.ActiveDevice.LeftStickX.Value) || joystickThreshold < Mathf.Abs(InControl.InputManager.ActiveDevice.LeftStickY.Value);
	}

	bool MouseHasInput()
	{
		return Input.anyKey || mouseThreshold < Mathf.Abs(Input.GetAxis("mouse x")) || mouseThreshold < Mathf.Abs(Input.GetAxis("mouse y"));
	}

	bool TouchHasInput()
	{
		return 0 < Input.touchCount;
	}

	bool VrWandHasInput()
	{
		return false;
	}

	// Use this for initialization
	void Start ()
	{
		lastActivityTime = Time.time;
		Utility.AddSendMessageComponent(gameObject, Events.EvtGnogLevelStarts);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (false == doChecking)
			return;

		hasInput = false;

		PlatformType platform = Utility.GetPlatformType();
		// A platform not listed here leaves hasInput false. The idle timer still runs for it once
		// first input has been seen.
		switch (platform)
		{
			case PlatformType.Mobile:
				hasInput |= TouchHasInput();
				break;

			case PlatformType.PlayStation:
				hasInput |= JoystickHasInput();
				break;

			case PlatformType.Standalone:
				hasInput |= JoystickHasInput() || MouseHasInput();
				break;
		}

		// While no input has been seen since the last restart or level start, idling never reloads
		// the scene again. This stops scene 0 from reloading itself over and over.
		if (false == hasFirstInput && false == hasInput)
			return;

		if (hasInput)
		{
			hasFirstInput = true;
			lastActivityTime = Time.time;
		} 
		else if (Time.time - lastActivityTime > inactiveSecondsBeforeRestart)
		{
			hasFirstInput = false;
			// Build index 0 is the first scene in the build settings.
			SceneManager.LoadSceneAsync(0);
		}
	}
}
