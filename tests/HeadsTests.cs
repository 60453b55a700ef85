using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using Gnog;
using Xunit;

// Records the head and carousel events it is registered for, as a scene's listener would get them.
public class HeadEventLog : MonoBehaviour
{
	public List<string> log = new List<string>();
	void MsgGnogStartFlip(FlipFacingInfo i) { log.Add("StartFlip " + i.sender.name + " " + i.wasOnFront); }
	void MsgGnogStopFlip() { log.Add("StopFlip"); }
	void MsgGnogArrivesFace(GenericFacingControls h) { log.Add("Face " + h.name); }
	void MsgGnogArrivesBack(GenericFacingControls h) { log.Add("Back " + h.name); }
	void MsgCarouselStartsRotating(bool left) { log.Add("Starts " + left); }
	void MsgCarouselStopsRotating(CarouselCycleInfo i) { log.Add("Stops " + i.fromHead.name + ">" + i.toHead.name); }
	void MsgGnogLevelStarts() { log.Add("LevelStarts"); }
	void MsgControlsDisabled(bool recentre) { log.Add("Disabled"); }
	void MsgControlsEnabled() { log.Add("Enabled"); }
}

public class HeadsTests : EngineTest
{
	static AudioClip Clip(string name)
	{
		return AudioClip.Create(name, 1000, 1, 1000, false);
	}

	static GenericFacingControls Head(string name)
	{
		return new GameObject(name).AddComponent<GenericFacingControls>();
	}

	static List<string> Listen(params Events[] events)
	{
		GameObject go = new GameObject("listener");
		foreach (Events e in events)
			go.AddSendMessageComponent(e);
		return go.AddComponent<HeadEventLog>().log;
	}

	static List<string> ListenToFlips()
	{
		return Listen(Events.EvtGnogStartFlip, Events.EvtGnogStopFlip, Events.EvtGnogArrivesFace, Events.EvtGnogArrivesBack);
	}

	// A head facing the camera after its first frame, with a log of its flip events.
	static GenericFacingControls StartedHead(out List<string> log)
	{
		GenericFacingControls head = null;
		List<string> flips = null;
		EngineHost.Build(() =>
		{
			head = Head("head");
			flips = ListenToFlips();
		});
		EngineHost.RunFrame();
		log = flips;
		return head;
	}

	static float Param(AudioMixer mixer, string name)
	{
		float v;
		Assert.True(mixer.GetFloat(name, out v));
		return v;
	}

	// A flip turns the head between its stances and reports start, stop and arrival.
	[Fact]
	public void FlipFromTheFaceTurnsTheHeadRoundAndArrivesAtTheBack()
	{
		List<string> log;
		GenericFacingControls head = StartedHead(out log);
		Assert.True(head.FacingCamera);

		head.Flip(true);
		Assert.True(head.Flipping);
		EngineHost.RunFrames(5);
		Assert.InRange(head.interpolator.Value, 0.1f, 1.9f);
		Assert.InRange(head.FlipAlong, 0.05f, 0.95f);
		EngineHost.RunFrames(100);

		Assert.False(head.Flipping);
		Assert.True(head.FacingBackground);
		Assert.False(head.FacingCamera);
		Assert.Equal(0f, head.interpolator.Value);
		Assert.True(Vector3.Distance(Vector3.back, head.transform.forward) < 0.01f);
		Assert.Equal(new[] { "StartFlip head True", "StopFlip", "Back head" }, log);
	}

	// From the back, a left flip jumps to 4 and heads for 6; past 4 the value folds back toward
	// 2, the face. A right flip from the face ends at 4, also the back.
	[Fact]
	public void FlipsFromTheBackComeRoundToTheFaceEitherWay()
	{
		List<string> log;
		GenericFacingControls head = StartedHead(out log);
		head.Flip(false);
		EngineHost.RunFrames(100);
		Assert.Equal(4f, head.interpolator.Value);
		Assert.True(head.FacingBackground);

		head.Flip(true);
		EngineHost.RunFrames(2);
		Assert.InRange(head.interpolator.Value, 3f, 4f);
		EngineHost.RunFrames(100);
		Assert.True(head.FacingCamera);
		Assert.Equal(2f, head.interpolator.Value);
		Assert.True(Vector3.Distance(Vector3.forward, head.transform.forward) < 0.01f);
		Assert.Equal(new[] { "StartFlip head True", "StopFlip", "Back head", "StartFlip head False", "StopFlip", "Face head" }, log);
	}

