/*
 * Drives the cursor, stick sounds and pause checks through a simulated engine host. Each test
 * builds a level or loose components, feeds mouse, touch, stick, key or axis input, and steps
 * frames or seconds. It then asserts on cursor mode, grabbing, hovering, fading, animator flags
 * and audio one-shots. Values set on InputManager.ActiveDevice or through EngineHost stay in force
 * until a later call changes them, so later steps see earlier input.
 */
using InControl;
using UnityEngine;
using Xunit;

public class CursorTests : EngineTest
{
	/// <summary>
	/// Starts a cursor level whose widget setup adds a SimpleHoldToLoop and returns that component
	/// so tests can read IsHeld. The platform defaults to the Windows player; the touch test passes
	/// Android instead.
	/// </summary>
	static CursorLevel LevelWithHeldWidget(out SimpleHoldToLoop hold, RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
	{
		CursorLevel level = CursorLevel.Start(platform, w => w.gameObject.AddComponent<SimpleHoldToLoop>());
		hold = level.widget.GetComponent<SimpleHoldToLoop>();
		return level;
	}

	// Counts the frames in which the pause check answers, as the menus ask it each frame.
	class PauseCheck : MonoBehaviour
	{
		/// <summary>
		/// Read by the test, and incremented once for each Update in which PressedPause returns
		/// true.
		/// </summary>
		public int pauses;

		void Update()
		{
			if (DigitalInputChecks.PressedPause())
				pauses++;
		}
	}

	[Fact]
	public void MouseOverAWidgetClickedGrabsItsColliderObjectAndReleasesIt()
	{
		CursorLevel level = LevelWithHeldWidget(out SimpleHoldToLoop hold);
		// The mouse is placed on the collider's projected screen point, and 0.2 s of frames pass
		// before the press so the hover is in place when the button goes down.
		EngineHost.SetMouse(level.ScreenPoint(level.widgetCollider.transform.position));
		EngineHost.RunSeconds(0.2f);
		EngineHost.SetMouseButton(0, true);
		EngineHost.RunFrame();

		// A mouse press puts the cursor in Discrete mode and makes the collider itself, not the
		// widget root, the active object.
		Assert.Equal(CursorControls.InputMode.Discrete, level.cursor.Mode);
		Assert.Same(level.widgetCollider, level.cursor.GetActiveObject());
		Assert.True(hold.IsHeld);

		// One frame with the button up must release the hold and clear Grabbing, with no errors
		// logged along the way.
		EngineHost.SetMouseButton(0, false);
		EngineHost.RunFrame();
		Assert.False(hold.IsHeld);
		Assert.False(level.cursor.Grabbing);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void StickPushedRightMovesTheCursorRight()
	{
		CursorLevel level = CursorLevel.Start();
		Vector3 start = level.cursor.transform.position;
		// The asserted travel of 0.2 to 0.3 units over 0.25 s of full right stick allows about 0.8
		// to 1.2 units per second, while y stays equal to 4 decimal places.
		InputManager.ActiveDevice.LeftStickX.SetValue(1f);
		EngineHost.RunSeconds(0.25f);

		Assert.Equal(CursorControls.InputMode.Continuous, level.cursor.Mode);
		Assert.InRange(level.cursor.transform.position.x - start.x, 0.2f, 0.3f);
		Assert.Equal(start.y, level.cursor.transform.position.y, 4);
	}

	[Fact]
	public void TouchPutsTheCursorAtTheTouchPointAndGrabsWhatIsThere()
	{
		CursorLevel level = LevelWithHeldWidget(out SimpleHoldToLoop hold, RuntimePlatform.Android);
		Vector2 point = level.ScreenPoint(level.widgetCollider.transform.position);
		// The Began and Ended touches share fingerId 3 so the release belongs to the same touch
		// that grabbed.
		EngineHost.SetTouches(new Touch { fingerId = 3, position = point, phase = TouchPhase.Began });
		EngineHost.RunFrame();

		Vector3 onScreen = level.ScreenPoint(level.cursor.transform.position);
		// Projected back to the screen, the cursor must sit on the touch point to 2 decimal
		// places.
		Assert.Equal(point.x, onScreen.x, 2);
		Assert.Equal(point.y, onScreen.y, 2);
		Assert.True(hold.IsHeld);

		EngineHost.SetTouches(new Touch { fingerId = 3, position = point, phase = TouchPhase.Ended });
		EngineHost.RunFrame();
		Assert.False(hold.IsHeld);
	}

	[Fact]
	public void CursorFadesAfterTheRestTimeAndWakesOnMotion()
	{
		CursorLevel level = CursorLevel.Start();
		CursorFading fading = level.cursor.GetComponent<CursorFading>();
		// Two frames of mouse motion wake the cursor. It is still visible after 1.2 s at rest but
		// faded by 1.7 s, so the rest time falls between the two.
		EngineHost.SetAxis("mouse x", 0.5f);
		EngineHost.RunFrames(2);
		EngineHost.SetAxis("mouse x", 0f);
		EngineHost.RunSeconds(1.2f);
		Assert.False(fading.IsFaded);

		EngineHost.RunSeconds(0.5f);
		Assert.True(fading.IsFaded);
		Assert.True(level.cursor.cursorAnimator.GetBool("Faded"));

		// Motion on the other mouse axis also wakes it, within a single frame, and clears the
		// animator's "Faded" flag.
		EngineHost.SetAxis("mouse y", -0.5f);
		EngineHost.RunFrame();
		Assert.False(fading.IsFaded);
		Assert.False(level.cursor.cursorAnimator.GetBool("Faded"));
	}

	[Fact]
	public void PauseChecksSeeThePauseKeyAndTheGamepadsCommandOncePerPress()
	{
		PauseCheck check = new GameObject("menu").AddComponent<PauseCheck>();
		// Escape is held for three frames yet counts once, so the check answers on the press and
		// not while the key is held.
		EngineHost.SetKey(KeyCode.Escape, true);
		EngineHost.RunFrames(3);
		EngineHost.SetKey(KeyCode.Escape, false);
		EngineHost.RunFrame();
		Assert.Equal(1, check.pauses);

		// Holding the pad's Command for three frames adds exactly one more count.
		InputManager.ActiveDevice.Command.SetValue(1f);
		EngineHost.RunFrames(3);
		Assert.Equal(2, check.pauses);
	}

	[Fact]
	public void StickSoundsFollowTheStick()
	{
		// 4410 samples at 44100 Hz make a 0.1 s click.
		AudioClip click = AudioClip.Create("click", 4410, 1, 44100, false);
		AudioSource volSrc = null, winchSrc = null, upDownSrc = null;
		// Private fields are set through SetField inside Build. Both frequency curves map full
		// deflection to 0.25, and the volume curve maps it to 0.8.
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("winch");
			volSrc = go.AddComponent<AudioSource>();
			volSrc.clip = AudioClip.Create("hum", 44100, 1, 44100, false);
			volSrc.loop = true;
			AudioVolOnJoystickLeftRight vol = go.AddComponent<AudioVolOnJoystickLeftRight>();
			EngineHost.SetField(vol, "responseCurve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 0.8f)));
			winchSrc = new GameObject("lr").AddComponent<AudioSource>();
			AudioWinchOnJoystickLeftRight lr = winchSrc.gameObject.AddComponent<AudioWinchOnJoystickLeftRight>();
			EngineHost.SetField(lr, "srcAudio", winchSrc);
			EngineHost.SetField(lr, "sndClick", click);
			EngineHost.SetField(lr, "freqCurve", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0.25f)));
			upDownSrc = new GameObject("ud").AddComponent<AudioSource>();
			AudioWinchOnJoystickUpDown ud = upDownSrc.gameObject.AddComponent<AudioWinchOnJoystickUpDown>();
			EngineHost.SetField(ud, "srcAudio", upDownSrc);
			EngineHost.SetField(ud, "sndClick", new SoundEffectBasic { snd = click, vol = 0.5f });
			EngineHost.SetField(ud, "freqCurve", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0.25f)));
		});
		// One second of full left stick brings the hum to the curve's end value of 0.8 and gives
		// three left-right clicks and no up-down clicks.
		InputManager.ActiveDevice.LeftStickX.SetValue(-1f);
		EngineHost.RunSeconds(1f);

		Assert.True(volSrc.isPlaying);
		Assert.Equal(0.8f, volSrc.volume, 3);
		Assert.Equal(3, winchSrc.OneShots.Count);
		Assert.Empty(upDownSrc.OneShots);

		InputManager.ActiveDevice.LeftStickX.SetValue(0f);
		// Moving to the vertical axis drops the hum to 0 and freezes the left-right count at 3.
		// The up-down winch clicks twice in 0.5 s, using the effect's vol of 0.5 as volumeScale.
		InputManager.ActiveDevice.LeftStickY.SetValue(1f);
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(0f, volSrc.volume);
		Assert.Equal(3, winchSrc.OneShots.Count);
		Assert.Equal(2, upDownSrc.OneShots.Count);
		Assert.Equal(0.5f, upDownSrc.OneShots[0].volumeScale);
	}

	[Fact]
	public void FakeMouseClickPlacesTheCursorAndAReleaseAtTheLeftEdgeFlipsTheHeads()
	{
		// On PS4, FakeMouseControls turns mouse clicks into cursor placement. A click at 0.75 of
		// the screen width lands at 0.25 of screenBounds width, which fits bounds centred on zero.
		CursorLevel level = CursorLevel.Start(RuntimePlatform.PS4);
		GenericFacingControls head = new GameObject("head").AddComponent<GenericFacingControls>();
		head.IsInFocus = true;
		new GameObject("debug").AddComponent<FakeMouseControls>();
		// One frame lets the fake mouse and the head start before any input arrives.
		EngineHost.RunFrame();
		EngineHost.SetMouse(new Vector3(Screen.width * 0.75f, Screen.height * 0.5f, 0f));
		EngineHost.SetMouseButton(0, true);
		EngineHost.RunFrame();
		Assert.Equal(level.cursor.screenBounds.width * 0.25f, level.cursor.transform.position.x, 3);

		// Releasing near the left edge, at 5% of the width, starts a flip on the focused head.
		EngineHost.SetMouse(new Vector3(Screen.width * 0.05f, Screen.height * 0.5f, 0f));
		EngineHost.SetMouseButton(0, false);
		EngineHost.RunFrame();
		Assert.True(head.Flipping);
	}

	[Fact]
	public void ClickOnNothingGrabsNothingAndPlaysTheFailResponse()
	{
		CursorLevel level = LevelWithHeldWidget(out SimpleHoldToLoop hold);
		AudioClip fail = AudioClip.Create("fail", 4410, 1, 44100, false);
		// The returned params object is edited in place, so the test relies on the cursor seeing
		// the same object.
		CursorControls.FailTapParams failTap = (CursorControls.FailTapParams)EngineHost.GetField(level.cursor, "failTapParams");
		failTap.doFailTapSound = true;
		failTap.sndFailTap = fail;
		// The point (100, 100) is taken to be away from the widget, so the press hits nothing.
		EngineHost.SetMouse(new Vector3(100f, 100f, 0f));
		EngineHost.RunSeconds(0.2f);
		EngineHost.SetMouseButton(0, true);
		EngineHost.RunFrame();

		Assert.False(level.cursor.Grabbing);
		Assert.False(hold.IsHeld);
		Assert.True(level.cursor.cursorAnimator.GetBool("grabbedNothing"));
		// The cursor carries several AudioSources, so the one that played the fail clip is found
		// by its one-shot record.
		AudioSource failSource = System.Array.Find(level.cursor.GetComponents<AudioSource>(), s => s.OneShots.Count > 0);
		Assert.Same(fail, failSource.OneShots[0].clip);
	}

	[Fact]
	public void DecorativeColliderIsHoveredButNotGrabbed()
	{
		AnimationClip wobble = AnimationClip.Create("wobble", 0.5f, WrapMode.Once);
		// The widget gets an Animation, a hover clip and a hold component, and is tagged
		// Decorative after the level starts.
		CursorLevel level = CursorLevel.Start(setUpWidget: w =>
		{
			w.gameObject.AddComponent<Animation>();
			w.gameObject.AddComponent<WidgetHoverOneShot>().hoverClip = wobble;
			w.gameObject.AddComponent<SimpleHoldToLoop>();
		});
		level.widgetCollider.tag = "Decorative";
		EngineHost.SetMouse(level.ScreenPoint(level.widgetCollider.transform.position));
		EngineHost.RunSeconds(0.2f);

		// Hovering still registers and plays "wobble", but a press leaves the hold untouched and
		// nothing is grabbed.
		Assert.Same(level.widgetCollider, level.cursor.HoveredObject);
		Assert.True(level.widget.GetComponent<Animation>().IsPlaying("wobble"));

		EngineHost.SetMouseButton(0, true);
		EngineHost.RunFrame();
		Assert.False(level.cursor.Grabbing);
		Assert.False(level.widget.GetComponent<SimpleHoldToLoop>().IsHeld);
	}
}
