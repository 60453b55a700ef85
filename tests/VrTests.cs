using UnityEngine;
using UnityEngine.XR;
using UnityEngine.XR.iOS;
using Xunit;

public class VrTests : EngineTest
{
	// The headset the host reports, with VR on.
	static void Headset(string model, string library)
	{
		XRSettings.enabled = true;
		XRDevice.SetPresent(true);
		XRDevice.SetModel(model);
		XRSettings.SetLoadedDeviceName(library);
		OVRInput.SetConnectedControllers(OVRInput.Controller.Touch);
	}

	// The VR managers, a head and a tactile hand as a level scene holds them (inside a build).
	static TactileVrControls Hand(VrHand h, out GenericFacingControls head)
	{
		GameObject vr = new GameObject("VR");
		vr.AddComponent<GnogVrManager>();
		vr.AddComponent<VrManagerStandalone>();
		head = new GameObject("head").AddComponent<GenericFacingControls>();
		GameObject go = new GameObject("hand");
		go.AddComponent<Animator>();
		TactileVrControls hand = go.AddComponent<TactileVrControls>();
		go.AddComponent<GenericVrWandControls>().hand = h;
		EngineHost.SetField(hand, "colliderSphere", go.AddComponent<SphereCollider>());
		foreach (string part in new[] { "objClaw", "objLaser", "objIndicator", "xfmSimpleRoot", "xfmOculusRoot" })
		{
			GameObject child = new GameObject(part);
			child.transform.SetParent(go.transform, false);
			EngineHost.SetField(hand, part, part.StartsWith("obj") ? (object)child : child.transform);
		}
		hand.xfmOculusEye = new GameObject("eye").transform;
		hand.xfmOculusEye.SetParent(go.transform.Find("xfmOculusRoot"), false);
		hand.xfmOculusTrigger = new GameObject("trigger").transform;
		hand.xfmOculusTrigger.SetParent(go.transform.Find("xfmOculusRoot"), false);
		hand.maxTriggerRot = 30f;
		hand.thumbDisplacement = new Vector3(0.01f, 0.02f, 0f);
		return hand;
	}

	static CursorLevel TactileLevel(out TactileVrControls hand, out GenericFacingControls head)
	{
		Headset("Oculus Rift CV1", "Oculus");
		TactileVrControls h = null;
		GenericFacingControls g = null;
		CursorLevel level = CursorLevel.Start(RuntimePlatform.WindowsPlayer, w => h = Hand(VrHand.Right, out g));
		hand = h;
		head = g;
		return level;
	}

