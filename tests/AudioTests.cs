/*
 * Exercises the game's audio scripts on a hosted engine. Each test builds a small scene inside
 * EngineHost.Build, advances time with RunFrame, RunFrames or RunSeconds, and then checks source
 * state: isPlaying, volume, clip, time and the recorded one-shot list. Grabs, releases and hovers
 * reach the scripts only through EventManager.Push, so a test pushes the event it needs rather
 * than calling the script. The static helpers give clips, sources and event payloads the same
 * shape in every test.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class AudioTests : EngineTest
{
	/// <summary>
	/// Makes a mono clip sampled at 1000 Hz with seconds × 1000 samples, so its length in seconds
	/// equals the argument: Clip("b", 2f) holds 2000 samples and lasts 2 s. The int cast truncates,
	/// so any fraction of a millisecond is dropped.
	/// </summary>
	static AudioClip Clip(string name, float seconds)
	{
		return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
	}

	// A source as a scene holds one: its clip, looping or not, playing on awake or waiting.
	static AudioSource Source(GameObject go, AudioClip clip, bool loop = false, bool playOnAwake = false)
	{
		AudioSource src = go.AddComponent<AudioSource>();
		src.clip = clip;
		src.loop = loop;
		src.playOnAwake = playOnAwake;
		return src;
	}

	/// <summary>
	/// Writes serialized fields by name through EngineHost.SetField and reads the array as name,
	/// value pairs: index 0 is a name, index 1 its value, and so on. The count must be even,
	/// because with an odd count fields[i + 1] runs past the end; a name that is not a string fails
	/// the cast.
	/// </summary>
	static void Set(Object target, params object[] fields)
	{
		for (int i = 0; i < fields.Length; i += 2)
			EngineHost.SetField(target, (string)fields[i], fields[i + 1]);
	}

	/// <summary>
	/// Pushes a grab whose only payload is the grabbed object. The tests set each widget's
	/// colliderObject to the handle they pass here, and they expect a grab of any other object to
	/// be ignored.
	/// </summary>
	static void Grab(GameObject handle)
	{
		EventManager.Push(Events.EvtGrabbedWidget.ToString(), new object[] { handle });
	}

	/// <summary>
	/// Pushes a release with a null first payload entry and DontRequireReceiver, the shape every
	/// release in these tests uses.
	/// </summary>
	static void Release()
	{
		EventManager.Push(Events.EvtReleasedWidget.ToString(), new object[] { null, SendMessageOptions.DontRequireReceiver });
	}

	/// <summary>
	/// Gives the names of the clips the source has played as one-shots, in play order; the shuffle
	/// test reads the list in blocks of four, so the order matters.
	/// </summary>
	static List<string> OneShotNames(AudioSource src)
	{
		return src.OneShots.ConvertAll(s => s.clip.name);
	}

	// Sound while a widget is held.
	[Fact]
	public void HeldWidgetsLoopFadesUpWhileHeldAndDownAfterRelease()
	{
		GameObject handle = null;
		AudioSource src = null;
		EngineHost.Build(() =>
		{
			handle = new GameObject("handle");
			GameObject winch = new GameObject("winch");
			winch.AddComponent<Widget>().colliderObject = handle;
			// The source loops but is not set to play on awake, so any sound it makes comes from
			// the held-loop script.
			src = Source(winch, Clip("creak", 2f), true);
			winch.AddComponent<PlayAudioLoopWhileHeld>();
		});
		// After the first frame nothing plays: the loop waits for a grab of this widget's own
		// handle.
		EngineHost.RunFrame();
		Assert.False(src.isPlaying);

		// Another widget's grab leaves it alone.
		Grab(new GameObject("other"));
		Assert.False(src.isPlaying);

		// Five frames into the hold the fade has begun but is well short of full, hence the 0.3 to
		// 0.6 window; 150 more frames let it settle at exactly 1.
		Grab(handle);
		EngineHost.RunFrames(5);
		Assert.True(src.isPlaying);
		Assert.InRange(src.volume, 0.3f, 0.6f);
		EngineHost.RunFrames(150);
		Assert.Equal(1f, src.volume);

		// The release fades down from 1: after five frames the volume sits between 0.4 and 0.7,
		// and after 150 more it is exactly 0.
		Release();
		EngineHost.RunFrames(5);
		Assert.InRange(src.volume, 0.4f, 0.7f);
		EngineHost.RunFrames(150);
		Assert.Equal(0f, src.volume);
		// Only faded: the loop plays on silently.
		Assert.True(src.isPlaying);
	}

	// Sound that follows an interpolator.
	[Fact]
	public void InterpolatorAboveThresholdPlaysAThenLoopsBAndBelowPlaysC()
	{
		Interpolator lever = null;
		AudioSource src = null, loop = null;
		AudioClip a = Clip("a", 1f), b = Clip("b", 2f), c = Clip("c", 0.5f);
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("lever");
			lever = go.AddComponent<Interpolator>();
			src = Source(go, null);
			loop = Source(go, null);
			// Both sources start with no clip; the asserts below expect A and C on srcAudio and B
			// on srcAudioLoop.
			Set(go.AddComponent<AudioAbcOnInterpolator>(), "watchedInterpolator", lever, "srcAudio", src, "srcAudioLoop", loop, "clipA", a, "clipB", b, "clipC", c);
		});
		EngineHost.RunFrame();

		// 0.95 counts as above the script's threshold and 0.5 below it. One frame after the
		// change, A is on the main source and the loop source is still silent.
		lever.Value = 0.95f;
		EngineHost.RunFrame();
		Assert.Same(a, src.clip);
		Assert.True(src.isPlaying);
		Assert.False(loop.isPlaying);

		// B starts just before A ends, and loops.
		EngineHost.RunSeconds(1f);
		// After one second, A (1 s long) is at or near its end and B plays on the loop source.
		// Three seconds later, longer than B's 2 s, B still plays, so it loops.
		Assert.True(loop.isPlaying);
		Assert.Same(b, loop.clip);
		EngineHost.RunSeconds(3f);
		Assert.True(loop.isPlaying);

		// Dropping below the threshold stops B at once and puts C on the main source; C lasts 0.5
		// s, so 0.6 s later it has finished.
		lever.Value = 0.5f;
		EngineHost.RunFrame();
		Assert.False(loop.isPlaying);
		Assert.Same(c, src.clip);
		Assert.True(src.isPlaying);
		EngineHost.RunSeconds(0.6f);
		Assert.False(src.isPlaying);
	}

	// One-shots and random sounds.
	[Fact]
	public void BucketOfThreeClipsPlaysEachOnceInItsFirstThreeCalls()
	{
		AudioSource src = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("bed");
			src = Source(go, null);
			PlayOneSoundRandomBucket bucket = go.AddComponent<PlayOneSoundRandomBucket>();
			bucket.audioTag = "close";
			bucket.sounds = new List<AudioClip> { Clip("a", 1f), Clip("b", 1f), Clip("c", 1f) };
		});
		EngineHost.RunFrame();
		// Three calls for three clips, sent through SendMessage with the tag as the argument.
		// Sorted, the names played must be exactly a, b and c, so no clip repeats before each has
		// played once.
		for (int i = 0; i < 3; i++)
			src.gameObject.SendMessage("MsgPlayOneSound", "close");

		List<string> played = OneShotNames(src);
		played.Sort();
		Assert.Equal(new[] { "a", "b", "c" }, played);
	}

	[Fact]
	public void PlayClipsABPlaysAThenLoopsBOnTheSameSource()
	{
		AudioSource src = null;
		AudioClip a = Clip("intro", 1f), b = Clip("loop", 2f);
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("music");
			src = Source(go, null);
			// With offsetB at 0.1, the test expects B on the source by 0.95 s, before A's 1 s clip
			// has run out.
			Set(go.AddComponent<PlayClipsAB>(), "srcAudio", src, "clipA", a, "clipB", b, "offsetB", 0.1f);
		});
		EngineHost.RunFrame();
		Assert.Same(a, src.clip);
		Assert.False(src.loop);
		Assert.True(src.isPlaying);

		EngineHost.RunSeconds(0.95f);
		Assert.Same(b, src.clip);
		Assert.True(src.loop);
		// Once B is in place the script removes itself, and B keeps looping on the same source
		// afterwards.
		Assert.Null(src.GetComponent<PlayClipsAB>());
		EngineHost.RunSeconds(5f);
		Assert.True(src.isPlaying);
	}

	// Fades. The level's end hands its voice over to fade out, as Bedroom does.
	[Fact]
	public void HandedOffVoiceFadesToSilenceOutlivesItsSceneAndIsGone()
	{
		// Two empty scenes are registered so the test can load one and then leave it; the voice is
		// built as a child of the level object while Level is the loaded scene.
		EngineHost.RegisterScene("Level", () => { });
		EngineHost.RegisterScene("Next", () => { });
		UnityEngine.SceneManagement.SceneManager.LoadScene("Level");
		EngineHost.RunFrame();
		AudioSource voice = null;
		EngineHost.Build(() =>
		{
			GameObject level = new GameObject("level");
			GameObject go = new GameObject("voice");
			go.transform.SetParent(level.transform, false);
			// Looping and playing on awake, the 10 s hum is still sounding when the handoff
			// happens.
			voice = Source(go, Clip("hum", 10f), true, true);
		});
		EngineHost.RunFrame();

		GameObject obj = voice.gameObject;
		// The fade and the handoff are added after the scene is built. The handoff's 10 s deletion
		// time is longer than the whole test runs, so it cannot be what ends the voice.
		obj.AddComponent<FadeOutAudio>().fadeLerp = 0.05f;
		HandoffThing handoff = obj.AddComponent<HandoffThing>();
		handoff.timeBeforeDeletion = 10f;
		handoff.Handoff();
		// Loading Next removes the level object, yet the voice object survives partway through its
		// fade.
		UnityEngine.SceneManagement.SceneManager.LoadScene("Next");
		EngineHost.RunFrames(20);
		Assert.Null(GameObject.Find("level"));
		// Unity objects convert to bool: true while alive and false once destroyed, so these
		// asserts test survival rather than a null reference.
		Assert.True(obj);
		Assert.InRange(voice.volume, 0.2f, 0.5f);

		// Silent well before the handoff's own deletion time.
		EngineHost.RunSeconds(3f);
		Assert.False(obj);
	}

	// Music start and sync; the settings' volumes reach the global mixer.
	[Fact]
	public void GlobalMixerLevelsWritesBothRootVolumesAsDecibels()
	{
		// The mixer exposes both root volumes at a starting value of 0 dB, so any other value read
		// back was written by GlobalMixerLevels.
		AudioMixer mixer = new AudioMixer("globalMixer", "Master/Music", "Master/Sfx").Expose("MusicRootVol", 0f).Expose("SfxRootVol", 0f);
		EngineHost.Build(() =>
		{
			GameSettings settings = new GameObject("meta").AddComponent<GameSettings>();
			settings.settingMusicVolLevel = 0.1f;
			settings.settingSfxVolLevel = 0f;
			Set(new GameObject("levels").AddComponent<GlobalMixerLevels>(), "amxGlobalMixer", mixer);
		});
		EngineHost.RunFrame();

		mixer.GetFloat("MusicRootVol", out float music);
		mixer.GetFloat("SfxRootVol", out float sfx);
		// The settings hold linear levels, and the mixer receives decibels. 0.1 becomes −20 dB,
		// the value of 20 × log10(0.1), checked to three decimals. 0, whose logarithm has no
		// finite value, becomes the floor of −80 dB.
		Assert.Equal(-20f, music, 3);
		Assert.Equal(-80f, sfx);
	}

	// The other audio scripts.

	[Fact]
	public void InterpolatorValueMapsOntoVolumesAndPan()
	{
		AudioSource hum = null, pannedL = null, skipped = null;
		AudioWithControlInterpolator withControl = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("dial");
			WidgetControlBase control = go.AddComponent<WidgetControlBase>();
			control.interpolator = go.AddComponent<Interpolator>();
			// All three users of the interpolator share this one, and it is set to 0.25 before
			// anything runs.
			control.interpolator.Value = 0.25f;
			GameObject a = new GameObject("hum");
			hum = Source(a, Clip("hum", 1f));
			AudioWithInterpolator with = a.AddComponent<AudioWithInterpolator>();
			with.interpolator = control.interpolator;
			with.minVol = 0.2f;
			with.maxVol = 0.6f;
			withControl = new GameObject("whir").AddComponent<AudioWithControlInterpolator>();
			withControl.control = control;
			withControl.clip = Clip("whir", 1f);
			pannedL = Source(go, Clip("l", 1f));
			Set(go.AddComponent<AudioPanningOnInterpolator>(), "audioSrcs", new[] { pannedL }, "interpolator", control.interpolator);
			GameObject s = new GameObject("skip");
			skipped = Source(s, Clip("long", 4f));
			Set(s.AddComponent<AudioSkipAhead>(), "skipTime", 1.5f);
		});
		// The volume is mapped inside Build, before any frame: 0.25 of the way from minVol 0.2 to
		// maxVol 0.6 is 0.2 + 0.25 × 0.4 = 0.3.
		Assert.Equal(0.3f, hum.volume, 4);
		EngineHost.RunFrame();

		// The test added no source to the whir object, so this is the source
		// AudioWithControlInterpolator made itself: looping, playing, at the control's value of
		// 0.25.
		AudioSource whir = withControl.GetComponent<AudioSource>();
		Assert.True(whir.isPlaying && whir.loop);
		Assert.Equal(0.25f, whir.volume);
		// The pan follows the value across the stereo range: 0.25 maps to 2 × 0.25 − 1 = −0.5,
		// left of centre.
		Assert.Equal(-0.5f, pannedL.panStereo);
		// By the first frame AudioSkipAhead has moved the 4 s clip's playback position to
		// skipTime, 1.5 s.
		Assert.Equal(1.5f, skipped.time);
	}

	[Fact]
	public void MessageFadesAndACurveFadeDriveTheVolumeOnlyWhileFading()
	{
		AudioSource src = null, curved = null;
		Interpolator gate = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("radio");
			src = Source(go, Clip("song", 5f), true);
			src.volume = 0.8f;
			go.AddComponent<FadeAudio>().interpolator = go.AddComponent<Interpolator>();
			GameObject c = new GameObject("swell");
			gate = c.AddComponent<Interpolator>();
			curved = Source(c, Clip("swell", 5f), true, true);
			Set(c.AddComponent<FadeInCurveOnInterpolator>(), "srcAudio", curved, "interpolator", gate, "curve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)), "destroyType", Destroyables.GameObject);
		});
		// MsgFadeAudioIn starts playback at once, and the source's own 0.8 is the level the fade
		// climbs back to after 300 frames.
		src.gameObject.SendMessage("MsgFadeAudioIn");
		Assert.True(src.isPlaying);
		EngineHost.RunFrames(300);
		Assert.Equal(0.8f, src.volume, 3);
		// Settled, the fade leaves the volume to others.
		src.volume = 0.3f;
		EngineHost.RunFrame();
		Assert.Equal(0.3f, src.volume);
		// The fade-out starts from full volume.
		src.gameObject.SendMessage("MsgFadeAudioOut");
		// Two frames after MsgFadeAudioOut the volume is just under 0.8, even though 0.3 was the
		// last value written; 300 frames then bring it to 0 within three decimals.
		EngineHost.RunFrames(2);
		Assert.InRange(src.volume, 0.7f, 0.8f);
		EngineHost.RunFrames(300);
		Assert.Equal(0f, src.volume, 3);

		// The curve waits for the threshold, then follows time from there.
		Assert.Equal(1f, curved.volume);
		// Until the gate opens, the curve leaves the volume at the source's default of 1. Setting
		// the gate to 1 starts the linear curve from 0, so half a second in the volume is near
		// 0.5.
		gate.Value = 1f;
		EngineHost.RunSeconds(0.5f);
		Assert.InRange(curved.volume, 0.4f, 0.6f);
		EngineHost.RunSeconds(0.6f);
		// The curve runs from 0 to 1 over one second. 1.1 s after the gate opened it has ended,
		// and with destroyType set to GameObject the whole swell object has been destroyed.
		Assert.False(curved.gameObject);
	}

	[Fact]
	public void FadeInAllAudioStartsEverySourceTogetherAndFadesThemAsOne()
	{
		AudioSource[] srcs = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("ensemble");
			Source(go, Clip("a", 3f), true, true);
			Source(go, Clip("b", 3f), true, true);
			// Both sources are set to play on awake, yet neither plays before the first frame; the
			// fade script starts them itself.
			Set(go.AddComponent<FadeInAllAudio>(), "interpolator", go.AddComponent<Interpolator>(), "targetVolume", 0.5f);
			srcs = go.GetComponents<AudioSource>();
		});
		Assert.False(srcs[0].isPlaying || srcs[1].isPlaying);
		EngineHost.RunFrames(5);
		Assert.True(srcs[0].isPlaying && srcs[1].isPlaying);
		// Equal playback times show the two sources started on the same frame; equal volumes show
		// one fade drives both toward targetVolume 0.5.
		Assert.Equal(srcs[0].time, srcs[1].time);
		Assert.InRange(srcs[0].volume, 0.1f, 0.4f);
		Assert.Equal(srcs[0].volume, srcs[1].volume);
		EngineHost.RunFrames(100);
		Assert.InRange(srcs[1].volume, 0.49f, 0.5f);
		// About a hundred frames later the volume is within 0.01 of the target, and the script has
		// removed itself.
		Assert.Null(srcs[0].GetComponent<FadeInAllAudio>());
	}

	[Fact]
	public void ShuffleBucketNeverRepeatsUntilAllPlayedAndAnswersOnlyItsTagWhileEnabled()
	{
		AudioSource src = null;
		PlayOneSoundRandomBucket bucket = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("flip");
			src = Source(go, null);
			bucket = go.AddComponent<PlayOneSoundRandomBucket>();
			bucket.audioTag = "flip";
			bucket.sounds = new List<AudioClip> { Clip("a", 1f), Clip("b", 1f), Clip("c", 1f), Clip("d", 1f) };
		});
		EngineHost.RunFrame();
		// Forty calls on a four-clip bucket make ten rounds. Every block of four, in play order,
		// must hold four distinct names, so no clip repeats until all four have played.
		for (int i = 0; i < 40; i++)
			bucket.MsgPlayOneSound("flip");
		List<string> played = OneShotNames(src);
		for (int round = 0; round < 10; round++)
			Assert.Equal(4, new HashSet<string>(played.GetRange(round * 4, 4)).Count);

		// A call with a different tag and a call after disabling the bucket each add nothing, so
		// the count stays at the forty from the rounds.
		bucket.MsgPlayOneSound("ltFlip");
		bucket.enabled = false;
		bucket.MsgPlayOneSound("flip");
		Assert.Equal(40, src.OneShots.Count);
	}

	[Fact]
	public void ClipEndStopsANonLoopingSourceAndTheWaitingScriptPlaysItsOwn()
	{
		AudioSource other = null, next = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("music");
			// The 1 s intro plays on awake without looping; the theme waits for it.
			other = Source(go, Clip("intro", 1f), false, true);
			next = Source(go, Clip("theme", 5f));
			Set(go.AddComponent<PlayWhenOtherClipFinished>(), "srcOther", other, "srcAudio", next);
		});
		// At 0.9 s the intro still plays. By 1.1 s it has ended, the theme has started and the
		// waiting script has removed itself.
		EngineHost.RunSeconds(0.9f);
		Assert.True(other.isPlaying);
		Assert.False(next.isPlaying);

		EngineHost.RunSeconds(0.2f);
		Assert.False(other.isPlaying);
		Assert.True(next.isPlaying);
		Assert.Null(next.GetComponent<PlayWhenOtherClipFinished>());
	}

	[Fact]
	public void ReleaseBeforeClipAEndsNeverStartsTheLoopAndPlaysC()
	{
		GameObject handle = null;
		AudioSource src = null, loop = null;
		AudioClip c = Clip("c", 0.5f);
		EngineHost.Build(() =>
		{
			handle = new GameObject("handle");
			GameObject go = new GameObject("horn");
			src = Source(go, null);
			loop = Source(go, null);
			Widget w = go.AddComponent<Widget>();
			w.colliderObject = handle;
			Set(go.AddComponent<AudioAbcWhileHeld>(), "watchedWidget", w, "srcAudio", src, "srcAudioLoop", loop, "clipA", Clip("a", 1f), "clipB", Clip("b", 2f), "clipC", c);
		});
		EngineHost.RunFrame();
		Grab(handle);
		// The release comes at 0.5 s, halfway through A's 1 s clip. C goes onto the main source at
		// once, and the loop does not start even two seconds later.
		EngineHost.RunSeconds(0.5f);
		Release();
		Assert.Same(c, src.clip);
		EngineHost.RunSeconds(2f);
		Assert.False(loop.isPlaying);

		// Held past A, the loop starts and the release stops it.
		Grab(handle);
		// Held for 1.1 s, past A's end, B plays looping on the loop source; the release stops it
		// within the same call, with no frame in between.
		EngineHost.RunSeconds(1.1f);
		Assert.True(loop.isPlaying);
		Assert.True(loop.loop);
		Release();
		Assert.False(loop.isPlaying);
	}

	[Fact]
	public void SceneRelayedGrabFadesUpTheSilentJoystickLoop()
	{
		GameObject handle = null;
		AudioSource src = null;
		EngineHost.Build(() =>
		{
			handle = new GameObject("handle");
			GameObject go = new GameObject("stick");
			go.AddComponent<Widget>().colliderObject = handle;
			src = Source(go, Clip("buzz", 1f), true);
			// The scene places the relays that the script never adds itself.
			foreach (Events e in new[] { Events.EvtGrabbedWidget, Events.EvtReleasedWidget })
			{
				// One relay per event, each given the message name that
				// SendMessageOnEvent.MessageFor returns for it, so the joystick script receives
				// grab and release as messages.
				SendMessageOnEvent relay = go.AddComponent<SendMessageOnEvent>();
				relay.evt = e;
				relay.message = SendMessageOnEvent.MessageFor(e);
			}
			go.AddComponent<AudioVolOnJoystickHold>();
			// The controller snaps to the same handle; the log line checked after the grab shows
			// the relayed grab reached it.
			go.AddComponent<GenericObjectController>().snappingAffordance = handle;
		});
		EngineHost.RunFrame();
		// The loop plays from the first frame but silently. A grab fades it to 1 within 100
		// frames, and a release fades it back to 0.
		Assert.True(src.isPlaying);
		Assert.Equal(0f, src.volume);

		Grab(handle);
		Assert.Contains("grabbed generic object on stick", EngineHost.Logs);
		EngineHost.RunFrames(100);
		Assert.Equal(1f, src.volume);
		Release();
		EngineHost.RunFrames(100);
		Assert.Equal(0f, src.volume);
	}

	[Fact]
	public void HoverPicksTheNextClipFadesInAndStopsOnceFadedOut()
	{
		Widget widget = null;
		AudioSource src = null;
		PlayAudioLoopWhileHovered hover = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("bell");
			widget = go.AddComponent<Widget>();
			src = Source(go, null, true);
			hover = go.AddComponent<PlayAudioLoopWhileHovered>();
			hover.minVol = 0.2f;
			hover.audioClips = new[] { Clip("x", 1f), Clip("y", 1f) };
		});
		EngineHost.RunFrame();
		// The minVol of 0.2 is on the source by the first frame, before any hover.
		Assert.Equal(0.2f, src.volume);

		List<string> clips = new List<string>();
		// Two hover rounds. Each hover pushes a list holding this widget, puts a clip on the
		// source and fades it to 1. Each unhover, pushed with no payload, fades the source down
		// and stops playback.
		for (int i = 0; i < 2; i++)
		{
			EventManager.Push(Events.EvtHoverWidget.ToString(), new object[] { new List<Widget> { widget } });
			clips.Add(src.clip.name);
			EngineHost.RunFrames(100);
			Assert.True(src.isPlaying);
			Assert.Equal(1f, src.volume, 4);
			EventManager.Push(Events.EvtUnhoverWidget.ToString(), null);
			EngineHost.RunFrames(100);
			Assert.False(src.isPlaying);
			// The floor stays even when unhovered.
			Assert.Equal(0.2f, src.volume, 4);
		}
		clips.Sort();
		// Sorted, the two rounds' clips are x and y, so the second hover picked the clip the first
		// one did not.
		Assert.Equal(new[] { "x", "y" }, clips);
	}

	[Fact]
	public void MovementFadesASoundUpAndStillnessFadesItDown()
	{
		Interpolator watched = null;
		AudioSource src = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("wheel");
			watched = go.AddComponent<Interpolator>();
			src = Source(go, Clip("spin", 1f), true);
			go.AddComponent<AudioVolOnInterpolatorMoving>().watchedInterpolator = watched;
		});
		EngineHost.RunFrame();
		// Sixty frames of steady movement, 0.05 per frame, bring the loop up to full; a hundred
		// still frames then take it down to 0.
		for (int i = 0; i < 60; i++)
		{
			watched.Value += 0.05f;
			EngineHost.RunFrame();
		}
		Assert.True(src.isPlaying);
		Assert.InRange(src.volume, 0.99f, 1f);

		EngineHost.RunFrames(100);
		Assert.Equal(0f, src.volume);
	}

	[Fact]
	public void AStartOfMovementFiresOneShotPerGrab()
	{
		GameObject handle = null;
		Interpolator interp = null;
		AudioSource src = null;
		EngineHost.Build(() =>
		{
			handle = new GameObject("handle");
			GameObject go = new GameObject("drawer");
			go.AddComponent<Widget>().colliderObject = handle;
			interp = go.AddComponent<Interpolator>();
			src = Source(go, null);
			PlayAudioWhenInterpolatorStartsMoving p = go.AddComponent<PlayAudioWhenInterpolatorStartsMoving>();
			p.interpolator = interp;
			p.srcAudio = src;
			p.audioClip = Clip("slide", 1f);
		});
		EngineHost.RunFrame();
		// Unheld movement plays nothing.
		interp.Value = 0.5f;
		EngineHost.RunFrame();
		// Only movement while held counts. Two moves within one hold give a single one-shot, at
		// the start of the movement.
		Grab(handle);
		for (int i = 0; i < 2; i++)
		{
			interp.Value += 0.2f;
			EngineHost.RunFrame();
		}
		Assert.Single(src.OneShots);

		// A fresh grab rearms the script: moving back to 0 in the next hold plays a second
		// one-shot.
		Release();
		Grab(handle);
		interp.Value = 0f;
		EngineHost.RunFrame();
		Assert.Equal(2, src.OneShots.Count);
	}

	[Fact]
	public void MusicSwitchesAtTheLoopsWrapAfterTheThreshold()
	{
		Interpolator interp = null;
		AudioSource looping = null, live = null;
		GameObject kill = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("music");
			interp = go.AddComponent<Interpolator>();
			looping = Source(go, Clip("bar", 1f), true, true);
			kill = new GameObject("calm");
			GameObject liveObj = new GameObject("busy");
			live = Source(liveObj, Clip("busy", 1f), true);
			liveObj.SetActive(false);
			// srcsKill holds the calm source on its own object; srcsLive holds the busy source,
			// whose object starts inactive.
			Set(go.AddComponent<SwitchMusicOnInterpolatorAfterLoop>(), "watchedInterpolator", interp, "srcLooping", looping,
				"srcsKill", new List<AudioSource> { Source(kill, Clip("calm", 1f), true, true) }, "srcsLive", new List<AudioSource> { live }, "liveVol", 0.7f);
		});
		// The looping bar is 1 s long. The value crosses at 0.2 s, and at 0.8 s the loop has not
		// yet wrapped, so nothing has switched. By 1.1 s it has wrapped: the calm object is
		// destroyed and the busy source plays at liveVol 0.7.
		EngineHost.RunSeconds(0.2f);
		interp.Value = 1f;
		EngineHost.RunSeconds(0.6f);
		Assert.True(kill);
		Assert.False(live.isPlaying);

		EngineHost.RunSeconds(0.3f);
		Assert.False(kill);
		Assert.True(live.isPlaying);
		Assert.Equal(0.7f, live.volume);
	}

	[Fact]
	public void MusicStartsAllSourcesTogetherAndResyncsThemToTheReference()
	{
		AudioSource refSrc = null, drum = null, bass = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("music");
			refSrc = Source(go, Clip("ref", 8f), true, true);
			drum = Source(go, Clip("drum", 8f), true, true);
			bass = Source(go, Clip("bass", 8f), true, true);
			Set(go.AddComponent<WaitOnAllAudioBeforeStarting>(), "srcs", new List<AudioSource> { refSrc, drum, bass });
			SyncMusic sync = go.AddComponent<SyncMusic>();
			sync.refSource = refSrc;
			// The sources list holds a null entry; the empty Errors check at the end expects no
			// error from it.
			sync.sources = new List<AudioSource> { drum, bass, null };
			sync.doInitialSyncThenPlayAll = true;
			sync.musicSyncFreq = 1f;
		});
		// The play-on-awake sources wait until WaitOnAllAudioBeforeStarting starts them; three
		// frames later all three play, with the drum at the reference's time.
		Assert.False(refSrc.isPlaying);
		EngineHost.RunFrames(3);
		Assert.True(refSrc.isPlaying && drum.isPlaying && bass.isPlaying);
		Assert.Equal(refSrc.time, drum.time);

		// A drifted layer is pulled back at the next sync.
		drum.time += 0.25f;
		// With musicSyncFreq at 1, a sync falls within the next 1.1 s and pulls the drum's 0.25 s
		// drift back to the reference's time, to two decimals.
		EngineHost.RunSeconds(1.1f);
		Assert.Equal(refSrc.time, drum.time, 2);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void FadeInsReachTheirTargetThenRemoveThemselves()
	{
		AudioSource one = null, layer = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("room");
			one = Source(go, Clip("room", 4f), true, true);
			one.volume = 0.6f;
			go.AddComponent<FadeInAudio>();
			GameObject l = new GameObject("layer");
			layer = Source(l, Clip("layer", 4f), true, true);
			l.AddComponent<MusicLayer>().maxVol = 0.8f;
		});
		// FadeInAudio has zeroed the volume and held playback before any frame runs, and the 0.6
		// set beforehand becomes its target.
		Assert.Equal(0f, one.volume);
		Assert.False(one.isPlaying);
		EngineHost.RunFrames(10);
		Assert.True(one.isPlaying && layer.isPlaying);
		Assert.InRange(one.volume, 0.1f, 0.5f);

		// After 200 more frames the volume is just under 0.6, and neither FadeInAudio nor any
		// Interpolator remains on the object; MusicLayer has brought its layer to maxVol 0.8.
		EngineHost.RunFrames(200);
		Assert.InRange(one.volume, 0.59f, 0.6f);
		Assert.Null(one.GetComponent<FadeInAudio>());
		Assert.Null(one.GetComponent<Interpolator>());
		Assert.Equal(0.8f, layer.volume, 3);
	}

	[Fact]
	public void MixerVariableFollowsItsInterpolatorAndAMissingParameterIsReported()
	{
		AudioMixer mixer = new AudioMixer("m").Expose("Cutoff", 0f);
		Interpolator interp = null;
		MixerVariableOnInterpolator bad = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("knob");
			interp = go.AddComponent<Interpolator>();
			// Two scripts share one interpolator. One names the exposed Cutoff, the other a name
			// the mixer lacks, and bad ends up holding the second.
			foreach (string param in new[] { "Cutoff", "Cutof" })
			{
				MixerVariableOnInterpolator m = go.AddComponent<MixerVariableOnInterpolator>();
				m.mixer = mixer;
				m.targetVariable = param;
				m.interpolator = interp;
				m.minVal = 500f;
				m.maxVal = 1500f;
				bad = m;
			}
		});
		interp.Value = 0.25f;
		EngineHost.RunFrame();

		mixer.GetFloat("Cutoff", out float cutoff);
		// 0.25 of the way from 500 to 1500 is 500 + 0.25 × 1000 = 750. The misnamed script is
		// destroyed after logging exactly one error.
		Assert.Equal(750f, cutoff);
		Assert.False(bad);
		Assert.Single(EngineHost.Errors);
	}

	[Fact]
	public void ParticleBirthsAndDeathsPlayTheirSounds()
	{
		AudioSource src = null;
		ParticleSystem ps = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("sparks");
			ps = go.AddComponent<ParticleSystem>();
			ParticleSystem.MainModule main = ps.main;
			// The system does not play on awake, so nothing is born until Emit(3); the 0.5 s
			// lifetime sets when the deaths come.
			main.playOnAwake = false;
			main.startLifetime = 0.5f;
			src = Source(go, null);
			Set(go.AddComponent<AudioOnParticleSystemEvent>(), "sndBirth", Clip("pop", 0.2f), "sndDeath", Clip("fizz", 0.2f), "minDeathPitch", 0.5f, "maxDeathPitch", 1.5f);
		});
		EngineHost.RunFrame();
		// Three births on one frame give a single pop, not three.
		ps.Emit(3);
		EngineHost.RunFrame();
		Assert.Equal(new[] { "pop" }, OneShotNames(src));

		// The death sound has a pitch range, so it plays on a source of its own, gone after twice
		// the clip's length.
		EngineHost.RunSeconds(0.55f);
		AudioSource[] sources = src.GetComponents<AudioSource>();
		Assert.Equal(2, sources.Length);
		Assert.Equal("fizz", sources[1].OneShots[0].clip.name);
		Assert.InRange(sources[1].pitch, 0.5f, 1.5f);
		// At 0.55 s the run has just passed the 0.5 s lifetime, so the particles have died. Half a
		// second more is beyond twice the 0.2 s clip, 0.4 s, so the extra source is gone.
		EngineHost.RunSeconds(0.5f);
		Assert.Single(src.GetComponents<AudioSource>());
	}

	[Fact]
	public void OneShotTriggersPlayOnTheirCue()
	{
		AudioSource src = null, clock = null;
		GameObject go = null;
		AudioClip chime = Clip("chime", 1f), drip = Clip("drip", 1f);
		EngineHost.Build(() =>
		{
			go = new GameObject("props");
			src = Source(go, null);
			PlayOneShotOnEnabled onEnabled = go.AddComponent<PlayOneShotOnEnabled>();
			onEnabled.srcAudio = src;
			onEnabled.sndClip = chime;
			Set(go.AddComponent<PlaySoundOnParticleCollision>(), "audioClip", drip, "volume", 0.5f);
			go.AddComponent<AudioIntermittent>().clips = new[] { drip };
			Set(go.AddComponent<PlayOneSoundRandom>(), "audioTag", "drip", "sounds", new[] { drip }, "srcAudio", src);
			GameObject c = new GameObject("clock");
			clock = Source(c, null);
			// An initialMaxPeriod of 0 with both periods at 2 s makes the clock's one-shots fall a
			// fixed two seconds apart.
			Set(c.AddComponent<PlayOneSoundRandomInterval>(), "srcAudio", clock, "initialMaxPeriod", 0f, "minPeriod", 2f, "maxPeriod", 2f, "clips", new List<AudioClip> { chime });
		});
		// The first frame plays only the enable chime; the other scripts wait for their cues.
		EngineHost.RunFrame();
		Assert.Equal(new[] { "chime" }, OneShotNames(src));

		// The collision, MsgPlayAudioClip and the drip tag each add a drip, while the tick tag
		// matches nothing. That leaves one chime and three drips, and the collision's drip, second
		// in the list, plays at volume 0.5.
		go.SendMessage("OnParticleCollision", new GameObject("ground"));
		go.SendMessage("MsgPlayAudioClip");
		go.SendMessage("MsgPlayOneSound", "drip");
		go.SendMessage("MsgPlayOneSound", "tick");
		Assert.Equal(new[] { "chime", "drip", "drip", "drip" }, OneShotNames(src));
		Assert.Equal(0.5f, src.OneShots[1].volumeScale);

		// Every enable plays again; the interval sound comes every two seconds.
		go.SetActive(false);
		go.SetActive(true);
		// Deactivating and reactivating plays the chime again, making five. Over five seconds the
		// clock plays three times, which fits a play near the start and then one at 2 s and one at
		// 4 s.
		Assert.Equal(5, src.OneShots.Count);
		EngineHost.RunSeconds(5f);
		Assert.Equal(3, clock.OneShots.Count);
	}
}
