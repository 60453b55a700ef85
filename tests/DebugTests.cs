/*
 * Exercises debug and editor helpers: the frame-time box, the cursor tuning overlay, labels, the
 * cursor mesh toggle, the first-person camera swap, the cursor synth, the VR camera offset, gizmos
 * and curve presets. Place and Synth build components inside EngineHost.Build so a test can
 * configure them before they run. Tests then drive keys, axes or pad controls and read back
 * GUI.Drawn, Gizmos.Drawn, transforms, audio sources and EngineHost.Errors.
 */
using InControl;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

public class DebugTests : EngineTest
{
	/// <summary>
	/// The optional setUp runs inside the same Build callback right after AddComponent, and the
	/// created component is returned.
	/// </summary>
	static T Place<T>(System.Action<T> setUp = null) where T : Component
	{
		T c = null;
		EngineHost.Build(() =>
		{
			c = new GameObject(typeof(T).Name).AddComponent<T>();
			if (null != setUp)
				setUp(c);
		});
		return c;
	}

	[Fact]
	public void FrameRateBoxShowsTheSmoothedFrameTime()
	{
		// At 1920x1080 and after 150 frames, the asserted text is 16.7 ms (60 fps). The box spans
		// the full width and 108 pixels, a tenth of the height, with a font size of 54.
		EngineHost.SetScreenSize(1920, 1080);
		Place<DebugGui>();
		EngineHost.RunFrames(150);

		GUI.Item box = Assert.Single(GUI.Drawn);
		Assert.Equal("Box", box.kind);
		Assert.Equal("16.7 ms (60 fps)", box.text);
		Assert.Equal(54, box.style.fontSize);
		Assert.Equal(new Rect(0, 0, 1920, 108), box.position);
	}

	[Fact]
	public void ChordOpensTheCursorOverlayAndTheDpadAndButtonsTuneTheCursor()
	{
		CursorLevel level = CursorLevel.Start();
		level.cursor.gameObject.AddComponent<CursorDebugValues>();
		JoystickControls joystick = Object.FindObjectOfType<JoystickControls>();
		InputDevice pad = InputManager.ActiveDevice;
		// One frame runs before DPadUp. The D-pad alone sets flowMomentum to 0.15 without drawing
		// any overlay.
		EngineHost.RunFrame();
		pad.DPadUp.SetValue(1f);
		EngineHost.RunFrame();
		Assert.Equal(0.15f, level.cursor.flowMomentum);
		Assert.Empty(GUI.Drawn);

		// Holding LeftBumper, RightTrigger and Action4 opens the overlay. A fresh DPadUp press
		// then moves momentum from 0.15 to 0.16, and Action2 leaves lStickMult at 1.001.
		pad.LeftBumper.SetValue(1f);
		pad.RightTrigger.SetValue(1f);
		pad.Action4.SetValue(1f);
		pad.DPadUp.SetValue(0f);
		EngineHost.RunFrame();
		pad.DPadUp.SetValue(1f);
		EngineHost.RunFrame();
		pad.DPadUp.SetValue(0f);
		pad.Action2.SetValue(1f);
		EngineHost.RunFrame();

		Assert.Equal(0.16f, level.cursor.flowMomentum, 5);
		Assert.Equal(1.001f, joystick.lStickMult, 5);
		Assert.StartsWith("Momentum: 0.16", Assert.Single(GUI.Drawn).text);
		Assert.Contains("LStick mult: 1.001", GUI.Drawn[0].text);

		// Releasing and pressing Action4 again while the other chord buttons stay held closes the
		// overlay.
		pad.Action4.SetValue(0f);
		EngineHost.RunFrame();
		pad.Action4.SetValue(1f);
		EngineHost.RunFrames(2);
		Assert.Empty(GUI.Drawn);
	}

	[Fact]
	public void RightStickClickClearsTheModulatedMovementText()
	{
		// The label is a child Text that shows the default-acceleration message on start, and a
		// right stick click empties it.
		Text shown = Place<DbgCursorModulatedMovement>(d =>
		{
			Text t = new GameObject("label").AddComponent<Text>();
			t.transform.SetParent(d.transform, false);
		}).GetComponentInChildren<Text>();
		Assert.Equal("Cursor: default acceleration", shown.text);

		InputManager.ActiveDevice.RightStickButton.SetValue(1f);
		EngineHost.RunFrame();
		Assert.Equal("", shown.text);
	}