	[Fact]
	public void TactileHandFollowsItsControllerAndItsTriggerOverAWidgetGrabsIt()
	{
		CursorLevel level = TactileLevel(out TactileVrControls hand, out _);
		OVRInput.SetControllerPose(OVRInput.Controller.RTouch, new Vector3(1f, 0f, 5f), Quaternion.identity);
		hand.SendMessage("OnTriggerEnter", level.widgetCollider.GetComponent<Collider>());
		EngineHost.RunSeconds(0.2f);
		Assert.Equal(new Vector3(1f, 0f, 5f), hand.transform.position);
		Assert.Equal(CursorControls.InputMode.Tactile, level.cursor.Mode);
		Assert.Same(level.widgetCollider, hand.TrackedObject);

		OVRInput.SetAxis1D(OVRInput.RawAxis1D.RIndexTrigger, 1f);
		EngineHost.RunFrame();
		Assert.True(level.cursor.Grabbing);
		Assert.Same(level.widgetCollider, level.cursor.GetActiveObject());
		Assert.True(hand.IsGrabbing);
		// The model's trigger turns with the pull; the right hand's model is mirrored.
		Assert.Equal(30f, hand.xfmOculusTrigger.localRotation.eulerAngles.x, 3);
		Assert.Equal(-1f, hand.transform.Find("xfmOculusRoot").localScale.x);

		OVRInput.SetAxis1D(OVRInput.RawAxis1D.RIndexTrigger, 0f);
		EngineHost.RunFrame();
		Assert.False(level.cursor.Grabbing);
		Assert.False(hand.IsGrabbing);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TactileThumbstickFlipsTheHeadOncePerPushAndAFlipDropsTheHandsTarget()
	{
		CursorLevel level = TactileLevel(out TactileVrControls hand, out GenericFacingControls head);
		// The flip event reaches the hand through a listener the scene places.
		Gnog.Utility.AddSendMessageComponent(hand.gameObject, Events.EvtGnogStartFlip);
		hand.SendMessage("OnTriggerEnter", level.widgetCollider.GetComponent<Collider>());
		OVRInput.SetAxis2D(OVRInput.RawAxis2D.RThumbstick, new Vector2(0.9f, 0f));
		EngineHost.RunFrame();
		Assert.True(head.Flipping);
		Assert.Null(hand.TrackedObject);

		EngineHost.RunSeconds(3f);
		Assert.False(head.Flipping);
		Assert.True(head.FacingBackground);
		OVRInput.SetAxis2D(OVRInput.RawAxis2D.RThumbstick, new Vector2(0.2f, 0f));
		EngineHost.RunFrame();
		OVRInput.SetAxis2D(OVRInput.RawAxis2D.RThumbstick, new Vector2(-0.9f, 0f));
		EngineHost.RunFrame();
		Assert.True(head.Flipping);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TactilePauseButtonPausesAndShowsTheLaser()
	{
		EngineHost.RegisterScene("pauseMenu-standard", () => { });
		CursorLevel level = TactileLevel(out TactileVrControls hand, out _);
		PauseMenuBase pause = null;
		EngineHost.Build(() => pause = new GameObject("Pause").AddComponent<PauseMenuBase>());
		EngineHost.RunFrame();
		OVRInput.SetButton(OVRInput.RawButton.Start, true);
		EngineHost.RunFrames(2);

		Assert.True(pause.IsPaused());
		Assert.False(hand.transform.Find("objClaw").gameObject.activeSelf);
		Assert.True(hand.transform.Find("objLaser").gameObject.activeSelf);
	}

	[Fact]
	public void TactileHandGoesIdleWithoutTouchAndWakesOnTouch()
	{
		TactileLevel(out TactileVrControls hand, out _);
		Animator anim = hand.GetComponent<Animator>();
		EngineHost.RunSeconds(4f);
		Assert.False(hand.IsIdle);
		EngineHost.RunSeconds(2f);
		Assert.True(hand.IsIdle);
		Assert.True(anim.GetBool("isIdle"));

		OVRInput.SetTouch(OVRInput.RawTouch.RThumbRest, true);
		EngineHost.RunSeconds(0.6f);
		Assert.False(hand.IsIdle);
		Assert.False(anim.GetBool("isIdle"));
	}

	[Fact]
	public void ViveWandPointedAtAPointOnThePlayPlaneMovesTheCursorThere()
	{
		Headset("Vive MV", "OpenVR");
		ViveWandControls wand = null;
		CursorLevel level = CursorLevel.Start(RuntimePlatform.WindowsPlayer, w =>
		{
			new GameObject("VR").AddComponent<GnogVrManager>();
			wand = new GameObject("wand").AddComponent<ViveWandControls>();
		});
		level.cursor.screenBounds = new Rect(-4f, 2f, 8f, 4f);
		InputTracking.SetLocalPose(XRNode.RightHand, new Vector3(0.5f, 0f, 0f), Quaternion.LookRotation(new Vector3(0.5f, 0.5f, 5f)));
		EngineHost.RunFrame();

		Assert.Equal(CursorControls.InputMode.Pointer, level.cursor.Mode);
		Assert.Equal(new Vector3(0.5f, 0f, 0f), wand.transform.position);
		Assert.Equal(1f, level.cursor.transform.position.x, 3);
		Assert.Equal(0.5f, level.cursor.transform.position.y, 3);
	}

	// A thumbpad stroke along x on the Vive: touch at from, slide to to, lift.
	static void Stroke(float from, float to)
	{
		EngineHost.SetAxis("GnogVrThumbpadX", from);
		EngineHost.SetButton("GnogVrThumbTouch", true);
		EngineHost.RunFrame();
		EngineHost.SetAxis("GnogVrThumbpadX", to);
		EngineHost.RunFrame();
		EngineHost.SetButton("GnogVrThumbTouch", false);
		EngineHost.RunFrame();
	}

	[Fact]
	public void ThumbpadSwipeRightFlipsTheHeadsRightWithoutACarousel()
	{
		Headset("Vive MV", "OpenVR");
		GenericFacingControls head = null;
		CursorLevel.Start(RuntimePlatform.WindowsPlayer, w =>
		{
			Hand(VrHand.Right, out head);
			new GameObject("swipes").AddComponent<ViveSwipeDetector>();
		});
		Stroke(-0.5f, 0.5f);
		EngineHost.RunFrame();
		Assert.True(head.Flipping);
		EngineHost.RunSeconds(3f);
		Assert.True(head.FacingBackground);
		// Flipping right from the face heads for the value 4.
		Assert.Equal(4f, head.interpolator.Value, 3);

		// Pad readings after the lift are not part of the next stroke: a short tap is no swipe.
		EngineHost.SetAxis("GnogVrThumbpadX", -0.6f);
		EngineHost.RunFrame();
		EngineHost.SetAxis("GnogVrThumbpadX", 0.4f);
		EngineHost.SetButton("GnogVrThumbTouch", true);
		EngineHost.RunFrame();
		EngineHost.SetButton("GnogVrThumbTouch", false);
		EngineHost.RunFrames(2);
		Assert.False(head.Flipping);
	}

	static void MobileHeadset(bool mounted)
	{
		EngineHost.SetPlatform(RuntimePlatform.Android);
		Headset("Oculus Go", "Oculus");
		OVRManager.SetHmdMounted(mounted);
	}

	[Fact]
	public void MobileHeadsetTakenOffStopsTimeAndTheRefusedEntitlementQuits()
	{
		MobileHeadset(true);
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("Meta");
			go.AddComponent<GnogVrManager>();
			go.AddComponent<VrManagerMobile>();
		});
		EngineHost.RunFrames(2);
		Assert.NotNull(Object.FindObjectOfType<OVRManager>());
		Assert.True(EngineHost.QuitRequested);
		Assert.Contains(EngineHost.Errors, e => e.Contains("NOT entitled"));

		OVRManager.SetHmdMounted(false);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(1, OVRManager.ConfirmQuitRequests);
		OVRManager.SetHmdMounted(true);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void HeadsetManagersKeepToTheirPlatformsAndAnUnwornHeadsetTurnsVrOff()
	{
		MobileHeadset(false);
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("Meta");
			go.AddComponent<GnogVrManager>();
			go.AddComponent<VrManagerMobile>();
			go.AddComponent<VrManagerPsvr>();
		});
		EngineHost.RunFrame();
		Assert.False(XRSettings.enabled);
		Assert.Null(Object.FindObjectOfType<VrManagerMobile>());
		Assert.Null(Object.FindObjectOfType<VrManagerPsvr>());
		Assert.False(EngineHost.QuitRequested);