	// A head out of focus, disabled or grabbing refuses a flip; a forced flip turns it anyway,
	// without announcing the start (only the head in focus does).
	[Fact]
	public void FlipIsRefusedOutOfFocusDisabledOrGrabbingUnlessForced()
	{
		List<string> log;
		GenericFacingControls head = StartedHead(out log);
		head.Disabled = true;
		head.Flip(true);
		head.Disabled = false;
		head.SendMessage("MsgGrabbedWidget", head.gameObject);
		head.Flip(true);
		head.SendMessage("MsgReleasedWidget");
		head.IsInFocus = false;
		head.Flip(true);
		Assert.False(head.Flipping);

		head.Flip(true, true);
		Assert.True(head.Flipping);
		EngineHost.RunFrames(100);
		Assert.True(head.FacingBackground);
		Assert.Equal(new[] { "StopFlip", "Back head" }, log);
	}

	// A flip sent back to the face mid-motion (both stances cleared) arrives at the face.
	[Fact]
	public void FlipRetargetedToTheFaceMidMotionArrivesAtTheFace()
	{
		List<string> log;
		GenericFacingControls head = StartedHead(out log);
		head.Flip(true);
		EngineHost.RunFrames(3);
		head.Flip(false);
		EngineHost.RunFrames(100);
		Assert.False(head.Flipping);
		Assert.True(head.FacingCamera);
		Assert.Equal(new[] { "StartFlip head True", "StartFlip head False", "StopFlip", "Face head" }, log);
	}

	// A flip plays the head's flip sounds once each, though its ambience listens for flips
	// too, pans its source inside, opens the back's mixer effect, and the first flip starts the
	// music, fading it in once.
	[Fact]
	public void FlipPlaysItsSoundsPansInsideOpensTheBackEffectAndStartsTheMusic()
	{
		GenericFacingControls head = null;
		AudioSource src = null, music = null;
		AudioMixer mixer = new AudioMixer("level").Expose("backFx", -80f).Expose("musicIn", -80f);
		EngineHost.Build(() =>
		{
			head = Head("head");
			src = head.gameObject.AddComponent<AudioSource>();
			GnogFlipAudio flipAudio = head.gameObject.AddComponent<GnogFlipAudio>();
			flipAudio.ltFlipSounds = new[] { Clip("lt") };
			flipAudio.rtFlipSounds = new[] { Clip("rt") };
			flipAudio.flipSounds = new AudioClip[0];
			head.gameObject.AddComponent<GnogAudioAmbience>().clip = Clip("hum");

			AudioPanningHeadFacingControl pan = head.gameObject.AddComponent<AudioPanningHeadFacingControl>();
			EngineHost.SetField(pan, "watchedHead", head);
			EngineHost.SetField(pan, "insidePanning", -1f);
			EngineHost.SetField(pan, "outsidePanning", 0.5f);

			GnogOrientationMixerGroupEffect fx = new GameObject("fx").AddComponent<GnogOrientationMixerGroupEffect>();
			fx.watchedHead = head;
			fx.facing = FacingDirection.Back;
			fx.effectName = "backFx";
			fx.amxMixer = mixer;

			GameObject musicGo = new GameObject("music");
			music = musicGo.AddComponent<AudioSource>();
			music.clip = Clip("theme");
			music.loop = true;
			music.playOnAwake = false;
			StartMusicOnFlipOrCycle starter = musicGo.AddComponent<StartMusicOnFlipOrCycle>();
			starter.musicSources = new[] { music };
			starter.amxFadeInMixer = mixer;
			starter.fadeInParameter = "musicIn";
		});
		EngineHost.RunFrames(100);
		Assert.Equal(-80f, Param(mixer, "backFx"));
		Assert.Equal(0.5f, src.panStereo, 3);
		Assert.False(music.isPlaying);

		head.Flip(false);
		Assert.Equal(new[] { "lt", "rt" }, src.OneShots.ConvertAll(s => s.clip.name));
		EngineHost.RunFrames(10);
		Assert.InRange(Param(mixer, "backFx"), -79f, -1f);
		Assert.InRange(Param(mixer, "musicIn"), -79f, -1f);
		Assert.True(music.isPlaying);
		EngineHost.RunFrames(150);
		Assert.Equal(0f, Param(mixer, "backFx"));
		Assert.Equal(-1f, src.panStereo, 3);
		Assert.Equal(0f, Param(mixer, "musicIn"));
		Assert.Null(music.GetComponent<StartMusicOnFlipOrCycle>());
		Assert.Null(music.GetComponent<SendMessageOnEvent>());
	}