	[Fact]
	public void CKeyTogglesTheCursorMesh()
	{
		MeshRenderer mesh = Place<MeshRenderer>();
		// With startEnabled false the mesh is hidden on the first frame, and a single C press
		// shows it.
		Place<DebugHideCursor>(h =>
		{
			h.startEnabled = false;
			EngineHost.SetField(h, "cursorRenderer", mesh);
		});
		EngineHost.RunFrame();
		Assert.False(mesh.enabled);

		EngineHost.SetKey(KeyCode.C, true);
		EngineHost.RunFrame();
		Assert.True(mesh.enabled);
	}

	[Fact]
	public void InsertPutsTheFirstPersonCameraInPlaceOfTheCursorAndTheArrowsTuneIt()
	{
		CursorLevel level = CursorLevel.Start();
		// BuildAsset makes a prefab-like object that carries a Camera tagged MainCamera and the
		// first-person controller.
		GameObject pfb = EngineHost.BuildAsset(() =>
		{
			GameObject go = new GameObject("FloatyCam");
			go.AddComponent<Camera>().tag = "MainCamera";
			go.AddComponent<GnogPersonController>();
			return go;
		});
		Place<DebugInsertFloatyFpsCamera>(d => d.pfbFloatyCam = pfb);
		EngineHost.RunFrame();
		Assert.Same(level.camera, Camera.main);

		// After Insert the level camera is destroyed. The check uses == because a destroyed Unity
		// object compares equal to null while the C# reference is still set. The cursor and every
		// collider are gone, and the new camera sits at -forward.
		EngineHost.SetKey(KeyCode.Insert, true);
		EngineHost.RunFrame();
		Assert.True(null == level.camera);
		GnogPersonController fps = Camera.main.GetComponent<GnogPersonController>();
		Assert.Equal(-Vector3.forward, fps.transform.position);
		Assert.Null(Object.FindObjectOfType<CursorControls>());
		Assert.Empty(Object.FindObjectsOfType<Collider>());

		// Up arrow and left arrow are each held for one frame; the asserted results are a walk
		// speed of 1.1 and a look smoothTime of 0.1.
		EngineHost.SetKey(KeyCode.UpArrow, true);
		EngineHost.RunFrame();
		EngineHost.SetKey(KeyCode.LeftArrow, true);
		EngineHost.RunFrame();
		Assert.Equal(1.1f, fps.m_WalkSpeed, 5);
		Assert.Equal(0.1f, fps.m_MouseLook.smoothTime, 5);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void FirstPersonControllerWalksAlongItsViewAndEasesTheViewTowardTheMouse()
	{
		GnogPersonController fps = Place<GnogPersonController>(c => c.m_WalkSpeed = 2f);
		// At walk speed 2, one second of full Vertical moves the controller 2 units along z.
		EngineHost.SetAxis("Vertical", 1f);
		EngineHost.RunSeconds(1f);
		Assert.Equal(2f, fps.transform.position.z, 2);

		EngineHost.SetAxis("Vertical", 0f);
		// A single-frame mouse spike of 45 gives an early yaw between 1 and 60 degrees, so the
		// turn eases in rather than snapping, and it settles at 90 degrees.
		EngineHost.SetAxis("Mouse X", 45f);
		EngineHost.RunFrame();
		EngineHost.SetAxis("Mouse X", 0f);
		EngineHost.RunFrame();
		float early = fps.transform.eulerAngles.y;
		EngineHost.RunSeconds(2f);
		Assert.InRange(early, 1f, 60f);
		Assert.Equal(90f, fps.transform.eulerAngles.y, 1);

		// Facing +x after the 90 degree turn, strafing right moves along -z: 0.5 s at speed 2
		// moves it by 1 unit.
		EngineHost.SetAxis("Horizontal", 1f);
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(-1f, fps.transform.position.z - 2f, 2);
	}

	static CursorSynth Synth()
	{
		// Each synth gets its own AudioSource and Interpolator on its GameObject.
		return Place<CursorSynth>(s =>
		{
			s.srcAudio = s.gameObject.AddComponent<AudioSource>();
			s.interpolator = s.gameObject.AddComponent<Interpolator>();
		});
	}

	[Fact]
	public void SynthVolumeFollowsTheStickSpeed()
	{
		CursorLevel level = CursorLevel.Start();
		level.levelMaster.cursorSynthClip = AudioClip.Create("synth", 44100, 1, 44100, false);
		CursorSynth synth = Synth();
		EngineHost.RunFrame();
		Assert.True(synth);
		Assert.True(synth.srcAudio.isPlaying && synth.srcAudio.loop);

		// With y at 0.3 the volume settles at 0.3. After x is set to -0.8 with y still at 0.3, it
		// settles at 0.8. Setting 0.05 on both axes brings it to 0.
		InputManager.ActiveDevice.LeftStickY.SetValue(0.3f);
		EngineHost.RunSeconds(2f);
		float slow = synth.srcAudio.volume;
		InputManager.ActiveDevice.LeftStickX.SetValue(-0.8f);
		EngineHost.RunSeconds(2f);
		Assert.Equal(0.3f, slow, 2);
		Assert.Equal(0.8f, synth.srcAudio.volume, 2);

		InputManager.ActiveDevice.LeftStickX.SetValue(0.05f);
		InputManager.ActiveDevice.LeftStickY.SetValue(0.05f);
		EngineHost.RunSeconds(2f);
		Assert.Equal(0f, synth.srcAudio.volume, 2);
		Assert.Empty(EngineHost.Errors);

		// Without the level's clip there is nothing to play: the synth removes itself.
		level.levelMaster.cursorSynthClip = null;
		CursorSynth idle = Synth();
		EngineHost.RunFrame();
		Assert.False(idle);
	}

	[Fact]
	public void DpadMovesTheVrCameraRootAndShowsItsDepth()
	{
		TextMesh text = null;
		// The camera is a child of an object named Camera Root, and the tool's textMesh field
		// points at a separate TextMesh.
		EngineHost.Build(() =>
		{
			GameObject root = new GameObject("Camera Root");
			GameObject cam = new GameObject("Camera", typeof(Camera));
			cam.tag = "MainCamera";
			cam.transform.SetParent(root.transform);
			text = new GameObject("Text").AddComponent<TextMesh>();
			EngineHost.SetField(new GameObject("Tool").AddComponent<DbgOffsetVrPositionSetting>(), "textMesh", text);
		});
		EngineHost.RunFrame();
		Assert.Equal("VR camera z-pos: 0", text.text);

		// DPadUp held for three frames and then DPadDown for one frame leave the root at z 0. A
		// fresh up press then moves it to 0.05, and the label shows the new depth.
		InputManager.ActiveDevice.DPadUp.SetValue(1f);
		EngineHost.RunFrames(3);
		InputManager.ActiveDevice.DPadUp.SetValue(0f);
		InputManager.ActiveDevice.DPadDown.SetValue(1f);
		EngineHost.RunFrame();
		Assert.Equal(0f, GameObject.Find("Camera Root").transform.position.z, 4);
		InputManager.ActiveDevice.DPadDown.SetValue(0f);
		EngineHost.RunFrame();
		InputManager.ActiveDevice.DPadUp.SetValue(1f);
		EngineHost.RunFrame();
		Assert.Equal(0.05f, GameObject.Find("Camera Root").transform.position.z, 4);
		Assert.Equal("VR camera z-pos: 0.05", text.text);
	}

	[Fact]
	public void EditorHelpersMarkNodesAndFormatTheirInput()
	{
		CursorNodeInEditor node = Place<CursorNodeInEditor>(n => n.transform.position = new Vector3(1f, 2f, 3f));
		// SendMessage reaches OnDrawGizmos without a scene view, and it must draw one "plus.png"
		// icon at the node's position.
		node.SendMessage("OnDrawGizmos");
		Gizmos.Item icon = Assert.Single(Gizmos.Drawn);
		Assert.Equal(("DrawIcon", "plus.png", new Vector3(1f, 2f, 3f)), (icon.kind, icon.name, icon.center));

		// An even-length input of hex pairs runs through a frame without logging errors.
		Place<SonyNpTitleSecretHexConverter>(c => EngineHost.SetField(c, "inputString", "0a1b2c"));
		EngineHost.RunFrame();
		Assert.Empty(EngineHost.Errors);
		// The last pair is read after the loop, so one character is too short.
		Place<SonyNpTitleSecretHexConverter>(c => EngineHost.SetField(c, "inputString", "0"));
		EngineHost.RunFrame();
		Assert.Single(EngineHost.Errors);

		// NormalCurve reads 1 at 0.5 and 0 at 1. LinearDown reads 0.5 halfway.
		Assert.Equal(1f, AnimationCurves.NormalCurve.Evaluate(0.5f), 4);
		Assert.Equal(0f, AnimationCurves.NormalCurve.Evaluate(1f), 4);
		Assert.Equal(0.5f, AnimationCurves.LinearDown.Evaluate(0.5f), 4);
	}
}