		EngineHost.SetPlatform(RuntimePlatform.PS4);
		EngineHost.Build(() => new GameObject("PSVR").AddComponent<VrManagerPsvr>());
		EngineHost.RunFrame();
		Assert.NotNull(Object.FindObjectOfType<VrManagerPsvr>());
	}

	[Fact]
	public void CameraInsideAHeadFadesTheViewOutAndBackWhenItLeaves()
	{
		Collider camCollider = null, cube = null;
		VrCameraInsideHeads head = null;
		EngineHost.Build(() =>
		{
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			camCollider = cam.AddComponent<SphereCollider>();
			cube = new GameObject("GnogSightCube").AddComponent<BoxCollider>();
			head = new GameObject("head").AddComponent<VrCameraInsideHeads>();
		});
		EngineHost.RunFrame();
		CameraFadeFromScript fade = camCollider.GetComponent<CameraFadeFromScript>();
		head.SendMessage("OnTriggerEnter", cube);
		EngineHost.RunSeconds(1f);
		Assert.Equal(0f, fade.colour.a);

		head.SendMessage("OnTriggerEnter", camCollider);
		EngineHost.RunSeconds(1f);
		Assert.InRange(fade.colour.a, 0.99f, 1f);
		head.SendMessage("OnTriggerExit", camCollider);
		EngineHost.RunSeconds(1f);
		Assert.InRange(fade.colour.a, 0f, 0.01f);
	}

	[Fact]
	public void BackgroundDecouplerHoldsSceneryApartInVrAndGivesItBackWhenVrGoesOff()
	{
		XRSettings.enabled = true;
		GameObject level = null, bg = null, anim = null;
		EngineHost.Build(() =>
		{
			level = new GameObject("level");
			bg = new GameObject("bg");
			bg.transform.SetParent(level.transform);
			anim = new GameObject("anim");
			anim.transform.position = Vector3.up;
			VrBackgroundItemDecoupler d = new GameObject("decoupler").AddComponent<VrBackgroundItemDecoupler>();
			EngineHost.SetField(d, "spawnNewObject", true);
			EngineHost.SetField(d, "backgroundObjects", new[] { bg });
			EngineHost.SetField(d, "animatedBackgroundObjects", new[] { anim });
		});
		Assert.Equal("BackgroundObjects", bg.transform.parent.name);
		anim.transform.position = new Vector3(5f, 5f, 5f);
		EngineHost.RunFrame();
		Assert.Equal(Vector3.up, anim.transform.position);

		EventManager.Push(Events.EvtVrDisabled.ToString(), null);
		anim.transform.position = new Vector3(5f, 5f, 5f);
		EngineHost.RunFrame();
		Assert.Same(level.transform, bg.transform.parent);
		Assert.Equal(new Vector3(5f, 5f, 5f), anim.transform.position);
	}

	[Fact]
	public void HeadInVrShrinksAlongItsFlipAndEndsAtItsOwnScale()
	{
		XRSettings.enabled = true;
		GenericFacingControls head = null;
		EngineHost.Build(() =>
		{
			head = new GameObject("head").AddComponent<GenericFacingControls>();
			VrHeadAnimateOnFlip anim = head.gameObject.AddComponent<VrHeadAnimateOnFlip>();
			EngineHost.SetField(anim, "scaleProfile", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 0.5f), new Keyframe(1f, 1f)));
		});
		EngineHost.RunFrame();
		head.Flip(false);
		EngineHost.RunFrames(6);
		Assert.InRange(head.transform.localScale.x, 0.5f, 0.95f);
		EngineHost.RunSeconds(3f);
		Assert.False(head.Flipping);
		Assert.Equal(Vector3.one, head.transform.localScale);
	}

	[Fact]
	public void DepthCheckPutsTheCursorDistanceCollidersOnTheCursorLayer()
	{
		LayerMask.SetLayerName(12, "Cursor");
		BoxCollider a = null, b = null, other = null;
		EngineHost.Build(() =>
		{
			a = new GameObject("VrCursorDist near").AddComponent<BoxCollider>();
			b = new GameObject("CursorDist far").AddComponent<BoxCollider>();
			other = new GameObject("Wall").AddComponent<BoxCollider>();
			a.gameObject.tag = other.gameObject.tag = "Interactive";
			b.gameObject.SetActive(false);
		});
		VrCursorDepthCheck.CheckVrDepthColliders();
		Assert.Equal(12, a.gameObject.layer);
		Assert.Equal(12, b.gameObject.layer);
		Assert.Equal("Untagged", a.gameObject.tag);
		Assert.Equal(0, other.gameObject.layer);
		Assert.Equal("Interactive", other.gameObject.tag);
		LayerMask.SetLayerName(12, null);
	}

	// An AR scene on iOS: the meta with its plane prefab, the camera under its session root, and
	// the level under the anchoring pivot.
	class ArScene
	{
		public IosArMeta meta;
		public Camera cam;
		public Transform level, pivot;
		public ARHitTestAndAnchorWithPivot anchor;
		public GameObject shown, hint;
	}

	static ArScene Ar()
	{
		EngineHost.SetPlatform(RuntimePlatform.IPhonePlayer);
		GameObject planePrefab = EngineHost.BuildAsset(() => new GameObject("AR plane").AddComponent<BoxCollider>().gameObject);
		ArScene s = new ArScene();
		EngineHost.Build(() =>
		{
			GameObject meta = new GameObject("Meta");
			s.meta = meta.AddComponent<IosArMeta>();
			s.meta.ArPlanePrefab = planePrefab;
			meta.AddComponent<GnogDebug>();
			s.cam = new GameObject("Main Camera").AddComponent<Camera>();
			s.cam.tag = "MainCamera";
			s.cam.transform.SetParent(new GameObject("AR root").transform);
			s.cam.transform.position = new Vector3(0f, 1.5f, -2f);
			s.pivot = new GameObject("pivot").transform;
			s.level = new GameObject("level").transform;
			s.shown = new GameObject("shown");
			s.shown.SetActive(false);
			s.hint = new GameObject("hint");
			s.anchor = new GameObject("anchor").AddComponent<ARHitTestAndAnchorWithPivot>();
			s.anchor.m_Target = s.level;
			s.anchor.m_Pivot = s.pivot;
			s.anchor.enableObjectsOnAutoAnchor = new[] { s.shown };
			s.anchor.disableObjectsOnAutoAnchor = new[] { s.hint };
		});
		EngineHost.RunFrame();
		return s;
	}

	// A plane as ARKit reports it, its origin at p in the engine's space, with extent x by z.
	static ARPlaneAnchor Plane(string id, Vector3 p, float x, float z)
	{
		return new ARPlaneAnchor { identifier = id, transform = Matrix4x4.TRS(new Vector3(p.x, p.y, -p.z), Quaternion.identity, Vector3.one), extent = new Vector3(x, 0f, z) };
	}

	// The session finds a plane, then refines it.
	static void Report(ARPlaneAnchor plane)
	{
		UnityARSessionNativeInterface.AddPlane(plane);
		UnityARSessionNativeInterface.UpdatePlane(plane);
	}

	[Fact]
	public void LargeArPlaneAnchorsTheLevelOnItAndGetsItsPlaneObject()
	{
		ArScene s = Ar();
		Report(Plane("floor", new Vector3(1f, 0f, 3f), 2f, 1.5f));

		Assert.True(s.anchor.HasAnchored);
		Assert.Equal(new Vector3(1f, 0f, 3f), s.level.position);
		// The level turns about the vertical to face away from the camera.
		Assert.InRange((s.level.forward - new Vector3(1f, 0f, 5f).normalized).magnitude, 0f, 1e-4f);
		Assert.True(s.shown.activeSelf);
		Assert.False(s.hint.activeSelf);

		GnogArAnchorManager planes = s.meta.AnchorManager;
		Assert.True(planes.HasAnchored);
		GameObject plane = Assert.Single(planes.GetCurrentPlaneAnchors()).gameObject;
		Assert.Same(s.cam.transform.parent, plane.transform.parent);
		Assert.Equal(new Vector3(2f, 1f, 1.5f), plane.transform.localScale);
		Assert.Equal(new Vector3(1f, 0f, 3f), planes.GetArCentre());
	}

	[Fact]
	public void ArAnchoringSkipsSmallPlanesAndHappensOnceAndPlaneObjectsFollowTheirPlanes()
	{
		ArScene s = Ar();
		Report(Plane("rug", new Vector3(0f, 0f, 1f), 0.4f, 0.3f));
		Assert.False(s.anchor.HasAnchored);
		Report(Plane("floor", new Vector3(0f, 0f, 2f), 1f, 1f));
		Report(Plane("table", new Vector3(3f, 1f, 2f), 1f, 1f));
		Assert.Equal(new Vector3(0f, 0f, 2f), s.level.position);

		// Plane objects: one per plane, moved with it, dropped with it, and all dropped on starting
		// over.
		GnogArAnchorManager planes = s.meta.AnchorManager;
		Assert.Equal(3, planes.GetCurrentPlaneAnchors().Count);
		UnityARSessionNativeInterface.UpdatePlane(Plane("floor", new Vector3(0f, 0f, 4f), 1f, 1f));
		UnityARSessionNativeInterface.RemovePlane(Plane("rug", Vector3.zero, 0f, 0f));
		EngineHost.RunFrame();
		Assert.Equal(2, planes.GetCurrentPlaneAnchors().Count);
		Assert.Equal(2, Object.FindObjectsOfType<BoxCollider>().Length);
		Assert.Contains(planes.GetCurrentPlaneAnchors(), p => new Vector3(0f, 0f, 4f) == p.gameObject.transform.localPosition);
		planes.RemoveAllPlanesAndStartOver();
		EngineHost.RunFrame();
		Assert.Empty(Object.FindObjectsOfType<BoxCollider>());
		Assert.False(planes.HasAnchored);
		UnityARSessionNativeInterface.UpdatePlane(Plane("floor", Vector3.zero, 1f, 1f));
		Assert.Single(planes.GetCurrentPlaneAnchors());
	}

	[Fact]
	public void TwoFingerTapPlacesTheObjectOnTheFirstPlaneHit()
	{
		ArScene s = Ar();
		Transform placed = null;
		EngineHost.Build(() =>
		{
			placed = new GameObject("placed").transform;
			new GameObject("tap").AddComponent<ARHitTestAndAnchor>().m_HitTransform = placed;
		});
		UnityARSessionNativeInterface.SetHitTestResults(
			new ARHitTestResult { type = ARHitTestResultType.ARHitTestResultTypeFeaturePoint, worldTransform = Matrix4x4.TRS(new Vector3(9f, 0f, -9f), Quaternion.identity, Vector3.one) },
			new ARHitTestResult { type = ARHitTestResultType.ARHitTestResultTypeHorizontalPlane, worldTransform = Matrix4x4.TRS(new Vector3(0f, 0f, -3f), Quaternion.identity, Vector3.one) });
		EngineHost.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began }, new Touch { fingerId = 1, phase = TouchPhase.Began });
		EngineHost.RunFrame();
		Assert.Equal(new Vector3(0f, 0f, 3f), placed.position);
		Assert.Equal(Vector3.forward, placed.forward);
	}

	[Fact]
	public void ArCameraTakesTheSessionPoseAndScaleAndTheArSceneClearsItsBackgrounds()
	{
		ArScene s = Ar();
		GameObject backdrop = null, setup = null;
		Transform recentre = null;
		EngineHost.Build(() =>
		{
			s.cam.gameObject.AddComponent<GnogArCameraManager>();
			backdrop = new GameObject("backdrop");
			EngineHost.SetField(backdrop.AddComponent<ArDestroyLevelBackgrounds>(), "objectsToDestroy", new System.Collections.Generic.List<GameObject> { backdrop });
			setup = new GameObject("AR setup");
			recentre = new GameObject("recentre").transform;
			recentre.position = new Vector3(0f, 0f, 2f);
			setup.AddComponent<ArSceneSetup>().m_arSceneRecentrePoint = recentre;
			setup.AddComponent<GnogArCameraManager>().m_camera = s.cam;
		});
		Assert.Equal(new Vector3(0f, 0f, 2f), setup.GetComponent<GnogArCameraManager>().SceneRoot);
		Matrix4x4 projection = Matrix4x4.Perspective(50f, 0.5f, 0.1f, 100f);
		UnityARSessionNativeInterface.SetCameraProjection(projection);
		UnityARSessionNativeInterface.SetCameraPose(Matrix4x4.TRS(new Vector3(0f, 1f, -2f), Quaternion.identity, Vector3.one));
		EngineHost.RunFrame();

		Assert.Equal(new Vector3(0f, 1f, 2f), s.cam.transform.localPosition);
		Assert.Equal(projection, s.cam.projectionMatrix);
		Assert.Equal(3f * Vector3.one, s.cam.transform.parent.localScale);
		Assert.True(null == backdrop);
		Assert.True(null == setup);
	}
}
