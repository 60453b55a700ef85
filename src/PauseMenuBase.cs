using UnityEngine;
using InControl;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

/// <summary>
/// Base pause menu controller; starts pause menus and sends messages to pause menu items,
/// pauses the game by setting the time scale, etc.
/// </summary>
public class PauseMenuBase : MonoBehaviour {
	/// <summary>
	/// enabled pause menu options, to allow certain buttons for certain levels
	/// </summary>
	[System.Serializable]
	public class EnabledLevels {
		/// <summary>
		/// "Demo bits" page is enabled, and some demos items
		/// </summary>
		public bool demoBitsEnabled;
		/// <summary>
		/// Debug item is enabled
		/// </summary>
		public bool debugEnabled;
		/// <summary>
		/// Resume item is enabled
		/// </summary>
		public bool resumeEnabled = true;
		/// <summary>
		/// Level select item is enabled
		/// </summary>
		public bool lvlSelectEnabled = true;
		/// <summary>
		/// Reset item is enabled
		/// </summary>
		public bool resetEnabled = true;
		/// <summary>
		/// Settings item is enabled
		/// </summary>
		public bool settingsEnabled = true;
		/// <summary>
		/// Credits item is enabled
		/// </summary>
		public bool creditsEnabled = true;
		/// <summary>
		/// Quit game item is enabled
		/// </summary>
		public bool quitEnabled = true;
	}
	/// <summary>
	/// Per-level flags for which pause menu entries are offered.
	/// </summary>
	public EnabledLevels enabledLevels;

	// cached level master
	private LevelMaster levelMaster;
	// The PauseMenu Object
	private GameObject pauseMenuObj;
	// Mobile pause prefab
	[SerializeField]
	private GameObject mobileCanvas;
	[SerializeField]
	private GameObject mobileArCanvas;

	/// mobile paths
	[HideInInspector]
	public GameObject pfbPause;
	public string strPfbPausePath = "Assets/Prefabs/Meta/PauseMobile.prefab";

	/// mobile settings paths
	[HideInInspector]
	public GameObject pfbTitleSettings;
	public string strPfbTitleSettingsPath = "Assets/Prefabs/Meta/TitleSettingsMobile.prefab";

	// mouse is enabled in this level
	public bool mouseEnabled;

	// Interpolator attached to pause object to fade out level volume
	Interpolator levelVolumeInterpolator;

	// cached level mixer
	private AudioMixer amxLevel;
	// cached level mixer master volume param
	private string amxMasterVolParam;

	// controls are disable, do not accept pause
	private bool disabled = false;
	// This game is paused
	private bool paused = false;
	// Time when the pause button was first pressed / start pausing
	private float pressPauseStartTime;
	// Pausing on standalone
	private bool holdingPause = false;

	// Pausing on mobile
	GameObject objMobilePause;
	public float maxPressTime = 0.5f;

	// flags for hiding console buttons that aren't desirable
	public bool allowResetField = true;
	public bool allowSettingsField = true;

	// lerp parameter for fading out level volume
	[SerializeField]
	private float levelVolLerpIn = 0.1f;
	// lerp parameter for fading in level volume
	[SerializeField]
	private float levelVolLerpOut = 0.1f;
	// minimum volume to hit when fading out (dB)
	[SerializeField]
	private float minVolumeDb = -10.0f;

	// Show hide controls based on this level
	void MsgControlsDisabled( bool recentre ) {
		// The recentre argument is ignored; any disable blocks pausing until MsgControlsEnabled
		// arrives.
		disabled = true;
	}

	// Show hide controls based on this level
	void MsgControlsEnabled() {
		disabled = false;
	}
	
	void MsgLevelReachedEndState() {
		// Once the level reaches its end state, pausing stays blocked until controls are enabled
		// again.
		disabled = true;
	}

