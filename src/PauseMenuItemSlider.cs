using UnityEngine;
using InControl;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Setting slider driven by stick, keys, mouse drag or VR wand. Discrete mode steps through
/// numSettings positions between minVal and maxVal.
/// </summary>
public class PauseMenuItemSlider : ISettingItem {
	[System.Serializable]
	public class DiscreteOptions {
		/// <summary>
		/// Converts the marker onto discrete setting positions
		/// </summary>
		public int numSettings;
		/// <summary>
		/// Fraction of the remaining distance the marker covers each frame, so the easing speed
		/// depends on frame rate.
		/// </summary>
		public float discreteLerp = 0.4f;
	}
	[System.Serializable]
	public class ContinuousOptions {
		/// <summary>
		/// magnitude of movement when stick is pulled forward max
		/// </summary>
		public float stickMult;
	}
	/// <summary>
	/// Mode the slider is to employ
	/// </summary>
	public enum SliderMode {
		Discrete,
		Continuous
	}
	[SerializeField]
	private SliderMode mode;
	[SerializeField]
	private DiscreteOptions discreteOptions;
	[SerializeField]
	private ContinuousOptions continuousOptions;

	// cached menus
	[SerializeField]
	private PauseMenu pauseMenu;
	[SerializeField]
	private TitleScreenMenu titleMenu;

	/// Cached sounds, depends on which menu this slider is a part of
	private MenuSounds menuSounds;

	bool selected;
	bool discreteClicked;

	/// <summary>
	/// current value setting
	/// </summary>
	public float minVal;
	public float maxVal = 1.0f;
	public float currentValue;
	[SerializeField]
	private Transform xfmMarker;

	/// <summary>
	/// min position of the marker
	/// </summary>
	[SerializeField]
	private Transform xfmMinPos;

	/// <summary>
	/// max position of the marker
	/// </summary>
	[SerializeField]
	private Transform xfmMaxPos;

	/// <summary>
	/// Value offsets for discrete settings
	/// </summary>
	[SerializeField]
	private int discreteLevel = -1;
	/// <summary>
	/// Value step between discrete settings, set in Awake. With minVal 0, maxVal 1 and numSettings
	/// 5 it is 0.25, giving 0, 0.25, 0.5, 0.75 and 1. It needs numSettings above 1.
	/// </summary>
	float discreteOffsets;

	/// Cache our camera
	[SerializeField]
	private Camera cam;

	/// is this setting dirty, e.g. a change has been made
	bool isDirty;

	/// <summary>
	/// The item's page has been arrived on
	/// </summary>
	void MsgArriveOnPage() {
		isDirty = false;
	}

	/// <summary>
	/// The item has been selected
	/// </summary>
	void MsgSelect() {
		selected = true;
	}

	/// <summary>
	/// The item has been deselected
	/// </summary>
	void MsgDeselect() {
		selected = false;
	}

	// Is this setting dirty, e.g. has a change been made?
	public override bool IsDirty() {
		return isDirty;
	}
	// Clear the dirty flag
	public override void ClearDirty() {
		isDirty = false;
	}

	void UpdateContinuous() {
		float x = InputManager.ActiveDevice.LeftStickX.Value * continuousOptions.stickMult;

		isDirty = ( 0.01f < Mathf.Abs( x ) );
		
		// Stick input is added every frame without deltaTime scaling, then clamped to
		// minVal..maxVal.
		currentValue = Mathf.Clamp( currentValue + x, minVal, maxVal );
		// Linear map from value to marker position; minVal must differ from maxVal. With range
		// 0..1, a value of 0.25 puts the marker a quarter of the way from xfmMinPos.
		xfmMarker.position = xfmMinPos.position + ( xfmMaxPos.position - xfmMinPos.position ) * ( currentValue - minVal ) / ( maxVal - minVal );
    }
    void UpdateDiscrete() {
        float x = InputManager.ActiveDevice.LeftStickX.Value;
        // The stick must pass 0.75 to click and fall back below it before the next click, so one
        // push moves one step.
        float minAxis = DigitalInputChecks.selectionThresh;

        if ( discreteClicked ) {
            if( minAxis > Mathf.Abs( x ) ) {
                discreteClicked = false;
            }
        } else {

            if ( minAxis < Mathf.Abs( x ) ) {
                // Negative stick x means left.
                DoClick( 0.0f > x );
            } else if( DigitalInputChecks.PressedLeft() ) {
                DoClick( true );
            } else if( DigitalInputChecks.PressedRight() ) {
                DoClick( false );
            }
        }

        // lerp to position
        Vector3 desired = xfmMinPos.position + ( xfmMaxPos.position - xfmMinPos.position ) * ( currentValue - minVal ) / ( maxVal - minVal );

        xfmMarker.position = Vector3.Lerp( xfmMarker.position, desired, discreteOptions.discreteLerp );
	}
	
