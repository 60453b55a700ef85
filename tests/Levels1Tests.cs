using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The bedroom, boat, candy and fireplace puzzles.
public class Levels1Tests : EngineTest
{
	// Stands for the scene objects that answer the levels' messages.
	public class Inbox : MonoBehaviour
	{
		public List<string> got = new List<string>();
		void MsgStartFadeIn() { got.Add("fadeIn"); }
		void MsgFinishedStorm() { got.Add("storm"); }
		void MsgControlsDisabled() { got.Add("off"); }
		void MsgControlsEnabled() { got.Add("on"); }
	}

	static T Add<T>(string name = "go") where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	static void Set(Object target, params object[] fields)
	{
		for (int i = 0; i < fields.Length; i += 2)
			EngineHost.SetField(target, (string)fields[i], fields[i + 1]);
	}

	// A SendMessageOnEvent as a scene places it.
	static void Relay(Component c, params Events[] evts)
	{
		foreach (Events e in evts)
		{
			SendMessageOnEvent r = c.gameObject.AddComponent<SendMessageOnEvent>();
			r.evt = e;
			r.message = SendMessageOnEvent.MessageFor(e);
		}
	}

	static Inbox Listener(params Events[] evts)
	{
		Inbox inbox = Add<Inbox>();
		Relay(inbox, evts);
		return inbox;
	}

	static void Push(Events e, object arg = null)
	{
		EventManager.Push(e.ToString(), null == arg ? null : new object[] { arg });
	}

	static AudioClip Clip(string name, float seconds = 1f)
	{
		return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
	}

	static Interpolator Interp(float value = 0f)
	{
		Interpolator i = Add<Interpolator>();
		i.Value = value;
		return i;
	}

	static AudioSource Src(Component c)
	{
		return c.GetComponent<AudioSource>() ?? c.gameObject.AddComponent<AudioSource>();
	}

	static List<string> Shots(Component c)
	{
		return Src(c).OneShots.ConvertAll(s => s.clip.name);
	}

	[Fact]
	public void LevelEndFadesTheVoiceOutAndHandsItOff()
	{
		AudioSource voice = null;
		Bedroom bedroom = null;
		Inbox inbox = null;
		EngineHost.Build(() =>
		{
			voice = Add<AudioSource>();
			voice.gameObject.AddComponent<DriveAudioVolumeWithInterpolator>().interpolator = Interp(1f);
			bedroom = Add<Bedroom>();
			Set(bedroom, "srcGnogVoice", voice, "fadeOutTime", 3f, "fadeLerp", 0.1f);
			Relay(bedroom, Events.EvtLevelReachedEndState);
			inbox = Listener(Events.EvtControlsDisabled);
		});
		bedroom.enabled = false;
		Push(Events.EvtLevelReachedEndState);
		EngineHost.RunFrames(3);
		Assert.Empty(inbox.got);
		bedroom.enabled = true;
		Push(Events.EvtLevelReachedEndState);
		Assert.Equal(new[] { "off" }, inbox.got);
		EngineHost.RunFrames(12);
		Assert.Null(voice.GetComponent<DriveAudioVolumeWithInterpolator>());
		Assert.InRange(voice.volume, 0.1f, 0.6f);
		EngineHost.RunSeconds(3f);
		Assert.True(voice == null);
	}

	[Fact]
	public void CarpetRaisesAndLowersAndTheStickTurnsTheLampBackToAWholeTurn()
	{
		GameObject handle = new GameObject();
		Interpolator carpet = null, lamp = null;
		Collider raised = null, lowered = null, lampCol = null;
		EngineHost.Build(() =>
		{
			BedroomCarpet c = Add<BedroomCarpet>();
			Set(c, "affordanceObject", handle, "carpetInterpolator", carpet = Interp(), "raisedCollider", raised = Add<BoxCollider>(),
				"lowerdCollider", lowered = Add<BoxCollider>(), "lampCollider", lampCol = Add<BoxCollider>(), "lampInterpolator", lamp = Interp(2.7f));
			Relay(c, Events.EvtGrabbedWidget);
		});
		EngineHost.RunFrame();
		Assert.False(raised.enabled);
		carpet.Value = 0.95f;
		EngineHost.RunFrame();
		Assert.True(raised.enabled && !lowered.enabled && !lampCol.enabled);
		carpet.Value = 0.05f;
		EngineHost.RunFrame();
		Assert.True(lowered.enabled && lampCol.enabled && !raised.enabled);
		Push(Events.EvtGrabbedWidget, handle);
		InControl.InputManager.ActiveDevice.LeftStickY.SetValue(0.5f);
		EngineHost.RunSeconds(2f);
		Assert.Equal(3f, lamp.Value);
	}

