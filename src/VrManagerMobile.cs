/*
 * Sets up VR on mobile devices. Awake keeps the component only when the device is mobile, VR is
 * present, the model name contains "Oculus", and the headset is either worn or allowed to be taken
 * off. It then starts the Oculus setup, which creates the OVR manager, checks entitlement and
 * hooks the mount and unmount callbacks that freeze and resume game time. When the cursor spawned
 * message arrives, a right-hand wand may be spawned.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.XR;

public class VrManagerMobile : MonoBehaviour
{
	[SerializeField] bool doWandControllers;

	GnogVrManager vrBasic;

	PauseMenuBase pauseBase;
	GnogVrManager vrBase;

	bool prevHmdMounted = false;

	public bool Mounted { get; private set; }
	public MobileHmdType HmdType { get; private set; }

	#region custom GNOG events
	void MsgCursorSpawned()
	{
		SpawnWandPrefab();
	}
	#endregion
	
	#region implementation myfunctions
	void CallbackDismountHmd()
	{
		// Pause whenever the HMD isn't on.
		Mounted = false;
		// A time scale of 0 freezes time-scaled updates until CallbackMountHmd sets it back to 1.
		Time.timeScale = 0;

		OVRManager.PlatformUIConfirmQuit();
	}

	void CallbackMountHmd()
	{
		Mounted = true;
		Time.timeScale = 1;
	}

	void SpawnWandPrefab()
	{
		if( doWandControllers )
		{
			GnogVrManager vrMgr = GetComponent<GnogVrManager>();

			if( vrMgr )
			{
				string vrModel = XRSettings.loadedDeviceName;
				string deviceModel = XRDevice.model;

				// Oculus go type detected
				if( deviceModel.Contains( "Oculus" ) && !deviceModel.Contains( "Rift" ) )
				{
					HmdType = MobileHmdType.OculusGo;
				}
				else
				{
					HmdType = MobileHmdType.Unknown;

					Debug.LogError( "GNOG did not recognise VR device model (" + deviceModel + ")!" );
				}

				switch( HmdType )
				{
				case MobileHmdType.OculusGo:
					SpawnOculusWands( vrMgr );
					break;
				case MobileHmdType.Unknown:
					break;
				default:
					break;
				}
			}
		}
		else
		{
		}
	}

	/// <summary>
	/// One wand, in the right hand, in the tracking space that holds the main camera.
	/// </summary>
	void SpawnOculusWands( GnogVrManager vrMgr )
	{
		// The wand is parented with worldPositionStays false, so its identity local pose is kept
		// inside the tracking space of the camera's parent.
		GameObject wand = new GameObject( "Oculus wand" );
		wand.transform.SetParent( Camera.main.transform.parent, false );
		wand.AddComponent<OculusWandControls>();
		wand.AddComponent<GenericVrWandControls>().hand = VrHand.Right;
	}

	void CheckVrResetButtonStatus()
	{
	}

	IEnumerator DoOculusSetup()
	{
		var vrManager = FindObjectOfType<GnogVrManager>();
		vrManager.InstantiateOvrManager();

		// Waits one frame after creating the OVR manager before calling into the platform.
		yield return null;

		// Checks/asks if user has authorised this application to access Oculus
		Debug.Log("[GNOG] Oculus platform authenticating...");
		try
		{
			Oculus.Platform.Core.AsyncInitialize("YOUR_OCULUS_APP_ID");

			// Can't test this functionality without distributing this application
			Oculus.Platform.Entitlements.IsUserEntitledToApplication().OnComplete(CallbackOculusGetEntitlement);
		}
		catch(UnityException e)
		{
			Debug.LogError("[GNOG] Oculus platform failed to initialize due to exception:");
			Debug.LogException(e);
			UnityEngine.Application.Quit();
		}

		// These subscriptions follow the try/catch, so they are made whether or not initialization
		// threw.
		OVRManager.HMDMounted += CallbackMountHmd;
		OVRManager.HMDUnmounted += CallbackDismountHmd;
	}

	void CallbackOculusGetEntitlement(Oculus.Platform.Message msg)
	{
		// An error reply to the entitlement request quits the application.
		if(msg.IsError)
		{
			Debug.LogError("[Oculus] You are NOT entitled to use this app.");
			UnityEngine.Application.Quit();
		}
		else
		{
			Debug.Log("[Oculus] You are entitled to use this app.");
		}
	}
	#endregion

	void Awake()
	{
		if(!Gnog.Utility.IsMobile())
		{
			Destroy( this );
			return;
		}

		// Done before all other checks to enable mounting & dismounting
		bool vrPresent = Gnog.Utility.GetVrPresent();
		string vrModelName = Gnog.Utility.GetVrModel();

		if( !vrPresent )
		{
			Destroy( this );
			return;
		}
		else
		{
			if(vrModelName.Contains("Oculus"))
			{
				HmdType = MobileHmdType.OculusGo;
			}
			else
			{
				Debug.LogError("[GNOG] Unknown XR model name: " + vrModelName + ".");

				Destroy(this);
				return;
			}
		}

		vrBasic = GetComponent<GnogVrManager>();

		// The headset counts as mounted only when the device reports the user as present; any
		// other presence state counts as dismounted.
		Mounted = UserPresenceState.Present == XRDevice.userPresence;

		// With no headset on and dismounting not allowed, VR is switched off and the component
		// removed.
		if( !Mounted && !vrBasic.allowDismountVr )
		{
			Gnog.Utility.SetVrEnabled(false);
			Destroy(this);
			return;
		}

		switch( HmdType )
		{
		case MobileHmdType.GearVr:
			break;

		case MobileHmdType.OculusGo:
			StartCoroutine( DoOculusSetup() );
			break;

		default:
			break;
		}
	}

	void Start()
	{
		// Registers for the cursor spawned message, which leads to SpawnWandPrefab.
		Gnog.Utility.AddSendMessageComponent( gameObject, Events.EvtCursorSpawned );
	}

	void Update()
	{
		CheckVrResetButtonStatus();
	}
}