	void UpdatePointer() {
		// Mouse drag: while the marker is held, it steps toward the setting nearest the cursor.
		if( isHeld ) {
			// let go of the marker
			if( Input.GetMouseButtonUp( 0 ) ) {
				isHeld = false;
				return;
			}

			// where the mouse is along the slider, at the marker's depth
			float depth = xfmMarker.position.z - cam.transform.position.z;
			float mouseX = cam.ScreenToWorldPoint( Input.mousePosition + Vector3.forward * depth ).x;

			// find the discrete location nearest to the mouse
			int nDiscrete = 0;
			// Starts with a large distance so the first candidate always wins.
			float cur = 9999.0f;
			for( int i = 0; i < discreteOptions.numSettings; i++ ) {
				Vector3 step = ( xfmMaxPos.position - xfmMinPos.position ) / (float)(discreteOptions.numSettings - 1);
				float posX = ( xfmMinPos.position + (float)i * step ).x;

				if( Mathf.Abs( mouseX - posX ) < cur ) {
					nDiscrete = i;
					cur = Mathf.Abs( mouseX - posX );
				}
			}

			float newVal = minVal + nDiscrete * discreteOffsets;
			// Moves at most one step per frame, so a long drag walks over several frames.
			if( currentValue > newVal ) {
				// go left
				DoClick( true );
			} else if( currentValue < newVal ) {
				// go right
				DoClick( false );
			}
		} else if( Input.GetMouseButtonDown( 0 ) ) {
			// grab the marker when it is clicked
			Ray ray = cam.ScreenPointToRay( Input.mousePosition );
			RaycastHit rch;

			// Only the marker itself can be grabbed, and only when it is on the GUI layer and
			// tagged Interactive.
			if( UnityEngine.Physics.Raycast( ray, out rch, 1000.0f, LayerMask.GetMask( new string[] { "GUI" } ) )
				&& rch.transform == xfmMarker
				&& "Interactive" == rch.transform.tag ) {
				isHeld = true;
			}
		}

		// lerp marker to position
		Vector3 desired = xfmMinPos.position + ( xfmMaxPos.position - xfmMinPos.position ) * ( currentValue - minVal ) / ( maxVal - minVal );
		xfmMarker.position = Vector3.Lerp( xfmMarker.position, desired, discreteOptions.discreteLerp );
	}

	void UpdateWand() {
		// vrWand is found by the Start coroutine; until then wand input does nothing.
		if( null == vrWand ) {
			return;
		}
		
		// mobile nav
		if( Gnog.Utility.IsMobile() ) {
			if( OVRInput.GetDown( OVRInput.Button.DpadLeft, OVRInput.Controller.Active ) ) {
				DoClick( true );
			} else if( OVRInput.GetDown( OVRInput.Button.DpadRight, OVRInput.Controller.Active ) ) {
				DoClick( false );
			}
		}

		// actual selection stuff
		if( isHeld ) {
			if( vrWand.ActionButtonReleased() ) {
				// While the wand holds the marker, the menus are flagged as animating; the flag
				// clears on release.
				if( pauseMenu ) {
					pauseMenu.SetAnimating( false );
				}
				if( titleMenu ) {
					titleMenu.SetAnimating( false );
				}
				isHeld = false;
				return;
			} else {
				// move based on the ray cast to my plane
				Ray ray = new Ray( vrWand.transform.position, vrWand.transform.forward );
				float enter = 0.0f;
				vrWandPlane.Raycast( ray, out enter );
				
				Vector3 hitPoint = ray.GetPoint( enter );

				// iterate to find the closest discrete location
				int nDiscrete = 0;
				float cur = 9999.0f;
	            for( int i = 0; i < discreteOptions.numSettings; i++ ) {
	                Vector3 val = xfmMinPos.position + (float)i * 
	                    ( xfmMaxPos.position - xfmMinPos.position ) / 
	                    (float)(discreteOptions.numSettings - 1);

					float dist = Mathf.Abs( hitPoint.x - val.x );
					if( dist < cur ) {
						nDiscrete = i;
						cur = Mathf.Abs( hitPoint.x - val.x );
					}
	            }
			
				float newVal = minVal + nDiscrete * discreteOffsets; 
	            if( currentValue > newVal ) {
	                // go left
	                DoClick( true );
	            } else if( currentValue < newVal ) {
	                // go right
	                DoClick( false );
	            }
			}
		} else {
			if( vrWand.ActionButtonPressed() ) {
				if( pauseMenu ) {
					pauseMenu.SetAnimating( true );
				}
				if( titleMenu ) {
					titleMenu.SetAnimating( true );
				}
				isHeld = true;
			} else {
		        // thumbsticks!!  Because we are using an OVR controller, that's the x axis
				Vector2 ltpos = OVRInput.Get( OVRInput.Axis2D.PrimaryThumbstick, OVRInput.Controller.Active );
				Vector2 rtpos = OVRInput.Get( OVRInput.Axis2D.SecondaryThumbstick, OVRInput.Controller.Active );
				
				// Whichever thumbstick is pushed further drives the slider.
				Vector2 tpos = ltpos.sqrMagnitude > rtpos.sqrMagnitude ? ltpos : rtpos;
		        
		        if( moved ) {
		            // reset on recentre
		            if( 0.75f > tpos.sqrMagnitude ) {
		                moved = false;
		            }
		        } else {
		            if( -0.75f > tpos.x ) {
		                // left
		                moved = true;
		                DoClick( true );
		            } else if( 0.75f < tpos.x ) {
		                // right
		                moved = true;
		                DoClick( false );
		            }
		        }
			}
		}
		
		// lerp marker to position
		Vector3 desired = xfmMinPos.position + ( xfmMaxPos.position - xfmMinPos.position ) * ( currentValue - minVal ) / ( maxVal - minVal );
		xfmMarker.position = Vector3.Lerp( xfmMarker.position, desired, discreteOptions.discreteLerp );
	}