	// Detect pausing on mobile
	public void PauseButtonClicked() {
		// Only mobile resumes through this button; on other platforms a press while paused does
		// nothing here.
		if( paused ) {
			// un-pausing
			if( Gnog.Utility.GetPlatformType() == PlatformType.Mobile ) {
				paused = false;
				objMobilePause.GetComponent<PauseMenuMobile>().PressResume();
				GetComponent<MobilePauseMenuListener>().SignalPauseEnd(true);
			}
		} else {
			// not paused
			if( !disabled && !pauseMenuObj ) {
				levelMaster = FindObjectOfType<LevelMaster>();
				
				// parent level will decide if we can pause
				if( levelMaster == null || !levelMaster.canPause ) {
					return;
				}

				Pause();
			}
		}
	}

    /// <summary>
    /// Walks the whole hierarchy below obj and skips null children.
    /// </summary>
    private void SetLayerRecursively(GameObject obj, int newLayer) {
        if(obj == null) {
            return;
        }

        obj.layer = newLayer;

        foreach( Transform child in obj.transform) {
            if( child == null ) {
                continue;
            }
            SetLayerRecursively(child.gameObject, newLayer);
        }
    }

	void UpdateConsole() {
		// Console pause: the press starts a hold, and the menu opens only on release within
		// maxPressTime. With 0.5 s, a release after 0.3 s pauses and a release after 0.7 s does
		// not.
		if( InputManager.ActiveDevice.CommandWasPressed || Input.GetKeyDown( KeyCode.Pause ) ) {
			// try pausing
			if( paused ) {
				return;
			}
			
			if( !disabled && !pauseMenuObj ) {
				// enable our pause menu prefab
				levelMaster = FindObjectOfType<LevelMaster>();
				
				// parent level will decide if we can pause
				if( levelMaster == null || !levelMaster.canPause ) {
					return;
				}
				
				// turn on holding the pause button.  until the button is released or this time expires, stay on pause menu
				holdingPause = true;
				pressPauseStartTime = Time.time;
			}
		}

		// detect pausing release
		if( holdingPause && !paused && InputManager.ActiveDevice.Command.WasReleased ) {
			// are we within the max hold time?
			if( Time.time - pressPauseStartTime < maxPressTime ) {
				// open the pause menu!!
				Pause();
			}
		}
	}
	
	void UpdateStandalone() {
		// Standalone pauses on the press itself, with no hold timing.
		if( DigitalInputChecks.PressedPause() ) {
			// try pausing
			if( paused ) {
				return;
			}
			
			if( !disabled && !pauseMenuObj ) {
				// enable our pause menu prefab
				levelMaster = FindObjectOfType<LevelMaster>();
				
				// parent level will decide if we can pause
				if( levelMaster == null || !levelMaster.canPause ) {
					return;
				}

				Pause ();
			}
		}
	}

	private void UpdateMobile() {
	}

	/// <summary>
	/// Pause the game!!  Load additional pause menu scene
	/// </summary>
	void Pause() {
		// Set first, so the input checks in Update stop re-pausing while the menu scene loads
		// asynchronously.
		paused = true;
		holdingPause = false;

		// Mobile loads no pause scene here.
		switch( Gnog.Utility.GetPlatformType() ) {
		case PlatformType.Mobile:
			// ios/android
			break;
		case PlatformType.Standalone:
        case PlatformType.PlayStation:
			// load pause menu scene
			SceneManager.LoadSceneAsync( "pauseMenu-standard", LoadSceneMode.Additive );
			break;
		}
		
		// set global volume down to nothing
		if( levelMaster ) {
			// The mixer is cached only when a LevelMaster was found. Update writes the volume only
			// after a mixer is cached.
			amxLevel = levelMaster.amxLevelMixer;
			amxMasterVolParam = levelMaster.masterVolParamName;
		}
		// Fades the level mixer's master volume toward minVolumeDb (default -10 dB), with low-pass
		// smoothing at the levelVolLerpIn rate.
		levelVolumeInterpolator.GoTo(
			new SmoothingData( minVolumeDb, levelVolLerpIn, 0.0f ),
			Smoothing.LowPass );
		
		// All pausing of wands in levels where there are VR controls
		GenericVrWandControls[] wands = FindObjectsOfType<GenericVrWandControls>();
		foreach( GenericVrWandControls wand in wands ) {
            // Wands go to the GUI layer while paused. Unpause sets them to Default, not to
            // whatever layer they had before.
            SetLayerRecursively( wand.gameObject, LayerMask.NameToLayer("GUI") );
		}
		
		// send messages to disable wand controls
		EventManager.Push( Events.EvtPause.ToString(), null );
		EventManager.Push( Events.EvtControlsDisabled.ToString(), new object[]{ true } );
	}