	[Fact]
	public void FlipPlaysTheGhostWithControlsOffThenRemovesItAndBlendsTheDesk()
	{
		Animation ghostAnim = null, deskAnim = null;
		BedroomGhost ghost = null;
		Inbox inbox = null;
		EngineHost.Build(() =>
		{
			ghostAnim = Add<Animation>();
			ghostAnim.playAutomatically = false;
			ghostAnim.clip = AnimationClip.Create("boo", 1f, WrapMode.Once);
			Set(ghost = Add<BedroomGhost>(), "ghostAnimation", ghostAnim);
			deskAnim = Add<Animation>();
			deskAnim.clip = AnimationClip.Create("drawer", 2f);
			BedroomDesk desk = Add<BedroomDesk>();
			Set(desk, "animationComponent", deskAnim, "animClip", deskAnim.clip);
			Relay(ghost, Events.EvtGnogStartFlip);
			Relay(desk, Events.EvtGnogStartFlip);
			inbox = Listener(Events.EvtControlsDisabled, Events.EvtControlsEnabled);
		});
		deskAnim.Stop("drawer");
		Push(Events.EvtGnogStartFlip, new FlipFacingInfo(null, true));
		Assert.True(deskAnim.IsPlaying("drawer"));
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(new[] { "off" }, inbox.got);
		Assert.False(ghostAnim.isPlaying);
		EngineHost.RunSeconds(0.5f);
		Assert.True(ghostAnim.isPlaying);
		EngineHost.RunSeconds(1.1f);
		Assert.Equal(new[] { "off", "on" }, inbox.got);
		Assert.True(ghost == null && ghostAnim == null);
	}

	[Fact]
	public void ClickingTheNoseScalesItUpWhileHeldAndTweensItBackAfterRelease()
	{
		BedroomNose nose = null;
		EngineHost.Build(() =>
		{
			nose = Add<BedroomNose>();
			nose.transform.position = new Vector3(0f, 0f, 5f);
			nose.gameObject.AddComponent<SphereCollider>();
			Src(nose);
			nose.gnahCam = Add<Camera>();
			nose.noseClickMask = 1;
			nose.sndGnahSniffIn = Clip("in");
			nose.sndGnahSniffOut = Clip("out");
		});
		EngineHost.SetMouse(new Vector3(640f, 360f, 0f));
		EngineHost.SetMouseButton(0, true);
		EngineHost.RunFrames(10);
		Assert.Equal(1.5f, nose.transform.localScale.x, 3);
		Assert.False(InputMutex.Any);
		EngineHost.SetMouseButton(0, false);
		EngineHost.RunFrames(2);
		Assert.True(InputMutex.Any);
		Assert.Equal(new[] { "in", "out" }, Shots(nose));
		EngineHost.RunSeconds(1f);
		Assert.Equal(Vector3.one, nose.transform.localScale);
	}

