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

	static T Add<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	static void Set(Object target, params object[] fields)
	{
		for (int i = 0; i < fields.Length; i += 2)
			EngineHost.SetField(target, (string)fields[i], fields[i + 1]);
	}

	// A SendMessageOnEvent as a scene places it.
	static void Relay(GameObject go, params Events[] evts)
	{
		foreach (Events e in evts)
		{
			SendMessageOnEvent r = go.AddComponent<SendMessageOnEvent>();
			r.evt = e;
			r.message = SendMessageOnEvent.MessageFor(e);
		}
	}

	static Inbox Listener(params Events[] evts)
	{
		Inbox inbox = Add<Inbox>("listener");
		Relay(inbox.gameObject, evts);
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
		Interpolator i = Add<Interpolator>("interp");
		i.Value = value;
		return i;
	}

	static List<string> Shots(AudioSource src)
	{
		return src.OneShots.ConvertAll(s => s.clip.name);
	}

	[Fact]
	public void LevelEndFadesTheVoiceOutAndHandsItOff()
	{
		AudioSource voice = null;
		Bedroom bedroom = null;
		Inbox inbox = null;
		EngineHost.Build(() =>
		{
			voice = Add<AudioSource>("voice");
			Interpolator level = voice.gameObject.AddComponent<Interpolator>();
			level.Value = 1f;
			voice.gameObject.AddComponent<DriveAudioVolumeWithInterpolator>().interpolator = level;
			bedroom = Add<Bedroom>("bedroom");
			Set(bedroom, "srcGnogVoice", voice, "fadeOutTime", 3f, "fadeLerp", 0.1f);
			Relay(bedroom.gameObject, Events.EvtLevelReachedEndState);
			inbox = Listener(Events.EvtControlsDisabled);
		});
		EngineHost.RunFrame();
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
		Assert.Null(voice.transform.parent);
		EngineHost.RunSeconds(3f);
		Assert.True(voice == null);
	}

	[Fact]
	public void CarpetRaisesAndLowersAndTheStickTurnsTheLampBackToAWholeTurn()
	{
		GameObject handle = null;
		Interpolator carpet = null, lamp = null;
		Collider raised = null, lowered = null, lampCol = null;
		EngineHost.Build(() =>
		{
			handle = new GameObject("handle");
			carpet = Interp();
			lamp = Interp(2.7f);
			raised = Add<BoxCollider>("raised");
			lowered = Add<BoxCollider>("lowered");
			lampCol = Add<BoxCollider>("lampCol");
			BedroomCarpet c = Add<BedroomCarpet>("carpet");
			Set(c, "affordanceObject", handle, "carpetInterpolator", carpet, "raisedCollider", raised,
				"lowerdCollider", lowered, "lampCollider", lampCol, "lampInterpolator", lamp);
			Relay(c.gameObject, Events.EvtGrabbedWidget, Events.EvtReleasedWidget);
		});
		EngineHost.RunFrame();
		Assert.False(raised.enabled);
		carpet.Value = 0.95f;
		EngineHost.RunFrame();
		Assert.True(raised.enabled);
		Assert.False(lowered.enabled || lampCol.enabled);
		carpet.Value = 0.05f;
		EngineHost.RunFrame();
		Assert.True(lowered.enabled && lampCol.enabled && !raised.enabled);

		Push(Events.EvtGrabbedWidget, handle);
		InControl.InputManager.ActiveDevice.LeftStickY.SetValue(0.5f);
		EngineHost.RunSeconds(2f);
		Assert.Equal(3f, lamp.Value);
		// Once per lowering.
		lamp.Value = 5.3f;
		EngineHost.RunSeconds(1f);
		Assert.Equal(5.3f, lamp.Value);
	}

	[Fact]
	public void FlipPlaysTheGhostWithControlsOffThenRemovesItAndBlendsTheDesk()
	{
		Animation ghostAnim = null, deskAnim = null;
		BedroomGhost ghost = null;
		Inbox inbox = null;
		EngineHost.Build(() =>
		{
			ghostAnim = Add<Animation>("ghostAnim");
			ghostAnim.playAutomatically = false;
			ghostAnim.clip = AnimationClip.Create("boo", 1f, WrapMode.Once);
			ghost = Add<BedroomGhost>("ghost");
			Set(ghost, "ghostAnimation", ghostAnim);
			Relay(ghost.gameObject, Events.EvtGnogStartFlip);
			deskAnim = Add<Animation>("deskAnim");
			deskAnim.AddClip(AnimationClip.Create("drawer", 2f), "drawer");
			BedroomDesk desk = Add<BedroomDesk>("desk");
			Set(desk, "animationComponent", deskAnim, "animClip", deskAnim["drawer"].clip);
			Relay(desk.gameObject, Events.EvtGnogStartFlip);
			inbox = Listener(Events.EvtControlsDisabled, Events.EvtControlsEnabled);
		});
		EngineHost.RunFrame();
		Assert.False(ghostAnim.enabled);
		Push(Events.EvtGnogStartFlip, new FlipFacingInfo(null, true));
		Assert.Equal(1f, deskAnim["drawer"].weight);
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
			Camera cam = Add<Camera>("cam");
			nose = Add<BedroomNose>("nose");
			nose.transform.position = new Vector3(0f, 0f, 5f);
			nose.gameObject.AddComponent<SphereCollider>();
			nose.gameObject.AddComponent<AudioSource>();
			nose.gnahCam = cam;
			nose.noseClickMask = 1;
			nose.sndGnahSniffIn = Clip("in");
			nose.sndGnahSniffOut = Clip("out");
		});
		EngineHost.SetMouse(new Vector3(640f, 360f, 0f));
		EngineHost.SetMouseButton(0, true);
		EngineHost.RunFrames(10);
		Assert.Equal(1.5f, nose.transform.localScale.x, 3);
		Assert.False(InputMutex.Any);
		Assert.Equal(new[] { "in" }, Shots(nose.GetComponent<AudioSource>()));

		EngineHost.SetMouseButton(0, false);
		EngineHost.RunFrames(2);
		Assert.True(InputMutex.Any);
		Assert.Equal(new[] { "in", "out" }, Shots(nose.GetComponent<AudioSource>()));
		EngineHost.RunSeconds(1f);
		Assert.Equal(Vector3.one, nose.transform.localScale);
	}

	[Fact]
	public void LitZitsFireGrowingBurstsOfShootingStarsUntilTheStorm()
	{
		BedroomZit zit = null;
		Renderer face = null, side = null;
		Interpolator facing = null;
		AudioSource sky = null;
		Inbox gnah = null;
		Material on = new Material((Shader)null);
		EngineHost.Build(() =>
		{
			gnah = Add<Inbox>("gnah");
			BedroomZitRemedy r = Add<BedroomZitRemedy>("constellations");
			sky = r.gameObject.AddComponent<AudioSource>();
			r.gnahObj = gnah.gameObject;
			r.stars = new[] { new GameObject("star0"), new GameObject("star1") };
			r.zitSounds = new AudioClip[5];
			for (int i = 0; i < 5; i++)
				r.zitSounds[i] = Clip("zit" + i);
			r.zitsBeforeStorm = 3;
			r.sndClimax = Clip("climax", 4f);
			r.sndDenyClickZit = Clip("deny");
			r.shootingStarTemplate = Add<Rigidbody>("shootingStar").gameObject;
			r.shootingStarTemplate.SetActive(false);
			r.minForce = r.maxForce = 2f;
			zit = Add<BedroomZit>("zit");
			zit.gameObject.AddComponent<SphereCollider>();
			face = zit.gameObject.AddComponent<MeshRenderer>();
			side = Add<MeshRenderer>("side");
			side.transform.parent = zit.transform;
			zit.constellations = r.gameObject;
			zit.onFaceMaterial = on;
			zit.onSideMaterial = zit.offFaceMaterial = zit.offSideMaterial = new Material((Shader)null);
			facing = Interp();
			Set(zit, "gnahFacingInterpolator", facing);
			Relay(zit.gameObject, Events.EvtGrabbedWidget);
		});
		EngineHost.RunFrame();
		Push(Events.EvtGrabbedWidget, zit.gameObject);
		Assert.Equal(new[] { "deny" }, Shots(sky));

		zit.SendMessage("MsgEnableZit");
		EngineHost.RunSeconds(2f);
		Assert.NotSame(on, face.sharedMaterial);
		facing.Value = 2.1f;
		EngineHost.RunSeconds(1.6f);
		Assert.Same(on, face.sharedMaterial);
		Assert.Same(zit.onSideMaterial, side.sharedMaterial);

		// The first tap fires one star, the second two, the third starts the storm.
		System.Func<int> stars = () => Object.FindObjectsOfType<Rigidbody>().Length;
		Push(Events.EvtGrabbedWidget, zit.gameObject);
		Assert.Equal(1, stars());
		Assert.Equal(2f, Mathf.Abs(Object.FindObjectOfType<Rigidbody>().velocity.x));
		Assert.Equal(0.33f, zit.transform.localPosition.y);
		EngineHost.RunSeconds(0.2f);
		Assert.Equal(0f, zit.transform.localPosition.y);
		Push(Events.EvtGrabbedWidget, zit.gameObject);
		Assert.Equal(3, stars());
		Push(Events.EvtGrabbedWidget, zit.gameObject);
		Assert.Equal(new[] { "deny", "zit1", "zit2", "zit3", "climax" }, Shots(sky));
		EngineHost.RunSeconds(2f);
		Assert.InRange(stars(), 13, 20);
		Assert.NotNull(gnah.GetComponent<iTween>());
		Assert.Empty(gnah.got);
		EngineHost.RunSeconds(2.5f);
		Assert.Equal(new[] { "storm" }, gnah.got);
		Assert.Equal(Vector3.zero, gnah.transform.localPosition);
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
			boat = Add<Boatilda>("boat");
			boat.gameObject.AddComponent<AudioSource>();
			boat.trapObj = new GameObject("trap");
			boat.trapEase = iTween.EaseType.linear;
			boat.trapTime = 1f;
			boat.sndHorn = Clip("horn");
			boat.sndLatch = Clip("latch");
			track = Add<Inbox>("track");
			boat.backingTrackObj = track.gameObject;
		});
		EngineHost.SetMouseButton(0, true);
		EngineHost.RunFrame();
		EngineHost.SetMouseButton(0, false);
		EngineHost.RunFrame();
		EngineHost.SetMouseButton(0, true);
		EngineHost.RunFrame();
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
		Assert.Equal(new[] { "horn", "latch", "horn" }, Shots(boat.GetComponent<AudioSource>()));
	}

	[Fact]
	public void TheFrontFaceCountsEachKidOnceWhenItsValueReachesOne()
	{
		CandyFrontFaceEvolution evo = null;
		Interpolator[] kids = new Interpolator[5], done = new Interpolator[3];
		EngineHost.Build(() =>
		{
			for (int i = 0; i < 5; i++)
				kids[i] = Interp();
			for (int i = 0; i < 3; i++)
				done[i] = Interp();
			evo = Add<CandyFrontFaceEvolution>("face");
			Set(evo, "cottonKidInterpolators", new List<Interpolator> { kids[0], kids[1] },
				"chocoKidInterpolators", new List<Interpolator> { kids[2], kids[3] }, "gumboKidInterpolator", kids[4],
				"kidsFinished1", done[0], "kidsFinished2", done[1], "kidsFinished3", done[2]);
		});
		kids[3].Value = 1f;
		kids[4].GoTo(new SmoothingData(1f, 0.2f), Smoothing.LowPass);
		EngineHost.RunFrame();
		Assert.Equal(new[] { 1f, 0f, 0f }, System.Array.ConvertAll(done, d => d.Value));
		kids[2].Value = 1f;
		EngineHost.RunSeconds(1f);
		Assert.Equal(new[] { 1f, 1f, 0f }, System.Array.ConvertAll(done, d => d.Value));
		kids[0].Value = kids[1].Value = 0.99f;
		EngineHost.RunFrame();
		Assert.Equal(0f, done[2].Value);
		kids[1].Value = 1f;
		EngineHost.RunFrame();
		Assert.Equal(1f, done[2].Value);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheEyeSwingsWithTheBoatAndSpunAtOneEndTurnsTheHornAndTheFishIntoPlace()
	{
		Transform boat = null, pivot = null, horn = null, fish = null;
		BoatildaEyeball eye = null;
		EngineHost.Build(() =>
		{
			boat = new GameObject("boat").transform;
			Transform reference = new GameObject("reference").transform;
			reference.parent = boat;
			pivot = new GameObject("eyePivot").transform;
			pivot.parent = boat;
			eye = Add<BoatildaEyeball>("eye");
			eye.eyePivot = pivot;
			eye.eyePivotReference = reference;
			eye.gravity = 0.05f;
			eye.srcEffects = eye.gameObject.AddComponent<AudioSource>();
			eye.srcCranking = Add<AudioSource>("crank");
			eye.srcCranking.volume = 0.8f;
			eye.sndGrab = Clip("grab");
			BoatildaHorn h = Add<BoatildaHorn>("horn");
			horn = h.transform;
			horn.localRotation = Quaternion.Euler(0f, 270f, 0f);
			BoatildaMountedFish f = Add<BoatildaMountedFish>("fish");
			fish = f.transform;
			f.axis = Vector3.forward;
			h.eyePivot = f.eyePivot = pivot;
			h.eyeball = f.eyeball = eye;
			h.sndClickIntoPlace = f.sndClickIntoPlace = Clip("click");
			h.gameObject.AddComponent<AudioSource>();
			f.gameObject.AddComponent<AudioSource>();
		});
		Assert.Same(pivot, eye.transform.parent);
		Assert.Equal(180f, fish.localEulerAngles.z, 2);
		// Tilted, the boat swings the eye to hang straight down.
		boat.rotation = Quaternion.Euler(0f, 0f, 20f);
		EngineHost.RunSeconds(6f);
		Assert.Equal(340f, pivot.localEulerAngles.z, 0);
		Assert.Equal(0f, eye.srcCranking.volume);
		boat.rotation = Quaternion.Euler(0f, 0f, 40f);
		EngineHost.RunSeconds(6f);
		Assert.InRange(pivot.localEulerAngles.z, 324.5f, 325.5f);
		Assert.Equal(270f, horn.localEulerAngles.y, 2);
		// Spun (nothing in src starts the spin: the scene's hook does) while over at the end of its
		// swing, the eye turns the horn and the fish.
		eye.SendMessage("StartSpinning");
		EngineHost.SetAxis("mouse x", 3f);
		EngineHost.RunSeconds(2f);
		Assert.Equal(0.72f, eye.srcCranking.volume, 3);
		Assert.Equal(0f, horn.localEulerAngles.y);
		Assert.Equal(270f, fish.localEulerAngles.z, 2);
		Assert.Equal(new[] { "click" }, Shots(horn.GetComponent<AudioSource>()));
		Assert.Equal(new[] { "click" }, Shots(fish.GetComponent<AudioSource>()));
		// Let go, the spin runs down and the eye swings again.
		EngineHost.SetAxis("mouse x", 0f);
		EngineHost.SetMouseButton(0, true);
		EngineHost.RunFrame();
		EngineHost.SetMouseButton(0, false);
		boat.rotation = Quaternion.Euler(0f, 0f, 20f);
		EngineHost.RunSeconds(6f);
		Assert.Equal(0f, eye.SpinSpeed());
		Assert.Equal(340f, pivot.localEulerAngles.z, 0);
	}

	[Fact]
	public void ABackgroundFishLeapsHalfATurnAboutThePivotThenHides()
	{
		BoatildaBackgroundFish sea = null;
		GameObject big = null, little = null;
		EngineHost.Build(() =>
		{
			sea = Add<BoatildaBackgroundFish>("sea");
			sea.bigFish = new[] { big = new GameObject("big") };
			sea.littleFish = new[] { little = new GameObject("little") };
		});
		Assert.False(big.activeSelf || little.activeSelf);
		sea.SendMessage("MsgDoFish");
		EngineHost.RunSeconds(1f);
		GameObject leaper = big.activeSelf ? big : little;
		Assert.True(leaper.activeSelf);
		Assert.InRange(Vector3.Distance(new Vector3(0f, 0f, 20f), leaper.transform.parent.position), 0f, 1f);
		EngineHost.RunSeconds(1.1f);
		Assert.False(leaper.activeSelf);
		Assert.InRange(Vector3.Distance(new Vector3(-20f, -20f, 20f), leaper.transform.parent.position), 0f, 1f);
		Assert.Same(sea.transform, leaper.transform.parent.parent);
	}

	[Fact]
	public void TheChestSwingsWithTheBoatsTiltAndTheSailAndWheelSoundWithTheirSpin()
	{
		BoatildaChestPivot chest = null;
		Transform boat = null;
		Interpolator chestSpin = null, sailSpin = null, wheelSpin = null;
		BoatildaSail sail = null;
		BoatildaWheel wheel = null;
		EngineHost.Build(() =>
		{
			boat = new GameObject("boat").transform;
			chest = Add<BoatildaChestPivot>("pivot");
			chest.chest = new GameObject("chest").transform;
			chest.chestPivotReference = new GameObject("reference").transform;
			chest.chestPivotReference.parent = boat;
			chest.interpolator = chestSpin = Interp(0.5f);
			sail = Add<BoatildaSail>("sail");
			sail.gameObject.AddComponent<AudioSource>().clip = Clip("flap");
			sail.srcEffects = Add<AudioSource>("fx");
			sail.sndGrab = Clip("grab");
			sail.spinInterpolator = sailSpin = Interp();
			wheel = Add<BoatildaWheel>("wheel");
			wheel.srcTurning = Add<AudioSource>("turning");
			wheel.srcEffects = Add<AudioSource>("creak");
			wheel.srcEffects.clip = Clip("creak");
			wheel.spinInterpolator = wheelSpin = Interp();
		});
		Assert.Same(chest.transform, chest.chest.parent);
		EngineHost.RunFrames(10);
		Assert.Equal(0.5f, chestSpin.Value);
		boat.rotation = Quaternion.Euler(0f, 0f, 17f);
		EngineHost.RunSeconds(8f);
		Assert.InRange(chestSpin.Value, 0.99f, 1f);

		sail.SendMessage("MsgStartDragging");
		wheel.SendMessage("MsgStartDragging");
		Assert.True(sail.GetComponent<AudioSource>().isPlaying && wheel.srcEffects.isPlaying);
		Assert.Equal(new[] { "grab" }, Shots(sail.srcEffects));
		sailSpin.Value = wheelSpin.Value = 0.4f;
		EngineHost.RunFrame();
		Assert.Equal(0.2f, sail.GetComponent<AudioSource>().volume, 4);
		Assert.Equal(0.2f, wheel.srcTurning.volume, 4);
		EngineHost.RunFrame();
		Assert.Equal(0f, sail.GetComponent<AudioSource>().volume);
		Assert.Equal(0f, wheel.srcTurning.volume);
	}
}
