/*
 * Tests the VR hands, wands and headset managers, the camera and scenery effects used in VR, and
 * the iOS AR anchoring and camera code. Each test sets the host's headset, platform or AR session
 * state, builds objects either inside a CursorLevel scene through its setUpWidget callback or with
 * EngineHost.Build, then runs frames or seconds and asserts on positions, cursor state and
 * components. Helpers hand their objects to the tests through instance fields: Hand fills head and
 * hand, TactileLevel fills level, and Ar fills meta, cam, target, anchor and shown. These helpers
 * must run before any assert that reads those fields. Input arrives through OVRInput's setters,
 * InputTracking poses, EngineHost axes and buttons, and UnityARSessionNativeInterface's plane,
 * hit-test and camera setters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XR;
using UnityEngine.XR.iOS;
using Xunit;

public class VrTests : EngineTest
{
	// The headset the host reports, with VR on.
	static void Headset(string model, string library)
	{
		// Sets every value the VR code is read from here: XR on, a present device, its model name,
		// the loaded XR library, and Touch controllers connected. Tests pair "Oculus Rift CV1" or
		// "Oculus Go" with Oculus, and "Vive MV" with OpenVR.
		XRSettings.enabled = true;
		XRDevice.SetPresent(true);
		XRDevice.SetModel(model);
		XRSettings.SetLoadedDeviceName(library);
		OVRInput.SetConnectedControllers(OVRInput.Controller.Touch);
	}

	/// <summary>
	/// Filled by Hand and read by the tests once the level has started.
	/// </summary>
	TactileVrControls hand;
	GenericFacingControls head;
	CursorLevel level;

	// The VR managers, a head and a right tactile hand as a level scene holds them (in a build).
	void Hand()
	{
		// The two managers share one object, as in a build. The head is the GenericFacingControls
		// that flips and swipes act on.
		new GameObject("VR", typeof(GnogVrManager), typeof(VrManagerStandalone));
		head = new GameObject("head").AddComponent<GenericFacingControls>();
		hand = NewHand(VrHand.Right);
	}

	/// <summary>
	/// Builds a tactile hand with the parts TactileVrControls reads by field name: a sphere
	/// collider, claw, laser and indicator objects, and the simple and Oculus root transforms.
	/// </summary>
	static TactileVrControls NewHand(VrHand side)
	{
		GameObject go = new GameObject("hand " + side, typeof(Animator));
		TactileVrControls hand = go.AddComponent<TactileVrControls>();
		go.AddComponent<GenericVrWandControls>().hand = side;
		EngineHost.SetField(hand, "colliderSphere", go.AddComponent<SphereCollider>());
		foreach (string part in new[] { "objClaw", "objLaser", "objIndicator", "xfmSimpleRoot", "xfmOculusRoot" })
		{
			GameObject child = new GameObject(part);
			child.transform.SetParent(go.transform, false);
			// Fields named with "obj" take the child GameObject and the others its Transform, so a
			// new part must follow the same prefix.
			EngineHost.SetField(hand, part, part.StartsWith("obj") ? (object)child : child.transform);
		}
		hand.xfmOculusTrigger = new GameObject("trigger").transform;
		hand.xfmOculusTrigger.SetParent(go.transform.Find("xfmOculusRoot"), false);
		// The trigger model sits under the Oculus root, and maxTriggerRot 30 is the angle the grab
		// test expects at a full pull.
		hand.maxTriggerRot = 30f;
		return hand;
	}

	void TactileLevel(System.Action more = null)
	{
		Headset("Oculus Rift CV1", "Oculus");
		// The hands and head are made in the level scene's callback, so they belong to the level
		// the spawner starts in; more adds extra objects to the same scene.
		level = CursorLevel.Start(RuntimePlatform.WindowsPlayer, w => { Hand(); more?.Invoke(); });
	}

	[Fact]
	public void TactileHandFollowsItsControllerAndGrabsAWidgetWithItsTrigger()
	{
		TactileLevel();
		// The right Touch is posed on the widget's collider at (1, 0, 5), and OnTriggerEnter is
		// sent by hand in place of a physics contact.
		OVRInput.SetControllerPose(OVRInput.Controller.RTouch, new Vector3(1f, 0f, 5f), Quaternion.identity);
		hand.SendMessage("OnTriggerEnter", level.widgetCollider.GetComponent<Collider>());
		// Within 0.2 seconds the hand must reach the pose and the cursor must switch to tactile
		// mode with the widget tracked.
		EngineHost.RunSeconds(0.2f);
		Assert.Equal(new Vector3(1f, 0f, 5f), hand.transform.position);
		Assert.True(CursorControls.InputMode.Tactile == level.cursor.Mode && level.widgetCollider == hand.TrackedObject);

		// A full index-trigger pull of 1 grabs the tracked widget and turns the trigger model to
		// maxTriggerRot, so 30 degrees on x.
		OVRInput.SetAxis1D(OVRInput.RawAxis1D.RIndexTrigger, 1f);
		EngineHost.RunFrame();
		Assert.True(level.cursor.Grabbing && hand.IsGrabbing);
		Assert.Same(level.widgetCollider, level.cursor.GetActiveObject());
		// The model's trigger turns with the pull.
		Assert.Equal(30f, hand.xfmOculusTrigger.localRotation.eulerAngles.x, 3);

		// Releasing the trigger to 0 must end both grabs in one frame, without errors.
		OVRInput.SetAxis1D(OVRInput.RawAxis1D.RIndexTrigger, 0f);
		EngineHost.RunFrame();
		Assert.False(level.cursor.Grabbing || hand.IsGrabbing);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TwoTactileHandsOnTwoWidgetsKeepTheLeftHandsWidgetHovered()
	{
		TactileVrControls left = null;
		GameObject other = null;
		Headset("Oculus Rift CV1", "Oculus");
		level = CursorLevel.Start(RuntimePlatform.WindowsPlayer, w =>
		{
			// The left hand is made before Hand. The second widget's collider stays at the origin,
			// away from the main one at (1, 0, 5).
			left = NewHand(VrHand.Left);
			Hand();
			other = new GameObject("other collider", typeof(BoxCollider)) { tag = "Interactive" };
			new GameObject("other").AddComponent<Widget>().colliderObject = other;
		});
		// The left hand touches the other widget first, then the right hand touches the main one.
		left.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
		hand.SendMessage("OnTriggerEnter", level.widgetCollider.GetComponent<Collider>());
		EngineHost.RunSeconds(0.2f);
		// The loop's increment runs a frame after each check, so the left hand's widget is checked
		// as hovered on 60 consecutive frames.
		for (int i = 0; i < 60; i++, EngineHost.RunFrame())
			Assert.Same(other, level.cursor.HoveredObject);
	}

	[Fact]
	public void TactileStickFlipsTheHeadOncePerPushAndAFlipDropsTheHandsTarget()
	{
		TactileLevel();
		// The flip event reaches the hand through a listener the scene places.
		Gnog.Utility.AddSendMessageComponent(hand.gameObject, Events.EvtGnogStartFlip);
		hand.SendMessage("OnTriggerEnter", level.widgetCollider.GetComponent<Collider>());
		// A push of 0.9 on x flips the head in one frame, and the flip event clears the hand's
		// tracked object.
		OVRInput.SetAxis2D(OVRInput.RawAxis2D.RThumbstick, new Vector2(0.9f, 0f));
		EngineHost.RunFrame();
		Assert.True(head.Flipping && null == hand.TrackedObject);
		// Held, the stick flips no more; let go and pushed back, it flips again.
		EngineHost.RunSeconds(3f);
		Assert.True(head.FacingBackground && !head.Flipping);
		// Dropping to 0.2 counts as letting go, so the push to -0.9 after it is a new push and
		// must start another flip.
		OVRInput.SetAxis2D(OVRInput.RawAxis2D.RThumbstick, new Vector2(0.2f, 0f));
		EngineHost.RunFrame();
		OVRInput.SetAxis2D(OVRInput.RawAxis2D.RThumbstick, new Vector2(-0.9f, 0f));
		EngineHost.RunFrame();
		Assert.True(head.Flipping);
	}

	[Fact]
	public void TactileHandGoesIdleWithoutTouchWakesOnFocusOrTouchAndPausesOnItsButton()
	{
		// An empty pauseMenu-standard scene is registered so that scene name exists when the pause
		// button is pressed.
		EngineHost.RegisterScene("pauseMenu-standard", () => { });
		TactileLevel(() => new GameObject("Pause").AddComponent<PauseMenuBase>());
		Animator anim = hand.GetComponent<Animator>();
		// With no touch, the hand is not idle at 4 seconds but is by 6, and the Animator's isIdle
		// bool follows it.
		EngineHost.RunSeconds(4f);
		Assert.False(hand.IsIdle);
		EngineHost.RunSeconds(2f);
		Assert.True(hand.IsIdle && anim.GetBool("isIdle"));
		// Regaining focus wakes the hand and clears isIdle at once, before any frame runs.
		EngineHost.SetApplicationFocus(true);
		Assert.False(hand.IsIdle || anim.GetBool("isIdle"));
		EngineHost.RunSeconds(6f);
		Assert.True(hand.IsIdle);
		// After idling again, resting the thumb on the thumb rest must wake the hand within 0.6
		// seconds.
		OVRInput.SetTouch(OVRInput.RawTouch.RThumbRest, true);
		EngineHost.RunSeconds(0.6f);
		Assert.False(hand.IsIdle || anim.GetBool("isIdle"));

		// Start pauses within two frames, and the hand is expected to show its laser while paused.
		OVRInput.SetButton(OVRInput.RawButton.Start, true);
		EngineHost.RunFrames(2);
		Assert.True(Object.FindObjectOfType<PauseMenuBase>().IsPaused());
		Assert.True(hand.transform.Find("objLaser").gameObject.activeSelf);
	}

	[Fact]
	public void ViveWandPointedAtThePlayPlaneMovesTheCursorAndItsTriggerGrabs()
	{
		Headset("Vive MV", "OpenVR");
		ViveWandControls wand = null;
		// The Vive wand carries its own GnogVrManager, and CursorLevel's spawner is left to make
		// the cursor.
		level = CursorLevel.Start(RuntimePlatform.WindowsPlayer, w => wand = new GameObject("wand", typeof(GnogVrManager)).AddComponent<ViveWandControls>());
		level.cursor.screenBounds = new Rect(-4f, 2f, 8f, 4f);
		// The ray from (0.5, 0, 0) along (0.5, 0.5, 5) reaches z 5 at t = 1, at (1, 0.5, 5). That
		// is where the cursor's x and y are expected, inside screenBounds, which runs from x -4 to
		// 4 and from y 2 to 6.
		InputTracking.SetLocalPose(XRNode.RightHand, new Vector3(0.5f, 0f, 0f), Quaternion.LookRotation(new Vector3(0.5f, 0.5f, 5f)));
		EngineHost.RunFrame();

		Assert.Equal(new Vector3(0.5f, 0f, 0f), wand.transform.position);
		Assert.Equal(1f, level.cursor.transform.position.x, 3);
		Assert.Equal(0.5f, level.cursor.transform.position.y, 3);

		// On the widget, the trigger pulled past its press point grabs it; let go, it releases.
		InputTracking.SetLocalPose(XRNode.RightHand, new Vector3(0.5f, 0f, 0f), Quaternion.LookRotation(new Vector3(-0.3f, 0f, 5f)));
		EngineHost.RunSeconds(0.5f);
		// A trigger of 0.5 is short of the press point and 0.9 is past it, so only the second
		// reading grabs.
		EngineHost.SetAxis("GnogVrTrigger", 0.5f);
		EngineHost.RunFrame();
		Assert.False(level.cursor.Grabbing);
		EngineHost.SetAxis("GnogVrTrigger", 0.9f);
		EngineHost.RunFrame();
		Assert.True(level.cursor.Grabbing);
		Assert.Same(level.widgetCollider, level.cursor.GetActiveObject());
		EngineHost.SetAxis("GnogVrTrigger", 0f);
		EngineHost.RunFrame();
		Assert.False(level.cursor.Grabbing);
	}

	// A stroke along x on the Vive's thumbpad: touched at from, slid to to (or lifted at once).
	static void Stroke(float from, float to, bool slide = true)
	{
		// Each phase gets its own frame, so the swipe detector sees the touch-down at from, the
		// slide to to, and the lift. With slide false, to is set in the same frame as the lift, so
		// the finger never moves while touched.
		EngineHost.SetAxis("GnogVrThumbpadX", from);
		EngineHost.SetButton("GnogVrThumbTouch", true);
		EngineHost.RunFrame();
		EngineHost.SetAxis("GnogVrThumbpadX", to);
		if (slide)
			EngineHost.RunFrame();
		EngineHost.SetButton("GnogVrThumbTouch", false);
		EngineHost.RunFrame();
	}

	[Fact]
	public void ThumbpadSwipeRightFlipsTheHeadsRightWithoutACarouselAndViveHandsFollowTheirControllers()
	{
		Headset("Vive MV", "OpenVR");
		TactileVrControls left = null;
		CursorLevel.Start(RuntimePlatform.WindowsPlayer, w => { left = NewHand(VrHand.Left); Hand(); new GameObject("swipes").AddComponent<ViveSwipeDetector>(); });
		// The Vive hands follow the left and right XR node poses, which the last assert of this
		// block checks.
		InputTracking.SetLocalPose(XRNode.LeftHand, new Vector3(-1f, 0f, 5f), Quaternion.identity);
		InputTracking.SetLocalPose(XRNode.RightHand, new Vector3(1f, 0f, 5f), Quaternion.identity);
		// A stroke from -0.5 to 0.5 is a right swipe; with no carousel in the scene it flips the
		// head.
		Stroke(-0.5f, 0.5f);
		EngineHost.RunFrame();
		Assert.True(head.Flipping);
		EngineHost.RunSeconds(3f);
		Assert.True(head.FacingBackground);
		Assert.Equal(4f, head.interpolator.Value, 3);	// the right of the face
		Assert.True(new Vector3(-1f, 0f, 5f) == left.transform.position && new Vector3(1f, 0f, 5f) == hand.transform.position);

		// Pad readings after the lift are not part of the next stroke: a short tap is no swipe.
		EngineHost.SetAxis("GnogVrThumbpadX", -0.6f);
		EngineHost.RunFrame();
		// This 0.4 to 0.4 tap moves nothing. If the stray -0.6 reading before it were taken as the
		// stroke's start, it would count as a 1.0 swipe and flip the head.
		Stroke(0.4f, 0.4f, false);
		EngineHost.RunFrame();
		Assert.False(head.Flipping);
	}

	// The level select's carousel of two heads: its right button turns a to b, its left b to a.
	static CarouselControlsAdvanced Carousel()
	{
		// Makes the level a LevelSelectCarousel with two heads. animations[0] is caused by Right
		// and turns a to b; animations[1] is caused by Left and turns b to a.
		Object.FindObjectOfType<LevelMaster>().thisLevel = GameLevel.LevelSelectCarousel;
		GameObject go = new GameObject("carousel");
		Animation anim = go.AddComponent<Animation>();
		CarouselControlsAdvanced c = go.AddComponent<CarouselControlsAdvanced>();
		c.heads = new[] { new GameObject("a").AddComponent<GenericFacingControls>(), new GameObject("b").AddComponent<GenericFacingControls>() };
		c.animations = new CarouselAnimation[2];
		for (int i = 0; i < 2; i++)
		{
			CarouselAnimation info = c.animations[i] = new CarouselAnimation();
			info.cause = 0 == i ? CarouselAnimation.CauseType.Right : CarouselAnimation.CauseType.Left;
			info.fromHead = c.heads[i];
			info.toHead = c.heads[1 - i];
			// Each half-second clip is named after its cause and added to the Animation under that
			// name, which is what IsPlaying looks up.
			info.clip = AnimationClip.Create(info.cause.ToString(), 0.5f, WrapMode.Once);
			anim.AddClip(info.clip, info.clip.name);
			info.playAnimations = info.blendAnimations = new AnimCompAndClip[0];
		}
		go.AddComponent<LevelSelectCarousel>();
		return c;
	}

	[Fact]
	public void TactileStickAndThumbpadSwipeTurnTheLevelSelectCarousel()
	{
		CarouselControlsAdvanced carousel = null;
		TactileLevel(() => { carousel = Carousel(); new GameObject("swipes").AddComponent<ViveSwipeDetector>(); });
		Animation anim = carousel.GetComponent<Animation>();
		// The stick push plays the Right clip. A second later the 0.5 second clip is over and
		// Rotating must be false.
		OVRInput.SetAxis2D(OVRInput.RawAxis2D.RThumbstick, new Vector2(0.9f, 0f));
		EngineHost.RunFrame();
		Assert.True(anim.IsPlaying("Right"));
		OVRInput.SetAxis2D(OVRInput.RawAxis2D.RThumbstick, Vector2.zero);
		EngineHost.RunSeconds(1f);
		Assert.False(carousel.Rotating);

		// A swipe to the right presses the carousel's left button.
		Stroke(-0.5f, 0.5f);
		Assert.True(anim.IsPlaying("Left"));
	}

	// An Oculus Go, worn or not, and the headset managers, on Android.
	static void MobileMeta(bool mounted)
	{
		// Runs on Android with an Oculus Go, worn or not. The mobile and PSVR managers share one
		// Meta object, and two frames let them start and react.
		EngineHost.SetPlatform(RuntimePlatform.Android);
		Headset("Oculus Go", "Oculus");
		OVRManager.SetHmdMounted(mounted);
		EngineHost.Build(() => new GameObject("Meta", typeof(GnogVrManager), typeof(VrManagerMobile), typeof(VrManagerPsvr)));
		EngineHost.RunFrames(2);
	}

	[Fact]
	public void MobileHeadsetTakenOffStopsTimeAndTheRefusedEntitlementQuits()
	{
		MobileMeta(true);
		// A worn Go is expected to add an OVRManager, log an error containing "NOT entitled", and
		// request a quit.
		Assert.True(EngineHost.QuitRequested && Object.FindObjectOfType<OVRManager>());
		Assert.Contains(EngineHost.Errors, e => e.Contains("NOT entitled"));
		// Taking the headset off sets timeScale to 0 and counts one confirm-quit request; putting
		// it back on restores 1.
		OVRManager.SetHmdMounted(false);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(1, OVRManager.ConfirmQuitRequests);
		OVRManager.SetHmdMounted(true);
		Assert.Equal(1f, Time.timeScale);
	}

	// On an Oculus Go the cursor's spawn makes the right-hand wand in the tracking space; its
	// trigger holds a pause-menu slider's marker and drags it to where the wand points.
	[Fact]
	public void OculusGoCursorSpawnMakesTheWandWhoseTriggerDragsASlider()
	{
		PauseMenuItemSlider slider = null;
		Transform tracking = null;
		Headset("Oculus Go", "Oculus");
		OVRManager.SetHmdMounted(true);
		level = CursorLevel.Start(RuntimePlatform.Android, w =>
		{
			// The main camera is moved under a tracking space, so the spawned wand can be checked
			// for the same parent.
			Camera.main.transform.SetParent(tracking = new GameObject("tracking space").transform);
			// doWandControllers is turned on for VrManagerMobile, and the cursor's spawn is
			// expected to make the right-hand wand from it.
			EngineHost.SetField(new GameObject("Meta", typeof(GnogVrManager)).AddComponent<VrManagerMobile>(), "doWandControllers", true);
			PauseMenu menu = new GameObject("menu").AddComponent<PauseMenu>();
			menu.enabled = false;
			menu.pauseSounds.srcAudio = menu.gameObject.AddComponent<AudioSource>();
			slider = new GameObject("slider").AddComponent<PauseMenuItemSlider>();
			Transform marker = new GameObject("marker").transform, min = new GameObject("min").transform, max = new GameObject("max").transform;
			// The slider runs from min at (0, 0, 5) to max at (4, 0, 5) with five settings, steps
			// of 0.25, which the expected 0.75 fits.
			marker.position = min.position = new Vector3(0f, 0f, 5f);
			max.position = new Vector3(4f, 0f, 5f);
			EngineHost.SetField(slider, "discreteOptions", new PauseMenuItemSlider.DiscreteOptions { numSettings = 5 });
			EngineHost.SetField(slider, "pauseMenu", menu);
			EngineHost.SetField(slider, "xfmMarker", marker);
			EngineHost.SetField(slider, "xfmMinPos", min);
			EngineHost.SetField(slider, "xfmMaxPos", max);
		});
		OculusWandControls wand = Object.FindObjectOfType<OculusWandControls>();
		Assert.Same(tracking, wand.transform.parent);
		Assert.Equal(VrHand.Right, wand.GetComponent<GenericVrWandControls>().hand);

		slider.SetCurrentValue(0.5f);
		slider.SendMessage("MsgSelect");
		EngineHost.RunSeconds(1f);
		// From the origin along (3, 0, 5), the ray meets z 5 at x 3. That is three quarters of the
		// way from min to max, so the held trigger moves the value from 0.5 to 0.75.
		OVRInput.SetControllerPose(OVRInput.Controller.RTouch, Vector3.zero, Quaternion.LookRotation(new Vector3(3f, 0f, 5f)));
		OVRInput.SetAxis1D(OVRInput.RawAxis1D.RIndexTrigger, 1f);
		EngineHost.RunFrames(3);
		Assert.Equal(0.75f, slider.currentValue);
		OVRInput.SetAxis1D(OVRInput.RawAxis1D.RIndexTrigger, 0f);
		EngineHost.RunFrame();
		// With the trigger released, pointing at x 4 must leave the value at 0.75.
		OVRInput.SetControllerPose(OVRInput.Controller.RTouch, Vector3.zero, Quaternion.LookRotation(new Vector3(4f, 0f, 5f)));
		EngineHost.RunFrames(3);
		Assert.Equal(0.75f, slider.currentValue);
	}

	[Fact]
	public void HeadsetManagersKeepToTheirPlatformsAndAnUnwornHeadsetTurnsVrOff()
	{
		// With the Go not worn, VR turns off, no quit is asked, and both the mobile and PSVR
		// managers are gone.
		MobileMeta(false);
		Assert.False(XRSettings.enabled);
		Assert.False(EngineHost.QuitRequested || Object.FindObjectOfType<VrManagerMobile>() || Object.FindObjectOfType<VrManagerPsvr>());

		// On PS4 the PSVR manager is expected to stay.
		EngineHost.SetPlatform(RuntimePlatform.PS4);
		EngineHost.Build(() => new GameObject("PSVR", typeof(VrManagerPsvr)));
		EngineHost.RunFrame();
		Assert.True(Object.FindObjectOfType<VrManagerPsvr>());
	}

	[Fact]
	public void CameraInsideAHeadFadesTheViewOutAndBackWhenItLeaves()
	{
		Collider camCollider = null;
		VrCameraInsideHeads inside = null;
		EngineHost.Build(() =>
		{
			camCollider = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.AddComponent<SphereCollider>();
			new GameObject("GnogSightCube", typeof(BoxCollider));
			inside = new GameObject("head").AddComponent<VrCameraInsideHeads>();
		});
		EngineHost.RunFrame();
		// CameraFadeFromScript is expected on the camera after one frame. Entering the head fades
		// its alpha to about 1 within a second, and leaving fades it back to about 0.
		CameraFadeFromScript fade = camCollider.GetComponent<CameraFadeFromScript>();
		inside.SendMessage("OnTriggerEnter", camCollider);
		EngineHost.RunSeconds(1f);
		Assert.InRange(fade.colour.a, 0.99f, 1f);
		inside.SendMessage("OnTriggerExit", camCollider);
		EngineHost.RunSeconds(1f);
		Assert.InRange(fade.colour.a, 0f, 0.01f);
	}

	[Fact]
	public void DecouplerHoldsSceneryApartInVrAndGivesItBackWhenVrGoesOff()
	{
		XRSettings.enabled = true;
		Transform root = null, bg = null, anim = null;
		EngineHost.Build(() =>
		{
			root = new GameObject("level").transform;
			(bg = new GameObject("bg").transform).SetParent(root);
			anim = new GameObject("anim").transform;
			VrBackgroundItemDecoupler d = new GameObject("decoupler").AddComponent<VrBackgroundItemDecoupler>();
			EngineHost.SetField(d, "spawnNewObject", true);
			EngineHost.SetField(d, "backgroundObjects", new[] { bg.gameObject });
			EngineHost.SetField(d, "animatedBackgroundObjects", new[] { anim.gameObject });
		});
		// With XR on, bg is moved under a BackgroundObjects parent during the Build, and the
		// animated object is put back at the origin each frame.
		Assert.Equal("BackgroundObjects", bg.parent.name);
		anim.position = Vector3.one;
		EngineHost.RunFrame();
		Assert.Equal(Vector3.zero, anim.position);

		// EvtVrDisabled returns bg to its level parent and stops holding anim, so anim keeps
		// Vector3.one.
		EventManager.Push(Events.EvtVrDisabled.ToString(), null);
		anim.position = Vector3.one;
		EngineHost.RunFrame();
		Assert.True(root == bg.parent && Vector3.one == anim.position);
	}

	[Fact]
	public void HeadInVrShrinksAlongItsFlipAndEndsAtItsOwnScale()
	{
		XRSettings.enabled = true;
		EngineHost.Build(() =>
		{
			head = new GameObject("head").AddComponent<GenericFacingControls>();
			// The scale curve goes from 1 to 0.5 and back to 1 over the flip, so six frames in, x
			// is between 0.5 and 0.95, and the flip must end back at scale one.
			EngineHost.SetField(head.gameObject.AddComponent<VrHeadAnimateOnFlip>(), "scaleProfile", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 0.5f), new Keyframe(1f, 1f)));
		});
		EngineHost.RunFrame();
		head.Flip(false);
		EngineHost.RunFrames(6);
		Assert.InRange(head.transform.localScale.x, 0.5f, 0.95f);
		EngineHost.RunSeconds(3f);
		Assert.True(!head.Flipping && Vector3.one == head.transform.localScale);
	}

	[Fact]
	public void DepthCheckPutsTheCursorDistanceCollidersOnTheCursorLayer()
	{
		// Layer 12 is named Cursor only for the check and unnamed afterwards.
		LayerMask.SetLayerName(12, "Cursor");
		GameObject a = new GameObject("VrCursorDist near", typeof(BoxCollider)), b = new GameObject("CursorDist far", typeof(BoxCollider)), wall = new GameObject("Wall", typeof(BoxCollider));
		a.tag = wall.tag = "Interactive";
		b.SetActive(false);
		VrCursorDepthCheck.CheckVrDepthColliders();
		LayerMask.SetLayerName(12, null);
		// Both CursorDist objects, the inactive one included, go to layer 12, and the near one
		// loses its Interactive tag; the Wall keeps layer 0 and its tag.
		Assert.Equal(new[] { 12, 12, 0 }, new[] { a.layer, b.layer, wall.layer });
		Assert.Equal(new[] { "Untagged", "Interactive" }, new[] { a.tag, wall.tag });
	}

	/// <summary>
	/// Filled by Ar and read by the AR tests.
	/// </summary>
	IosArMeta meta;
	Camera cam;
	Transform target;
	ARHitTestAndAnchorWithPivot anchor;
	GameObject shown;

	// An AR scene on iOS: the meta with its plane prefab, the camera under its session root, the
	// level (target) anchored through a pivot, and an object shown then.
	void Ar()
	{
		EngineHost.SetPlatform(RuntimePlatform.IPhonePlayer);
		// The plane prefab carries a BoxCollider, which the tests count to find plane objects;
		// FindObjectsOfType does not return the asset itself.
		GameObject planePrefab = EngineHost.BuildAsset(() => new GameObject("AR plane", typeof(BoxCollider)));
		EngineHost.Build(() =>
		{
			meta = new GameObject("Meta", typeof(GnogDebug)).AddComponent<IosArMeta>();
			meta.ArPlanePrefab = planePrefab;
			cam = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
			cam.transform.SetParent(new GameObject("AR root").transform);
			cam.transform.position = new Vector3(0f, 1.5f, -2f);
			target = new GameObject("level").transform;
			shown = new GameObject("shown");
			shown.SetActive(false);
			anchor = new GameObject("anchor").AddComponent<ARHitTestAndAnchorWithPivot>();
			anchor.m_Target = target;
			anchor.m_Pivot = new GameObject("pivot").transform;
			anchor.enableObjectsOnAutoAnchor = new[] { shown };
		});
		EngineHost.RunFrame();
	}

	// ARKit's transform of a pose at p in the engine's space.
	static Matrix4x4 At(Vector3 p)
	{
		// ARKit's space is right-handed, so z is negated: engine point (1, 0, 3) becomes a pose at
		// (1, 0, -3).
		return Matrix4x4.TRS(new Vector3(p.x, p.y, -p.z), Quaternion.identity, Vector3.one);
	}

	// The session finds a plane at p, extent x by z, then refines it.
	static void Report(string id, Vector3 p, float x, float z)
	{
		// Adding then updating reports a plane and then refines it; the extent is what sets the
		// plane object's scale.
		ARPlaneAnchor plane = new ARPlaneAnchor { identifier = id, transform = At(p), extent = new Vector3(x, 0f, z) };
		UnityARSessionNativeInterface.AddPlane(plane);
		UnityARSessionNativeInterface.UpdatePlane(plane);
	}

	[Fact]
	public void LargeArPlaneAnchorsTheLevelOnItAndGetsItsPlaneObject()
	{
		Ar();
		Vector3 at = new Vector3(1f, 0f, 3f);
		// A 2 by 1.5 plane is large enough to anchor. The level goes to its centre and turns about
		// the vertical: from the camera at (0, 1.5, -2) to (1, 0, 3) is (1, -1.5, 5), flattened to
		// (1, 0, 5).
		Report("floor", at, 2f, 1.5f);
		Assert.True(anchor.HasAnchored && shown.activeSelf);
		Assert.Equal(at, target.position);
		// The level turns about the vertical to face away from the camera.
		Assert.InRange((target.forward - new Vector3(1f, 0f, 5f).normalized).magnitude, 0f, 1e-4f);

		GnogArAnchorManager planes = meta.AnchorManager;
		Assert.True(planes.HasAnchored);
		// One plane object is made under the camera's AR root, with scale (2, 1, 1.5) from the
		// extent, and the AR centre is the plane's position.
		GameObject plane = Assert.Single(planes.GetCurrentPlaneAnchors()).gameObject;
		Assert.Same(cam.transform.parent, plane.transform.parent);
		Assert.Equal(new Vector3(2f, 1f, 1.5f), plane.transform.localScale);
		Assert.Equal(at, planes.GetArCentre());

		// An anchor destroyed before its plane came, as on leaving its scene, no longer answers the session.
		ARHitTestAndAnchorWithPivot gone = null;
		// This anchor starts and is destroyed before any plane is reported, so the table report
		// must leave its target at the origin.
		EngineHost.Build(() => { gone = new GameObject("gone").AddComponent<ARHitTestAndAnchorWithPivot>(); gone.m_Target = new GameObject("old level").transform; gone.m_Pivot = new GameObject("old pivot").transform; });
		EngineHost.RunFrame();
		Object.Destroy(gone.gameObject);
		EngineHost.RunFrame();
		Report("table", new Vector3(3f, 1f, 2f), 1f, 1f);
		Assert.Equal(Vector3.zero, gone.m_Target.position);
	}

	[Fact]
	public void ArAnchorsOnceOnALargePlaneAndPlaneObjectsFollowTheirPlanes()
	{
		Ar();
		// The 0.4 by 0.3 rug is too small to anchor. The floor anchors the level, and the table
		// that follows must not move it.
		Report("rug", new Vector3(0f, 0f, 1f), 0.4f, 0.3f);
		Assert.False(anchor.HasAnchored);
		Report("floor", new Vector3(0f, 0f, 2f), 1f, 1f);
		Report("table", new Vector3(3f, 1f, 2f), 1f, 1f);
		Assert.Equal(new Vector3(0f, 0f, 2f), target.position);

		// Plane objects: one per plane, moved and dropped with it, all dropped on starting over.
		GnogArAnchorManager planes = meta.AnchorManager;
		Assert.Equal(3, planes.GetCurrentPlaneAnchors().Count);
		// Updating the floor moves its plane object to (0, 0, 4), and removing the rug drops its
		// object, leaving two colliders.
		UnityARSessionNativeInterface.UpdatePlane(new ARPlaneAnchor { identifier = "floor", transform = At(new Vector3(0f, 0f, 4f)) });
		UnityARSessionNativeInterface.RemovePlane(new ARPlaneAnchor { identifier = "rug" });
		EngineHost.RunFrame();
		Assert.Equal(2, Object.FindObjectsOfType<BoxCollider>().Length);
		Assert.Contains(planes.GetCurrentPlaneAnchors(), p => new Vector3(0f, 0f, 4f) == p.gameObject.transform.localPosition);
		// Starting over removes every plane object and the anchored state, so the next report
		// makes a single new plane object.
		planes.RemoveAllPlanesAndStartOver();
		EngineHost.RunFrame();
		Assert.Empty(Object.FindObjectsOfType<BoxCollider>());
		Assert.False(planes.HasAnchored);
		Report("floor", Vector3.zero, 1f, 1f);
		Assert.Single(planes.GetCurrentPlaneAnchors());
	}

	[Fact]
	public void TwoFingerTapPlacesTheObjectOnTheFirstPlaneHit()
	{
		Ar();
		Transform placed = null;
		EngineHost.Build(() => new GameObject("tap").AddComponent<ARHitTestAndAnchor>().m_HitTransform = placed = new GameObject("placed").transform);
		// The first hit is a feature point and the second a horizontal plane. The placed object
		// must go to the plane's (0, 0, 3), skipping the feature point, and face forward.
		UnityARSessionNativeInterface.SetHitTestResults(
			new ARHitTestResult { type = ARHitTestResultType.ARHitTestResultTypeFeaturePoint, worldTransform = At(new Vector3(9f, 0f, 9f)) },
			new ARHitTestResult { type = ARHitTestResultType.ARHitTestResultTypeHorizontalPlane, worldTransform = At(new Vector3(0f, 0f, 3f)) });
		EngineHost.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began }, new Touch { fingerId = 1, phase = TouchPhase.Began });
		EngineHost.RunFrame();
		Assert.True(new Vector3(0f, 0f, 3f) == placed.position && Vector3.forward == placed.forward);
	}

	[Fact]
	public void ArCameraTakesTheSessionPoseAndTheArSceneClearsItsBackgrounds()
	{
		Ar();
		GameObject backdrop = null, setup = null;
		EngineHost.Build(() =>
		{
			backdrop = new GameObject("backdrop");
			EngineHost.SetField(backdrop.AddComponent<ArDestroyLevelBackgrounds>(), "objectsToDestroy", new List<GameObject> { backdrop });
			setup = new GameObject("AR setup");
			Transform recentre = setup.AddComponent<ArSceneSetup>().m_arSceneRecentrePoint = new GameObject("recentre").transform;
			recentre.position = new Vector3(0f, 0f, 2f);
			setup.AddComponent<GnogArCameraManager>().m_camera = cam;
		});
		// SceneRoot is taken from the recentre point's position, (0, 0, 2).
		Assert.Equal(new Vector3(0f, 0f, 2f), setup.GetComponent<GnogArCameraManager>().SceneRoot);
		Matrix4x4 projection = Matrix4x4.Perspective(50f, 0.5f, 0.1f, 9f);
		UnityARSessionNativeInterface.SetCameraProjection(projection);
		UnityARSessionNativeInterface.SetCameraPose(At(new Vector3(0f, 1f, 2f)));
		// After one frame the camera takes the session's pose and projection, and the AR root is
		// scaled by 3. ArDestroyLevelBackgrounds destroys the backdrop, and ArSceneSetup removes
		// itself while its object stays.
		EngineHost.RunFrame();

		Assert.Equal(new Vector3(0f, 1f, 2f), cam.transform.localPosition);
		Assert.Equal(projection, cam.projectionMatrix);
		Assert.True(3f * Vector3.one == cam.transform.parent.localScale && null == backdrop && null != setup && null == setup.GetComponent<ArSceneSetup>());
		// The camera keeps following the device.
		UnityARSessionNativeInterface.SetCameraPose(At(new Vector3(1f, 1f, 0f)));
		EngineHost.RunFrame();
		Assert.Equal(new Vector3(1f, 1f, 0f), cam.transform.localPosition);
	}

	[Fact]
	public void WithoutARKitRunningTheCameraKeepsItsPlaceAndProjection()
	{
		Ar();
		// With ARKit not running, GnogArCameraManager is expected to remove itself, and the camera
		// keeps its own position and projection despite the session pose.
		meta.IsArKitRunning = false;
		Matrix4x4 own = cam.projectionMatrix;
		UnityARSessionNativeInterface.SetCameraPose(At(new Vector3(0f, 1f, 2f)));
		EngineHost.Build(() => cam.gameObject.AddComponent<GnogArCameraManager>());
		EngineHost.RunFrame();

		Assert.Null(cam.GetComponent<GnogArCameraManager>());
		Assert.Equal(new Vector3(0f, 1.5f, -2f), cam.transform.position);
		Assert.Equal(own, cam.projectionMatrix);
	}
}