	// Each candy face's voice fades in while the face is shown and out once it goes.
	[Fact]
	public void CandyFaceVoicesFollowWhichFacesAreShown()
	{
		GameObject[] faces = new GameObject[3];
		Interpolator[] vols = new Interpolator[3];
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("candy audio");
			CandyFacesAudio audio = go.AddComponent<CandyFacesAudio>();
			string[] names = { "candy", "choco", "gumba" };
			for (int i = 0; i < 3; i++)
			{
				faces[i] = new GameObject(names[i]);
				vols[i] = go.AddComponent<Interpolator>();
				EngineHost.SetField(audio, names[i] + "Face", faces[i]);
				EngineHost.SetField(audio, names[i] + "VolInterpolator", vols[i]);
			}
			faces[1].SetActive(false);
		});
		EngineHost.RunFrames(150);
		Assert.Equal(new[] { 1f, 0f, 1f }, System.Array.ConvertAll(vols, v => v.Value));

		faces[0].SetActive(false);
		faces[1].SetActive(true);
		EngineHost.RunFrames(150);
		Assert.Equal(new[] { 0f, 1f, 1f }, System.Array.ConvertAll(vols, v => v.Value));
	}

	// The forest loop fades in at the inside levels when the camera faces forward, swaps
	// its cutoff and volume to the front presets on a flip, and fades out at the level's end.
	[Fact]
	public void ForestLoopSwapsPresetsOnAFlipAndFadesOutAtTheEnd()
	{
		AudioLooping loop = null;
		EngineHost.Build(() =>
		{
			new GameObject("Gnah");
			loop = new GameObject("ambience").AddComponent<AudioLooping>();
			loop.GetComponent<AudioSource>().clip = Clip("forest");
			loop.GetComponent<AudioSource>().loop = true;
			loop.insideVolume = 0.4f;
			loop.insideFreqCutoff = 800;
		});
		AudioSource src = loop.GetComponent<AudioSource>();
		AudioLowPassFilter lpf = loop.GetComponent<AudioLowPassFilter>();
		EngineHost.RunSeconds(1.5f);
		Assert.True(src.isPlaying);
		Assert.Equal(800f, lpf.cutoffFrequency);
		Assert.Equal(0.4f, src.volume);

		loop.SendMessage("EvtGnahStartFlipping", new FlipParams { time = 0.5f });
		EngineHost.RunSeconds(0.25f);
		Assert.InRange(lpf.cutoffFrequency, 801f, 21999f);
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(22000f, lpf.cutoffFrequency);
		Assert.Equal(1f, src.volume, 4);

		loop.SendMessage("EvtGnogLevelComplete", new EndParams { time = 0.5f });
		EngineHost.RunSeconds(1f);
		Assert.Equal(0f, src.volume);
	}

	// The level select in a level with a cursor: three heads turned by one Animation (a left clip
	// a to b, a right clip a to c), each head's sounds, and the carousel's buttons.
	static CarouselControlsAdvanced Carousel(AudioMixer mixer, out GenericFacingControls[] heads)
	{
		GenericFacingControls[] hs = heads = new GenericFacingControls[3];
		CarouselControlsAdvanced carousel = null;
		CursorLevel.Start(RuntimePlatform.WindowsPlayer, w =>
		{
			GameObject go = new GameObject("carousel");
			Animation anim = go.AddComponent<Animation>();
			carousel = go.AddComponent<CarouselControlsAdvanced>();
			carousel.introAnimation = AnimationClip.Create("intro", 1f, WrapMode.Once);
			anim.AddClip(carousel.introAnimation, "intro");
			for (int i = 0; i < 3; i++)
			{
				hs[i] = Head("abc".Substring(i, 1));
				hs[i].transform.parent = go.transform;
				CarouselHeadVolumeControl vol = hs[i].gameObject.AddComponent<CarouselHeadVolumeControl>();
				vol.watchedHead = hs[i];
				vol.amxMixer = mixer;
				vol.volumeName = hs[i].name;
				GnogOrientationMixerGroupEffectInterpolator fx = hs[i].gameObject.AddComponent<GnogOrientationMixerGroupEffectInterpolator>();
				fx.watchedHead = hs[i];
				fx.amxMixer = mixer;
				fx.effectName = hs[i].name + "Fx";
				hs[i].gameObject.AddComponent<GnogAudioAmbience>().clip = Clip("hum");
			}
			carousel.heads = hs;
			carousel.animations = new CarouselAnimation[2];
			for (int i = 0; i < 2; i++)
			{
				CarouselAnimation info = carousel.animations[i] = new CarouselAnimation();
				info.cause = 0 == i ? CarouselAnimation.CauseType.Left : CarouselAnimation.CauseType.Right;
				info.fromHead = hs[0];
				info.toHead = hs[i + 1];
				info.clip = AnimationClip.Create("a>" + info.toHead.name, 0.5f, WrapMode.Once);
				anim.AddClip(info.clip, info.clip.name);
				info.playAnimations = info.blendAnimations = new AnimCompAndClip[0];
			}
			CarouselCycleAudio cycleAudio = go.AddComponent<CarouselCycleAudio>();
			cycleAudio.cycleSounds = new[] { Clip("whirr") };
			go.AddComponent<AudioSource>();
			go.AddComponent<LevelSelectCarousel>();
		});
		return carousel;
	}

	static AudioMixer CarouselMixer()
	{
		AudioMixer mixer = new AudioMixer("level");
		foreach (string p in new[] { "a", "b", "c", "aFx", "bFx", "cFx" })
			mixer.Expose(p, -80f);
		return mixer;
	}

	// The intro plays, then a press turns the carousel with its clip; after it the next
	// head has focus and the turn's end is reported. Sounds follow the turn and the focus.
	[Fact]
	public void CarouselPlaysItsIntroThenTurnsToTheNextHead()
	{
		AudioMixer mixer = CarouselMixer();
		GenericFacingControls[] heads;
		CarouselControlsAdvanced carousel = Carousel(mixer, out heads);
		List<string> log = Listen(Events.EvtGnogLevelStarts, Events.EvtCarouselStartsRotating, Events.EvtCarouselStopsRotating);
		Animation anim = carousel.GetComponent<Animation>();
		Assert.True(anim.IsPlaying("intro"));
		EngineHost.RunSeconds(1f);
		Assert.Equal(new[] { "LevelStarts" }, log);
		Assert.Equal(new[] { 0f, -80f, 0f, -80f }, new[] { Param(mixer, "a"), Param(mixer, "b"), Param(mixer, "aFx"), Param(mixer, "bFx") });
		Assert.InRange(heads[0].GetComponent<AudioSource>().volume, 0.9f, 1f);

		LevelSelectCarousel buttons = carousel.GetComponent<LevelSelectCarousel>();
		buttons.UiButtonCarouselRotation(true);
		Assert.True(carousel.Rotating);
		Assert.True(anim.IsPlaying("a>b"));
		Assert.Same(heads[1], carousel.CurrentHead);
		Assert.False(heads[0].IsInFocus || heads[1].IsInFocus);
		Assert.Equal(new[] { "whirr" }, carousel.GetComponent<AudioSource>().OneShots.ConvertAll(s => s.clip.name));
		// A press while it turns is ignored.
		buttons.UiButtonCarouselRotation(false);
		Assert.False(anim.IsPlaying("a>c"));

		EngineHost.RunSeconds(0.6f);
		Assert.False(carousel.Rotating);
		Assert.True(heads[1].IsInFocus);
		Assert.Equal(new[] { "LevelStarts", "Starts True", "Stops a>b" }, log);
		EngineHost.RunSeconds(4f);
		Assert.Equal(new[] { -80f, 0f, -80f, 0f }, new[] { Param(mixer, "a"), Param(mixer, "b"), Param(mixer, "aFx"), Param(mixer, "bFx") });
		Assert.Equal(new[] { 0f, 1f, 0f }, System.Array.ConvertAll(heads, h => h.GetComponent<AudioSource>().volume));
		Assert.Empty(EngineHost.Errors);
	}

	// A special animation may leave the controls alone; at its end a departure head left facing
	// away is turned back to the face though it is out of focus.
	[Fact]
	public void SpecialAnimationCanLeaveControlsAloneAndTurnsTheLeftHeadBack()
	{
		GenericFacingControls[] heads;
		CarouselControlsAdvanced carousel = Carousel(CarouselMixer(), out heads);
		EngineHost.RunSeconds(1.2f);
		heads[0].Flip(true);
		EngineHost.RunFrames(100);
		List<string> log = Listen(Events.EvtControlsDisabled, Events.EvtControlsEnabled, Events.EvtCarouselStartsRotating,
			Events.EvtCarouselStopsRotating, Events.EvtGnogArrivesFace);

		carousel.DoSpecialAnimation(carousel.animations[1], false);
		Assert.True(carousel.GetComponent<Animation>().IsPlaying("a>c"));
		EngineHost.RunSeconds(0.6f);
		Assert.True(heads[2].IsInFocus);
		Assert.True(heads[0].Flipping);
		EngineHost.RunFrames(100);
		Assert.True(heads[0].FacingCamera);
		Assert.Equal(new[] { "Starts True", "Stops a>c", "Face a" }, log);
	}

	// A press with no clip from the current head does not turn, so nothing reports a stop.
	[Fact]
	public void PressWithNoClipFromTheCurrentHeadDoesNotTurn()
	{
		GenericFacingControls[] heads;
		CarouselControlsAdvanced carousel = Carousel(CarouselMixer(), out heads);
		EngineHost.RunSeconds(1.2f);
		carousel.Cycle(true);
		EngineHost.RunSeconds(1f);
		List<string> log = Listen(Events.EvtControlsEnabled, Events.EvtCarouselStartsRotating, Events.EvtCarouselStopsRotating);

		carousel.Cycle(true);
		Assert.False(carousel.Rotating);
		EngineHost.RunFrames(2);
		Assert.Empty(log);
		Assert.True(heads[1].IsInFocus);
	}

	// The head turns toward the cursor, and further with the stick stirred at it.
	[Fact]
	public void HeadTurnsTowardTheCursorAndWithTheStickWiggle()
	{
		GnogFacing facing = null;
		EngineHost.RegisterResource("masterMixer", new AudioMixer("masterMixer", "Master/Cursor"));
		CursorLevel.Start(RuntimePlatform.WindowsPlayer, w =>
		{
			GameObject head = new GameObject("head");
			head.AddComponent<GnogHead>();
			new GameObject("mesh").transform.parent = head.transform;
			head.AddComponent<GnogJoystickWiggle>();
			head.AddComponent<GnogCursorFollow>();
			facing = head.AddComponent<GnogFacing>();
			EngineHost.SetField(facing, "interpolatorX", head.AddComponent<Interpolator>());
			EngineHost.SetField(facing, "interpolatorY", head.AddComponent<Interpolator>());
			GnogWiggleAudio wiggleAudio = head.AddComponent<GnogWiggleAudio>();
			wiggleAudio.wiggleLoops = new[] { Clip("stir") };
		});
		// Lazy axes: the head holds the vertical axis, which holds the horizontal, which holds the mesh.
		Transform horiz = facing.transform.Find("vert axis").Find("horiz axis");
		AudioSource wiggleSrc = facing.GetComponent<AudioSource>();
		Assert.Equal("mesh", horiz.GetChild(0).name);

		EngineHost.SetMouse(new Vector3(Screen.width, Screen.height / 2f, 0f));
		EngineHost.RunFrames(120);
		// At the right edge the head turns its whole follow angle, 10 degrees about down.
		Assert.True(Quaternion.Angle(Quaternion.AngleAxis(10f, Vector3.down), horiz.localRotation) < 0.2f);
		Assert.Equal(0f, wiggleSrc.volume);

		// A follower placed after the cursor spawned takes its own transform and the main camera,
		// and follows once controls are next enabled.
		GnogCursorFollow late = null;
		EngineHost.Build(() => late = new GameObject("late head").AddComponent<GnogCursorFollow>());
		EngineHost.RunFrame();
		EventManager.Push(Events.EvtControlsEnabled.ToString(), null);
		EngineHost.RunFrame();
		Assert.Equal(1f, late.X, 2);

		// The stick stirred left and right: the head swings with it (75 degrees a side) and the
		// wiggle loop fades in.
		for (int i = 0; i < 6; i++)
		{
			InControl.InputManager.ActiveDevice.LeftStickX.SetValue(0 == i % 2 ? 1f : -1f);
			EngineHost.RunFrames(0 == i % 2 ? 5 : 20);
		}
		Assert.InRange(Quaternion.Angle(Quaternion.identity, horiz.localRotation), 40f, 65f);
		Assert.True(wiggleSrc.isPlaying);
		Assert.InRange(wiggleSrc.volume, 0.5f, 1f);
	}
}
