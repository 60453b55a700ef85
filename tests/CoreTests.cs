using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoreTests : EngineTest
{
	// A dial as a level holds one: a widget on the grabbed collider object, its interpolator, and
	// the snap script, which registers for the grab and release events in Awake.
	static T Dial<T>(float value, out Interpolator interp, out GameObject handle, System.Action<T> setUp = null) where T : MonoBehaviour
	{
		T snap = null;
		Interpolator i = null;
		GameObject h = null;
		EngineHost.Build(() =>
		{
			h = new GameObject("handle");
			GameObject dial = new GameObject("dial");
			dial.AddComponent<Widget>().colliderObject = h;
			i = dial.AddComponent<Interpolator>();
			i.Value = value;
			snap = dial.AddComponent<T>();
			EngineHost.SetField(snap, "interpolator", i);
			if (null != setUp)
				setUp(snap);
		});
		interp = i;
		handle = h;
		return snap;
	}

	static void Grab(GameObject handle)
	{
		EventManager.Push(Events.EvtGrabbedWidget.ToString(), new object[] { handle });
	}

	static void Release()
	{
		EventManager.Push(Events.EvtReleasedWidget.ToString(), new object[] { null, SendMessageOptions.DontRequireReceiver });
	}

	[Fact]
	public void DialReleasedNearOneSnapsToOne()
	{
		Dial<AdjustInterpolatorZeroOne>(0.5f, out Interpolator interp, out GameObject handle);
		Grab(handle);
		interp.Value = 0.97f;
		Release();
		EngineHost.RunFrames(200);

		Assert.Equal(1f, interp.Value);
		Assert.False(interp.Interpolating);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void DialWithFiveTicksSettlesOnTheNearestTick()
	{
		Dial<AdjustInterpolatorToTicks>(0f, out Interpolator interp, out GameObject handle, s => EngineHost.SetField(s, "numTicks", 5));
		EngineHost.RunFrame();
		Grab(handle);
		interp.Value = 0.68f;
		Release();
		EngineHost.RunFrames(200);

		Assert.Equal(0.75f, interp.Value);
	}

	[Fact]
	public void LoopingDialWrapsOnReleaseSnapsAndStopsItsSpeedDrive()
	{
		Interpolator speed = null;
		AdjustInterpolatorCustom snap = Dial<AdjustInterpolatorCustom>(0f, out Interpolator interp, out GameObject handle, s =>
		{
			AdjustInterpolatorCustom.SnapPoint point = new AdjustInterpolatorCustom.SnapPoint { value = 0.25f, threshold = 0.1f, lerp = 0.5f };
			EngineHost.SetField(s, "snapPoints", new[] { point });
			EngineHost.SetField(s, "shutDownDriveInterpSpeed", true);
			speed = s.gameObject.AddComponent<Interpolator>();
			DriveInterpolatorSpeed drive = s.gameObject.AddComponent<DriveInterpolatorSpeed>();
			drive.watched = s.interpolator;
			drive.driven = speed;
			drive.lerp = 1f;
			drive.enabled = false;
		});
		DriveInterpolatorSpeed driver = snap.GetComponent<DriveInterpolatorSpeed>();

		// Turning the dial while held drives the speed interpolator.
		Grab(handle);
		Assert.True(driver.enabled);
		interp.Value = 0.6f;
		EngineHost.RunFrame(0.5f);
		interp.Value = 1.2f;
		EngineHost.RunFrame(0.5f);
		Assert.Equal(1.2f, speed.Value, 4);

		// Released past a full turn at 1.2, it wraps to 0.2 and snaps to the point at 0.25.
		Release();
		Assert.False(driver.enabled);
		EngineHost.RunFrames(60);
		Assert.Equal(0.25f, interp.Value);
		Assert.Equal(0f, speed.Value);
	}

	[Fact]
	public void RelayReachesHandlersWithAndWithoutPayloadButNotThroughADisabledListener()
	{
		Dial<AdjustInterpolatorZeroOne>(0.5f, out Interpolator interp, out GameObject handle);
		GameObject dial = interp.gameObject;
		SendMessageOnEvent[] listeners = dial.GetComponents<SendMessageOnEvent>();
		Assert.Equal(new[] { "MsgGrabbedWidget", "MsgReleasedWidget" }, System.Array.ConvertAll(listeners, l => l.message));

		// The grab carries the handle; the release, pushed with no payload at all, reaches the
		// handler that takes none, which starts the snap.
		Grab(handle);
		interp.Value = 0.02f;
		EventManager.Push(Events.EvtReleasedWidget.ToString(), null);
		Assert.True(interp.Interpolating);
		EngineHost.RunFrames(200);
		Assert.Equal(0f, interp.Value);

		// With the grab listener disabled the grab never arrives, so a release snaps nothing.
		listeners[0].enabled = false;
		Grab(handle);
		interp.Value = 0.98f;
		Release();
		Assert.False(interp.Interpolating);
		Assert.Equal(0.98f, interp.Value);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void InterpolatorEasesSettlesJumpsAndStops()
	{
		Interpolator interp = new GameObject("i").AddComponent<Interpolator>();
		interp.GoTo(new SmoothingData(1f, 0.5f), Smoothing.LowPass);
		EngineHost.RunFrame();
		Assert.Equal(0.5f, interp.Value);
		EngineHost.RunFrame();
		Assert.Equal(0.75f, interp.Value);
		Assert.True(interp.Interpolating);
		EngineHost.RunFrames(30);
		Assert.Equal(1f, interp.Value);
		Assert.False(interp.Interpolating);

		// A lerp of 1 arrives in one step.
		interp.GoTo(new SmoothingData(-3f, 1f, 0f), Smoothing.LowPass);
		EngineHost.RunFrame();
		Assert.Equal(-3f, interp.Value);
		Assert.False(interp.Interpolating);

		// ForceStop leaves the value where the ease had got to.
		interp.GoTo(new SmoothingData(1f, 0.5f), Smoothing.LowPass);
		EngineHost.RunFrame();
		interp.ForceStop();
		EngineHost.RunFrames(5);
		Assert.Equal(-1f, interp.Value);
		Assert.False(interp.Interpolating);
	}

	[Fact]
	public void WidgetJoinedToAnAnimationPosesTheClipFromTheValue()
	{
		AnimationClip clip = AnimationClip.Create("lampTurn", 2f);
		Animation anim = new GameObject("lamp").AddComponent<Animation>();
		GameObject switchObj = new GameObject("switch");
		switchObj.transform.SetParent(anim.transform);
		Interpolator interp = switchObj.AddComponent<Interpolator>();
		Gnog.Utility.ConnectWidgetToIca(switchObj.AddComponent<Widget>(), interp, clip);

		interp.GoTo(new SmoothingData(0.5f, 1f), Smoothing.LowPass);
		EngineHost.RunFrames(3);
		Assert.Equal(1f, anim["lampTurn"].time);
		interp.Value = 0.25f;
		EngineHost.RunFrame();
		Assert.Equal(0.5f, anim["lampTurn"].time);
	}

	[Fact]
	public void ShuffleKeepsEveryItem()
	{
		List<int> items = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8 };
		Gnog.TypedUtility<int>.FisherYatesShuffle(items);
		items.Sort();
		Assert.Equal(new List<int> { 1, 2, 3, 4, 5, 6, 7, 8 }, items);
	}

	[Fact]
	public void LevelNamesFollowTheScenes()
	{
		Assert.Equal("introGarage-final", Gnog.Utility.GameLevelToLevelName(GameLevel.IntroGarage));
		Assert.Equal("nightBedroom-final", Gnog.Utility.GameLevelToLevelName(GameLevel.NightBedroom));
	}
}
