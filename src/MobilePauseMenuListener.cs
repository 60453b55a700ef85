using UnityEngine;

/// <summary>
/// The mobile pause UI beside PauseMenuBase, on the object whose Animator plays it: the pause page
/// is shown (the Animator's "isPaused") once the game pauses, and goes when the pause ends.
/// </summary>
public class MobilePauseMenuListener : MonoBehaviour
{
	public const string ANIM_PARAM_PAUSED = "isPaused";

	private Animator animComp;
	private PauseMenuBase pauseMenuBase;
	private bool showing;

	/// <summary>
	/// The pause is over; resumed tells whether play goes on in this level. Either way the page
	/// goes.
	/// </summary>
	public void SignalPauseEnd(bool resumed)
	{
		showing = false;
		animComp.SetBool(ANIM_PARAM_PAUSED, false);
	}

	// Back to the unpaused look, for the next pause.
	public void ResetUi()
	{
		SignalPauseEnd(false);
	}

	void Awake()
	{
		animComp = GetComponent<Animator>();
		pauseMenuBase = GetComponent<PauseMenuBase>();
	}

	void Update()
	{
		if (!showing && pauseMenuBase.IsPaused())
		{
			showing = true;
			animComp.SetBool(ANIM_PARAM_PAUSED, true);
		}
	}
}