    /// <summary>
    /// What to do when a discrete option is clicked
    /// </summary>
    /// <param name="left">if set to <c>true</c> left.</param>
    void DoClick( bool left ) {
        // discreteClicked arms the stick latch in UpdateDiscrete. Every click marks the setting
        // dirty, even one at an end of the range.
        discreteClicked = true;
        isDirty = true;

        if( left ) {
            // go left
            if( 0 < discreteLevel ) {
                discreteLevel--;
            }
        } else {
            // go right
            if( discreteOptions.numSettings - 1 > discreteLevel ) {
                discreteLevel++;
            }
        }

        // With minVal 0 and a step of 0.25, level 3 gives 0.75.
        currentValue = minVal + discreteOffsets * discreteLevel;

        // sfx!!
        if( menuSounds.srcAudio ) {
            menuSounds.srcAudio.PlayOneShot(
                left ? menuSounds.sndClickSliderLt :
                       menuSounds.sndClickSliderRt
            );
        }
    }

	// public control
	public void SetCurrentValue( float v ) {
		currentValue = v;
		// Places the marker directly, with no easing.
		xfmMarker.position = xfmMinPos.position + ( xfmMaxPos.position - xfmMinPos.position ) * ( currentValue - minVal ) / ( maxVal - minVal );
		
		switch( mode ) {
		case SliderMode.Continuous:
			break;
		case SliderMode.Discrete:
			// Truncates: a value of 0.6 with a step of 0.25 gives level 2.
			discreteLevel = (int)( ( currentValue - minVal ) / discreteOffsets ); 
			break;
		}
	}

    void Awake() {
        // Either pauseMenu or titleMenu must be set, and pauseMenu wins if both are. With neither,
        // menuSounds stays unset.
        if( null == pauseMenu ) {
			if( null == titleMenu ) {
				Debug.Log( "Must specify a pause or title menu for " + this.name + "!" );
				return;
			}

			menuSounds = titleMenu.menuSounds;
        } else {
			menuSounds = pauseMenu.pauseSounds;
		}

		switch( mode ) {
		case SliderMode.Continuous:
			break;
		case SliderMode.Discrete:
			discreteOffsets = ( maxVal - minVal ) / ( (float)discreteOptions.numSettings - 1 );
			break;
		}
	}

	GenericVrWandControls vrWand;
	Plane vrWandPlane;
	bool isHeld;
	bool moved; // has the character been moved recently?  don't move again until recentered
	IEnumerator Start () {
		// Waits one frame so other objects finish their own setup first.
		yield return null; // give other objects enough time to be set up
		
		if( Gnog.Utility.GetVrEnabled() ) {
			// try to get the wand only once; it shouldn't change
			while( null == vrWand ) {
				yield return new WaitForSeconds( 0.5f );
				GenericVrWandControls[] allWands = FindObjectsOfType<GenericVrWandControls>();
				if( null != allWands ) {
					foreach( GenericVrWandControls wand in allWands ) {
						// right hand
						if( null != wand.GetComponent<TactileVrControls>() && wand.GetComponent<TactileVrControls>().Hand == VrHand.Right ) {
							vrWand = wand;
							break;
						}
						//oculus
						if( null != wand.GetComponent<OculusWandControls>() ) {
							vrWand = wand;
							break;
						}
					}
				}
			}
			
			// set up our destination plane
			vrWandPlane = new Plane( Vector3.back, xfmMarker.position ); // not card card.forward, because the marker should be the center of our input!
		}
		
		yield break;
	}
	
	// Update is called once per frame
	void Update () {

        if ( selected ) {
            switch( mode ) {
            case SliderMode.Continuous:
                UpdateContinuous();
                break;
            case SliderMode.Discrete:
				// With VR on, the wand replaces stick, keys and mouse input.
				if( Gnog.Utility.GetVrEnabled() ) {
					UpdateWand();
				} else {
                	UpdateDiscrete();
                	UpdatePointer();
				}
                break;
            }
		} else {
			// select me if we're over the right word
			Ray ray = cam.ScreenPointToRay( Input.mousePosition );
			RaycastHit rch;

			if ( UnityEngine.Physics.Raycast( ray, out rch, 1000.0f, LayerMask.GetMask( new string[] { "GUI" } ) ) 
				&& rch.transform == xfmMarker.transform 
				&& "Interactive" == rch.transform.tag ) { 
				GetComponent<PauseMenuItem>().Select(); 
			} 
		}
	}
}
