using Gnog;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// One per level scene: which level it is, whether it may pause, its mixer and camera, and the
/// look and sound of the cursor in it. It starts the level once its scene is in play (pushing
/// EvtGnogLevelStarts, on which the cursor is spawned) unless another script does that, and
/// LevelHasStarted turns true when the level starts.
/// </summary>
public class LevelMaster : MonoBehaviour
{
	public GameLevel thisLevel;
	public bool canPause = true;			// the pause menu opens only if the level allows it
	public AudioMixer amxLevelMixer;		// the level's mixer, faded by the pause menu
	public string masterVolParamName;		// its exposed master volume, in dB
	public Camera levelCamera;
	public Color[] cursorColours = new Color[0];		// cycled over the cursor's rings
	public RuntimeAnimatorController cursorController;	// the cursor's animation for this level
	public AudioClip cursorSynthClip;		// the loop the cursor's movement plays

	[SerializeField]
	private bool startLevelOnLoad = true;	// off where another script starts the level (the carousel's intro, a menu)

	public bool LevelHasStarted { get; private set; }

	void MsgGnogLevelStarts()
	{
		LevelHasStarted = true;
	}

	void Awake()
	{
		Utility.AddSendMessageComponent(gameObject, Events.EvtGnogLevelStarts);
	}

	void Start()
	{
		if (startLevelOnLoad)
		{
			EventManager.Push(Events.EvtGnogLevelStarts.ToString(), null);
		}
	}
}