	[Fact]
	public void LitZitsFireGrowingBurstsOfShootingStarsUntilTheStorm()
	{
		BedroomZit zit = null;
		Renderer face = null;
		Interpolator facing = null;
		Inbox gnah = null;
		BedroomZitRemedy sky = null;
		Material on = new Material((Shader)null);
		EngineHost.Build(() =>
		{
			sky = Add<BedroomZitRemedy>();
			sky.gnahObj = (gnah = Add<Inbox>()).gameObject;
			sky.stars = new[] { new GameObject(), new GameObject() };
			sky.zitSounds = new AudioClip[5];
			for (int i = 0; i < 5; i++)
				sky.zitSounds[i] = Clip("zit" + i);
			sky.zitsBeforeStorm = 3;
			sky.sndClimax = Clip("climax", 4f);
			sky.sndDenyClickZit = Clip("deny");
			sky.shootingStarTemplate = Add<Rigidbody>().gameObject;
			sky.shootingStarTemplate.SetActive(false);
			Src(sky);
			zit = Add<BedroomZit>();
			zit.gameObject.AddComponent<SphereCollider>();
			face = zit.gameObject.AddComponent<MeshRenderer>();
			zit.constellations = sky.gameObject;
			zit.onFaceMaterial = on;
			Set(zit, "gnahFacingInterpolator", facing = Interp());
			Relay(zit, Events.EvtGrabbedWidget);
		});
		Push(Events.EvtGrabbedWidget, zit.gameObject);
		Assert.Equal(new[] { "deny" }, Shots(sky));
		zit.SendMessage("MsgEnableZit");
		EngineHost.RunSeconds(2f);
		Assert.NotSame(on, face.sharedMaterial);
		facing.Value = 2.1f;
		EngineHost.RunSeconds(1.6f);
		Assert.Same(on, face.sharedMaterial);

		// The first tap fires one star, the second two, the third starts the storm.
		System.Func<int> stars = () => Object.FindObjectsOfType<Rigidbody>().Length;
		Push(Events.EvtGrabbedWidget, zit.gameObject);
		Assert.Equal(1, stars());
		Assert.Equal(0.33f, zit.transform.localPosition.y);
		Push(Events.EvtGrabbedWidget, zit.gameObject);
		Assert.Equal(3, stars());
		Push(Events.EvtGrabbedWidget, zit.gameObject);
		Assert.Equal(new[] { "deny", "zit1", "zit2", "zit3", "climax" }, Shots(sky));
		EngineHost.RunSeconds(2f);
		Assert.InRange(stars(), 13, 20);
		EngineHost.RunSeconds(2.5f);
		Assert.Equal(new[] { "storm" }, gnah.got);
		EngineHost.RunSeconds(5.5f);
		Assert.Equal(0, stars());
	}

	[Fact]
	public void TheHonkAndTheFishInPlaceOpenTheBoatsTrap()
	{
		Boatilda boat = null;
		Inbox track = null;
		EngineHost.Build(() =>
		{
			boat = Add<Boatilda>();
			Src(boat);
			boat.trapObj = new GameObject();
			boat.trapEase = iTween.EaseType.linear;
			boat.trapTime = 1f;
			boat.sndHorn = Clip("horn");
			boat.sndLatch = Clip("latch");
			boat.backingTrackObj = (track = Add<Inbox>()).gameObject;
		});
		EngineHost.SetMouseButton(0, true);
		EngineHost.RunFrames(3);
		Assert.Equal(new[] { "fadeIn" }, track.got);
		boat.SendMessage("MsgHornHonked");
		EngineHost.RunFrames(5);
		Assert.Null(boat.trapObj.GetComponent<iTween>());
		boat.SendMessage("MsgFishHeadInPlace");
		EngineHost.RunSeconds(0.5f);
		// The trap's own easing: linear is half way at half the time.
		Assert.InRange(boat.trapObj.transform.localEulerAngles.y, 43f, 47f);
		EngineHost.RunSeconds(0.6f);
		Assert.Equal(90f, boat.trapObj.transform.localEulerAngles.y, 2);
		boat.SendMessage("MsgHornHonked");
		Assert.Equal(new[] { "horn", "latch", "horn" }, Shots(boat));
	}