	public void StartUnpauseAnim() {
		// Fades back to 0 dB. Unpause does not touch the volume, so this call is what restores the
		// level sound.
		levelVolumeInterpolator.GoTo(
			new SmoothingData( 0.0f, levelVolLerpOut, 0.0f ),
			Smoothing.LowPass );
	}

	/// <summary>
	/// Unpause the game!  Get all back to work!
	/// </summary>
	public void Unpause() {
		// Pausing stays blocked until MsgControlsEnabled clears disabled; Unpause does not clear
		// it.
		paused = false;
		
		GenericVrWandControls[] wands = FindObjectsOfType<GenericVrWandControls>();
		foreach( GenericVrWandControls wand in wands ) {
            SetLayerRecursively( wand.gameObject, LayerMask.NameToLayer("Default") );
		}
	}

	/// <summary>
	/// Is this level paused?
	/// </summary>
	public bool IsPaused() {
		return paused;
	}

	/// <summary>
	/// Destroy all AR stuff, something isn't supported for some reason
	/// </summary>
	private void DestroyArStuff() {
		Destroy( mobileArCanvas );
		Destroy( GetComponent<MobileArLaunchListener>() );
	}

	/// <summary>
	/// Make sure that the pause menu doesn't hold anything funny for next time
	/// </summary>
	public void ResetAllUi() {
		// mobile
		MobilePauseMenuListener mobilePauseMenu = GetComponent<MobilePauseMenuListener>();
		MobileArLaunchListener mobileArMenu = GetComponent<MobileArLaunchListener>();
		
		// Awake may have destroyed either listener on this platform, hence the checks.
		if( mobilePauseMenu   ) { mobilePauseMenu.ResetUi(); }
		if( mobileArMenu      ) { mobileArMenu.ResetUi(); }
	}

	// Use this for initialization
	void Awake () {
		// get + initialize our interpolator
		levelVolumeInterpolator = gameObject.AddComponent<Interpolator>();
		levelVolumeInterpolator.description = "Level volume fade";
		objMobilePause = mobileCanvas; // the mobile pause page (PauseMenuMobile) is the mobile canvas

		// iOS/Andtoid AR kit show hide
		bool bAr = false;
		if( Gnog.Utility.IsIos() ) {
			bAr = true;
		} else if( Gnog.Utility.IsAndroid() ) {
			bAr = !Gnog.Utility.GetVrEnabled();
		}

		if( bAr ) {
			// check for ARKit support
			if( !IosArMeta.Instance.IsArKitSupported ) {
				DestroyArStuff();
			}
		} else {
			// Not iOS/Android, don't instantiate the mobile UI stuff
			Destroy( mobileCanvas );
			Destroy( GetComponent<Animator>() );
			Destroy( GetComponent<MobilePauseMenuListener>() );
			DestroyArStuff();
		}
		
		// Check for any other system messages that we care about
		Gnog.Utility.AddSendMessageComponent( gameObject, Events.EvtControlsDisabled );
		Gnog.Utility.AddSendMessageComponent( gameObject, Events.EvtControlsEnabled );
		Gnog.Utility.AddSendMessageComponent( gameObject, Events.EvtLevelReachedEndState );
	}

	// Update is called once per frame
	void Update () {
		// platform update
		switch( Gnog.Utility.GetPlatformType() ) {
		case PlatformType.Mobile:
			UpdateMobile();
			break;
        case PlatformType.PlayStation:
			UpdateConsole();
			break;
		case PlatformType.Standalone:
			UpdateStandalone();
			break;
		}

		// pausing volume lerp
		if( ( null != amxLevel ) && ( string.Empty != amxMasterVolParam ) ) {
			// The mixer is written only while a fade runs, so once a fade settles it keeps its
			// last value.
			if( levelVolumeInterpolator.Interpolating ) {
				amxLevel.SetFloat( amxMasterVolParam, levelVolumeInterpolator.Value );
			}
		}
	}
}