	[Fact]
	public void TheEyeSwingsWithTheBoatAndSpunAtOneEndTurnsTheHornAndTheFishIntoPlace()
	{
		Transform boat = null, pivot = null;
		BoatildaEyeball eye = null;
		BoatildaHorn horn = null;
		BoatildaMountedFish fish = null;
		EngineHost.Build(() =>
		{
			boat = new GameObject().transform;
			eye = Add<BoatildaEyeball>();
			(pivot = eye.eyePivot = new GameObject().transform).parent = boat;
			(eye.eyePivotReference = new GameObject().transform).parent = boat;
			eye.gravity = 0.05f;
			eye.srcEffects = Src(eye);
			eye.srcCranking = Add<AudioSource>();
			eye.srcCranking.volume = 0.8f;
			horn = Add<BoatildaHorn>();
			horn.transform.localRotation = Quaternion.Euler(0f, 270f, 0f);
			fish = Add<BoatildaMountedFish>();
			fish.axis = Vector3.forward;
			horn.eyePivot = fish.eyePivot = pivot;
			horn.eyeball = fish.eyeball = eye;
			horn.sndClickIntoPlace = fish.sndClickIntoPlace = Clip("click");
			Src(horn);
			Src(fish);
		});
		Assert.Equal(180f, fish.transform.localEulerAngles.z, 2);
		// Tilted, the boat swings the eye toward hanging straight down, as far as its limit.
		boat.rotation = Quaternion.Euler(0f, 0f, 40f);
		EngineHost.RunSeconds(6f);
		Assert.InRange(pivot.localEulerAngles.z, 324.5f, 325.5f);
		Assert.Equal(270f, horn.transform.localEulerAngles.y, 2);
		// Spun (nothing in src starts the spin: the scene's hook does) while at the end of its
		// swing, the eye turns the horn and the fish until each clicks into place.
		eye.SendMessage("StartSpinning");
		EngineHost.SetAxis("mouse x", 3f);
		EngineHost.RunSeconds(2f);
		Assert.Equal(0.72f, eye.srcCranking.volume, 3);
		Assert.Equal(0f, horn.transform.localEulerAngles.y);
		Assert.Equal(270f, fish.transform.localEulerAngles.z, 2);
		Assert.Equal(new[] { "click" }, Shots(horn));
		Assert.Equal(new[] { "click" }, Shots(fish));
	}

	[Fact]
	public void BoatAmbienceFishLeapChestSwingAndSailAndWheelSounds()
	{
		BoatildaBackgroundFish sea = null;
		GameObject big = new GameObject(), little = new GameObject();
		Transform boat = null;
		BoatildaChestPivot chest = null;
		BoatildaSail sail = null;
		BoatildaWheel wheel = null;
		EngineHost.Build(() =>
		{
			sea = Add<BoatildaBackgroundFish>();
			sea.bigFish = new[] { big };
			sea.littleFish = new[] { little };
			boat = new GameObject().transform;
			chest = Add<BoatildaChestPivot>();
			chest.chest = new GameObject().transform;
			(chest.chestPivotReference = new GameObject().transform).parent = boat;
			chest.interpolator = Interp(0.5f);
			sail = Add<BoatildaSail>();
			Src(sail).clip = Clip("flap");
			sail.srcEffects = Add<AudioSource>();
			sail.sndGrab = Clip("grab");
			sail.spinInterpolator = Interp();
			wheel = Add<BoatildaWheel>();
			wheel.srcTurning = Add<AudioSource>();
			wheel.spinInterpolator = sail.spinInterpolator;
			(wheel.srcEffects = Add<AudioSource>()).clip = Clip("creak");
		});
		// A random fish leaps half a turn about the pivot, then hides.
		sea.SendMessage("MsgDoFish");
		EngineHost.RunSeconds(1f);
		Transform leaper = (big.activeSelf ? big : little).transform;
		EngineHost.RunSeconds(1.1f);
		Assert.False(leaper.gameObject.activeSelf);
		Assert.InRange(Vector3.Distance(new Vector3(-20f, -20f, 20f), leaper.parent.position), 0f, 1f);

		// The chest follows the boat's tilt, from 0.5 upright to 1 at the limit.
		Assert.Same(chest.transform, chest.chest.parent);
		Assert.Equal(0.5f, chest.interpolator.Value);
		boat.rotation = Quaternion.Euler(0f, 0f, 17f);
		EngineHost.RunSeconds(8f);
		Assert.InRange(chest.interpolator.Value, 0.99f, 1f);

		// Sail and wheel sound as loud as they turned since the last frame.
		sail.SendMessage("MsgStartDragging");
		wheel.SendMessage("MsgStartDragging");
		Assert.True(Src(sail).isPlaying && wheel.srcEffects.isPlaying);
		Assert.Equal(new[] { "grab" }, Shots(sail.srcEffects));
		sail.spinInterpolator.Value = 0.4f;
		EngineHost.RunFrame();
		Assert.Equal(0.2f, Src(sail).volume, 4);
		Assert.Equal(0.2f, wheel.srcTurning.volume, 4);
		EngineHost.RunFrame();
		Assert.Equal(0f, Src(sail).volume + wheel.srcTurning.volume);
	}

	[Fact]
	public void TheFrontFaceCountsEachKidOnceWhenItsValueReachesOne()
	{
		Interpolator[] kids = new Interpolator[5], done = new Interpolator[3];
		EngineHost.Build(() =>
		{
			for (int i = 0; i < 5; i++)
				kids[i] = Interp(i < 3 ? i : 0f);
			Set(Add<CandyFrontFaceEvolution>(), "cottonKidInterpolators", new List<Interpolator> { kids[0], kids[1] },
				"chocoKidInterpolators", new List<Interpolator> { kids[2], kids[3] }, "gumboKidInterpolator", kids[4],
				"kidsFinished1", done[0] = Interp(), "kidsFinished2", done[1] = Interp(), "kidsFinished3", done[2] = Interp());
		});
		// Cotton is done already; gumbo eases to exactly 1.
		kids[4].GoTo(new SmoothingData(1f, 0.2f), Smoothing.LowPass);
		EngineHost.RunFrame();
		Assert.Equal(new[] { 1f, 0f, 0f }, System.Array.ConvertAll(done, d => d.Value));
		EngineHost.RunSeconds(1f);
		Assert.Equal(new[] { 1f, 1f, 0f }, System.Array.ConvertAll(done, d => d.Value));
		kids[3].Value = 1f;
		kids[0].Value = 1f;
		EngineHost.RunFrame();
		Assert.Equal(1f, done[2].Value);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void GrabbingTheWartHandsItToTheStickWhichSpinsItByTurns()
	{
		Collider wart = null;
		Interpolator pose = null, swish = null;
		InterpolatorControlledAnimation flourish = null, control = null;
		EngineHost.Build(() =>
		{
			BedroomFace face = Add<BedroomFace>();
			Set(face, "interpolator", pose = Interp(1f), "wartCollider", wart = Add<SphereCollider>(),
				"flourishAnimControl", flourish = Add<InterpolatorControlledAnimation>(),
				"controlAnimControl", control = Add<InterpolatorControlledAnimation>(), "wartSwishInterpolator", swish = Interp());
			control.enabled = false;
			Relay(face, Events.EvtGrabbedWidget, Events.EvtReleasedWidget);
		});
		Assert.False(wart.enabled);
		Push(Events.EvtGrabbedWidget, wart.gameObject);
		Assert.True(0f == pose.Value && control.enabled && !flourish.enabled);
		// A clockwise turn of the stick from straight up, a quarter at a time; a small push counts not.
		InControl.InputDevice pad = InControl.InputManager.ActiveDevice;
		foreach (Vector3 v in new[] { new Vector3(0.5f, 0f), Vector3.right, Vector3.down, Vector3.left, Vector3.up })
		{
			pad.LeftStickX.SetValue(v.x);
			pad.LeftStickY.SetValue(v.y);
			EngineHost.RunFrame();
		}
		EngineHost.RunSeconds(2f);
		Assert.Equal(1f, swish.Value);
		Push(Events.EvtReleasedWidget);
		Assert.True(1f == pose.Value && !control.enabled && flourish.enabled);
	}

	[Fact]
	public void AGyroscopeDroppingBelowATenthSavesTheNoseValueAndRestoresItWhenItRises()
	{
		CandyGyroscopes gyros = null;
		Interpolator nose = null, gyro = null;
		GameObject noseCol = new GameObject(), cotton = new GameObject();
		ConnectAnimationToInterpolator picture = null;
		Animation spin = null;
		EngineHost.Build(() =>
		{
			nose = Interp();
			nose.gameObject.AddComponent<Widget>().colliderObject = noseCol;
			(spin = Add<Animation>()).clip = AnimationClip.Create("spin", 10f, WrapMode.Loop);
			ConnectAnimationSpeedToInterpolator speed = spin.gameObject.AddComponent<ConnectAnimationSpeedToInterpolator>();
			gyros = Add<CandyGyroscopes>();
			Set(gyros, "cottonObj", cotton, "noseInterpolator", nose, "gyroActive1", gyro = Interp(1f), "gyroActive2", Interp(),
				"pictureMovement1", picture = Add<ConnectAnimationToInterpolator>(), "pictureMovement2", Add<ConnectAnimationToInterpolator>(),
				"spinningGyro1", speed, "spinningGyro2", speed, "restoreSfxString", "restore");
			Set(gyros.gameObject.AddComponent<PlayOneSoundRandom>(), "audioTag", "restore", "sounds", new[] { Clip("whir") }, "srcAudio", Src(gyros));
			cotton.SetActive(false);
		});
		EngineHost.RunFrame();
		nose.GoTo(new SmoothingData(0.7f, 1f), Smoothing.LowPass);
		gyro.Value = 0.05f;
		EngineHost.RunFrame();
		Assert.False(picture.enabled);
		nose.GoTo(new SmoothingData(0.2f, 1f), Smoothing.LowPass);
		gyro.Value = 1f;
		EngineHost.RunSeconds(2f);
		Assert.Equal(0.7f, nose.Value, 4);
		Assert.Equal(new[] { "whir", "whir" }, Shots(gyros));
		// The pictures join the nose again at its next grab.
		Push(Events.EvtGrabbedWidget, noseCol);
		Assert.True(picture.enabled);
		// The cotton coming in restarts the spinning gyroscopes.
		Assert.InRange(spin["spin"].time, 2f, 3f);
		cotton.SetActive(true);
		EngineHost.RunFrame();
		Assert.InRange(spin["spin"].time, 0f, 0.02f);
	}

	[Fact]
	public void LampSwitchesFollowTheMouseHumWhileMovingAndSnapOnRelease()
	{
		GameObject dresserKnob = new GameObject(), cord = new GameObject();
		Interpolator dresser = null, hanging = null;
		AudioSource dresserHum = null;
		EngineHost.Build(() =>
		{
			BedroomDresserLamp d = Add<BedroomDresserLamp>();
			Set(d, "affordanceObj", dresserKnob, "interpolator", dresser = Interp(), "dresserOnInterpolator", Interp(),
				"volInterpolator", Interp(), "snapLerp", 0.2f, "moveLerp", 0.5f);
			BedroomHangingLamp h = Add<BedroomHangingLamp>();
			Set(h, "affordanceObj", cord, "interpolator", hanging = Interp(), "volInterpolator", Interp(), "moveLerp", 0.5f);
			h.lampOnInterpolator = Interp();
			foreach (Component c in new Component[] { d, h })
			{
				c.gameObject.AddComponent<Widget>();
				Src(c).clip = Clip("hum", 60f);
				Relay(c, Events.EvtGrabbedWidget, Events.EvtReleasedWidget);
			}
			dresserHum = Src(d);
		});
		// The dresser switch, moved most of the way on, hums and snaps on when let go.
		Push(Events.EvtGrabbedWidget, dresserKnob);
		EngineHost.SetAxis("mouse x", 0.1f);
		EngineHost.RunFrames(10);
		Assert.True(dresserHum.isPlaying);
		Assert.InRange(dresserHum.volume, 0.2f, 0.5f);
		EngineHost.RunFrames(8);
		Push(Events.EvtReleasedWidget);
		EngineHost.RunSeconds(2f);
		Assert.Equal(1f, dresser.Value);
		Assert.Equal(0f, dresserHum.volume);
		// The hanging lamp starts on; pulled all the way it snaps off, pulled half way it goes back.
		Assert.Equal(1f, hanging.Value);
		Push(Events.EvtGrabbedWidget, cord);
		EngineHost.SetAxis("mouse x", -0.1f);
		EngineHost.RunFrames(12);
		Push(Events.EvtReleasedWidget);
		EngineHost.SetAxis("mouse x", 0.1f);
		EngineHost.RunSeconds(2f);
		Assert.Equal(0f, hanging.Value);
		Push(Events.EvtGrabbedWidget, cord);
		EngineHost.RunFrames(5);
		Assert.InRange(hanging.Value, 0.3f, 0.6f);
		Push(Events.EvtReleasedWidget);
		EngineHost.RunSeconds(2f);
		Assert.Equal(0f, hanging.Value);
	}

	[Fact]
	public void TheUnlockedMouthSingsOnceWhenGnogArrives()
	{
		BedroomMouth mouth = null;
		GameObject lips = null, tooth = new GameObject();
		Animation anim = null;
		Interpolator open = null;
		EngineHost.Build(() =>
		{
			Add<Vibration>();
			mouth = Add<BedroomMouth>();
			anim = mouth.gameObject.AddComponent<Animation>();
			anim.AddClip(AnimationClip.Create("sing", 5f), "sing");
			mouth.gameObject.AddComponent<Widget>().colliderObject = lips = Add<SphereCollider>().gameObject;
			SimpleMouth m = mouth.gameObject.AddComponent<SimpleMouth>();
			m.interpolator = open = Interp();
			mouth.gameObject.AddComponent<WidgetHoverOneShot>();
			Set(mouth, "mouthInterpolator", open, "animationComponent", anim, "startSingingClip", anim["sing"].clip,
				"unlockedHoverClip", AnimationClip.Create("grin", 1f), "toothThings", new List<GameObject> { tooth }, "vibRumbleType", VibrationType.Rumble);
			Src(mouth).clip = Clip("song", 60f);
		});
		EngineHost.RunFrame();
		Assert.False(lips.GetComponent<Collider>().enabled);
		mouth.SendMessage("MsgArriveAtGnoggin");
		Assert.False(anim.isPlaying);
		mouth.Unlock();
		Assert.True(lips.GetComponent<Collider>().enabled);
		Assert.Equal("Interactive", lips.tag);
		Assert.Equal("grin", mouth.GetComponent<WidgetHoverOneShot>().hoverClip.name);
		mouth.SendMessage("MsgArriveAtGnoggin");
		Assert.True(anim.IsPlaying("sing") && !tooth.activeSelf);
		anim.Stop("sing");
		mouth.SendMessage("MsgArriveAtGnoggin");
		Assert.False(anim.isPlaying);
		// The song is as loud as the mouth is open: held open it rises, let go short of open it falls.
		Push(Events.EvtGrabbedWidget, lips);
		EngineHost.RunFrames(10);
		Assert.InRange(Src(mouth).volume, 0.2f, 0.9f);
		Push(Events.EvtReleasedWidget);
		EngineHost.RunSeconds(10f);
		Assert.InRange(Src(mouth).volume, 0f, 0.01f);
	}

	[Fact]
	public void HoldingTheLogNoseLongerThanItsDurationDrivesTheResultToOne()
	{
		GameObject nose = new GameObject();
		FirePlaceLogNose log = null;
		EngineHost.Build(() =>
		{
			SimpleHoldToLoop hold = Add<SimpleHoldToLoop>();
			hold.gameObject.AddComponent<Widget>().colliderObject = nose;
			(log = Add<FirePlaceLogNose>()).holdWidget = hold;
		});
		Interpolator result = log.resultInterpolator;
		Push(Events.EvtGrabbedWidget, nose);
		EngineHost.RunSeconds(1.5f);
		Push(Events.EvtReleasedWidget);
		EngineHost.RunFrame();
		Push(Events.EvtGrabbedWidget, nose);
		EngineHost.RunSeconds(1.5f);
		Assert.Equal(0f, result.Value);
		EngineHost.RunSeconds(0.6f);
		Assert.Equal(1f, result.Value);
		Assert.True(log == null);
	}
}
