/*
 * Tests for the bedroom, boat, candy and fireplace puzzle components, run in the engine host. Each
 * test builds its objects inside Build, setting private fields by name through Make, and adds
 * SendMessageOnEvent relays so that a pushed event reaches a component as a message. The test then
 * drives the world: it pushes events, sets the stick, mouse axes, mouse position and buttons, and
 * steps frames or seconds. Its asserts check interpolator values, collider and tag states, which
 * one-shot clips played and how loud the sources are.
 */
using System.Collections.Generic;
using InControl;
using UnityEngine;
using Xunit;
using static UnityEngine.EngineHost;

// The bedroom, boat, candy and fireplace puzzles.
public class Levels1Tests : EngineTest
{
	// Stands for the scene objects that answer the levels' messages.
	public class Inbox : MonoBehaviour
	{
		/// <summary>
		/// Messages are recorded in arrival order, and tests compare whole sequences, so order and
		/// repeats both count.
		/// </summary>
		public List<string> got = new List<string>();
		void MsgFinishedStorm() { got.Add("storm"); }
		void MsgControlsDisabled() { got.Add("off"); }
		void MsgControlsEnabled() { got.Add("on"); }
	}

	// A component on a new object, its fields set as the scene sets them.
	static T Make<T>(params object[] fields) where T : Component
	{
		// Each call makes a new object named after the type. The fields come as alternating name
		// and value pairs: ("a", 1, "b", 2) sets a to 1, then b to 2. An odd count makes the last
		// name read past the end of the array and throw.
		T c = new GameObject(typeof(T).Name).AddComponent<T>();
		for (int i = 0; i < fields.Length; i += 2)
			SetField(c, (string)fields[i], fields[i + 1]);
		return c;
	}

	static T On<T>(Component c) where T : Component
	{
		// Returns the component already there, or adds one, so repeated calls share it. Shots, for
		// example, reads the same AudioSource a test set up earlier.
		return c.GetComponent<T>() ?? c.gameObject.AddComponent<T>();
	}

	// A SendMessageOnEvent as a scene places it.
	static void Relay(Component c, params Events[] evts)
	{
		foreach (Events e in evts)
		{
			// Each event gets its own relay. The message name comes from MessageFor, so the
			// receiving method must carry that name.
			SendMessageOnEvent r = c.gameObject.AddComponent<SendMessageOnEvent>();
			r.evt = e;
			r.message = SendMessageOnEvent.MessageFor(e);
		}
	}

	static Inbox Listener(params Events[] evts)
	{
		// The inbox sits on its own object and hears only the events passed in here.
		Inbox inbox = Make<Inbox>();
		Relay(inbox, evts);
		return inbox;
	}

	static void Push(Events e, object arg = null)
	{
		// With no argument the event carries a null argument array; otherwise it carries a
		// one-element array holding the argument.
		EventManager.Push(e.ToString(), null == arg ? null : new object[] { arg });
	}

	static void Grab(GameObject handle)
	{
		// The grabbed handle travels with the event, so only the component whose widget owns that
		// object reacts.
		Push(Events.EvtGrabbedWidget, handle);
	}

	static void Release()
	{
		Push(Events.EvtReleasedWidget);
	}

	static AudioClip Clip(string name, float seconds = 1f)
	{
		// Samples are seconds times 1000 at 1000 Hz, so the clip lasts the given seconds: 4f gives
		// 4000 samples, or 4 s. The cast truncates any fraction of a sample.
		return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
	}

	static Interpolator Interp(float value = 0f)
	{
		Interpolator i = Make<Interpolator>();
		// Sets the starting value at once, with no easing.
		i.Value = value;
		return i;
	}

	static List<string> Shots(Component c)
	{
		// Lists the played clips' names in play order. Through On, it adds an empty AudioSource if
		// there is none, and then returns an empty list.
		return On<AudioSource>(c).OneShots.ConvertAll(s => s.clip.name);
	}

	[Fact]
	public void LevelEndFadesTheVoiceOut()
	{
		AudioSource voice = null;
		Bedroom bedroom = null;
		Inbox inbox = null;
		Build(() =>
		{
			voice = Make<AudioSource>();
			On<DriveAudioVolumeWithInterpolator>(voice).interpolator = Interp(1f);
			bedroom = Make<Bedroom>("srcGnogVoice", voice, "fadeOutTime", 3f, "fadeLerp", 0.1f);
			Relay(bedroom, Events.EvtLevelReachedEndState);
			inbox = Listener(Events.EvtControlsDisabled);
		});
		// While the bedroom is disabled the end event is ignored, so nothing reaches the inbox.
		bedroom.enabled = false;
		Push(Events.EvtLevelReachedEndState);
		RunFrames(3);
		Assert.Empty(inbox.got);
		bedroom.enabled = true;
		// Once enabled, the same event disables controls straight away, before any frame runs.
		Push(Events.EvtLevelReachedEndState);
		Assert.Equal(new[] { "off" }, inbox.got);
		RunFrames(12);
		// The fade takes the voice away from its volume driver, so the two don't fight over the
		// volume.
		Assert.Null(voice.GetComponent<DriveAudioVolumeWithInterpolator>());
		Assert.InRange(voice.volume, 0.1f, 0.6f);
		RunSeconds(3f);
		// After fadeOutTime (3 s) the voice object is destroyed, so Unity's equality reports it as
		// null.
		Assert.True(voice == null);
	}

	[Fact]
	public void TheBedPastATenthUnlocksTheTrap()
	{
		Interpolator bed = null, trapValue = null;
		Collider trap = null;
		PlayOneSoundRandomBucket close = null;
		Build(() =>
		{
			On<Widget>(trapValue = Interp());
			(close = Make<PlayOneSoundRandomBucket>()).sounds.Add(Clip("creak"));
			Make<BedroomBedAndTrap>("bedInterpolator", bed = Interp(), "trapCollider", trap = Make<BoxCollider>(),
				"trapInterpolator", trapValue, "bedCloseSound", close, "sndNewBedClose", Clip("thud"));
			trap.tag = "Interactive";
		});
		// With the bed at 0 after the first frame, the trap is untagged to Decorative.
		RunFrame();
		Assert.Equal("Decorative", trap.tag);
		// The trap's animation follows the bed.
		Assert.Same(bed, trapValue.GetComponent<InterpolatorControlledAnimation>().interpolator);
		// 0.2 is past a tenth, so the trap becomes Interactive and the close sound's clip is
		// replaced by the new one.
		bed.Value = 0.2f;
		RunFrame();
		Assert.Equal("Interactive", trap.tag);
		Assert.Equal("thud", close.sounds[0].name);
		// Dropping back to 0.05 locks the trap again, so the check runs every frame and not just
		// once.
		bed.Value = 0.05f;
		RunFrame();
		Assert.Equal("Decorative", trap.tag);
	}

	[Fact]
	public void CarpetStickTurnsTheLampToAWholeTurn()
	{
		GameObject handle = new GameObject();
		Interpolator carpet = null, lamp = null;
		Collider raised = null, lowered = null, lampCol = null;
		Build(() =>
		{
			Relay(Make<BedroomCarpet>("affordanceObject", handle, "carpetInterpolator", carpet = Interp(), "raisedCollider", raised = Make<BoxCollider>(),
				"lowerdCollider", lowered = Make<BoxCollider>(), "lampCollider", lampCol = Make<BoxCollider>(), "lampInterpolator", lamp = Interp(2.7f)),
				Events.EvtGrabbedWidget);
		});
		RunFrame();
		Assert.False(raised.enabled);
		// Near the top of its range the carpet enables only the raised collider.
		carpet.Value = 0.95f;
		RunFrame();
		Assert.True(raised.enabled && !lowered.enabled && !lampCol.enabled);
		// Near the bottom it enables the lowered and lamp colliders and disables the raised one.
		carpet.Value = 0.05f;
		RunFrame();
		Assert.True(lowered.enabled && lampCol.enabled && !raised.enabled);
		Grab(handle);
		// The stick held half up for 2 s while the carpet is grabbed carries the lamp from 2.7 to
		// exactly 3.
		InputManager.ActiveDevice.LeftStickY.SetValue(0.5f);
		RunSeconds(2f);
		Assert.Equal(3f, lamp.Value);
	}

	[Fact]
	public void LampSwitchesHumWhileMovedAndSnapOnRelease()
	{
		GameObject knob = new GameObject(), cord = new GameObject();
		Interpolator dresser = null, hanging = null;
		AudioSource hum = null;
		Build(() =>
		{
			Component d = Make<BedroomDresserLamp>("affordanceObj", knob, "interpolator", dresser = Interp(), "dresserOnInterpolator", Interp(),
				"volInterpolator", Interp(), "snapLerp", 0.2f, "moveLerp", 0.5f);
			Component h = Make<BedroomHangingLamp>("affordanceObj", cord, "interpolator", hanging = Interp(), "lampOnInterpolator", Interp(),
				"volInterpolator", Interp(), "moveLerp", 0.5f);
			foreach (Component c in new[] { d, h })
			{
				On<Widget>(c);
				On<AudioSource>(c).clip = Clip("hum", 60f);
				Relay(c, Events.EvtGrabbedWidget, Events.EvtReleasedWidget);
			}
			hum = On<AudioSource>(d);
		});
		// The dresser switch, moved most of the way on, hums and snaps on when let go.
		Grab(knob);
		// The mouse axis is held at 0.1, so the switch moves a little each frame.
		SetAxis("mouse x", 0.1f);
		RunFrames(10);
		// While moving, the hum is partway faded in.
		Assert.InRange(hum.volume, 0.2f, 0.5f);
		RunFrames(8);
		// Released most of the way on, the switch snaps to 1 and the hum fades out to 0.
		Release();
		RunSeconds(2f);
		Assert.Equal(1f, dresser.Value);
		Assert.Equal(0f, hum.volume);
		// The hanging lamp starts on; pulled all the way it snaps off, pulled half way it goes back.
		Assert.Equal(1f, hanging.Value);
		Grab(cord);
		// Pulled down 12 frames, the cord snaps the lamp off on release.
		SetAxis("mouse x", -0.1f);
		RunFrames(12);
		Release();
		// The axis changes after the release, and the lamp still stays at 0, so a released cord
		// ignores the mouse.
		SetAxis("mouse x", 0.1f);
		RunSeconds(2f);
		Assert.Equal(0f, hanging.Value);
		// Grabbed again with the axis at 0.1, five frames take it only part way, and release sends
		// it back to 0.
		Grab(cord);
		RunFrames(5);
		Assert.InRange(hanging.Value, 0.3f, 0.6f);
		Release();
		RunSeconds(2f);
		Assert.Equal(0f, hanging.Value);
	}

	[Fact]
	public void TheGrabbedWartSpinsWithTheStick()
	{
		Collider wart = null;
		Interpolator pose = null, swish = null;
		InterpolatorControlledAnimation flourish = null, control = null;
		Build(() =>
		{
			Relay(Make<BedroomFace>("interpolator", pose = Interp(1f), "wartCollider", wart = Make<SphereCollider>(),
				"flourishAnimControl", flourish = Make<InterpolatorControlledAnimation>(),
				"controlAnimControl", control = Make<InterpolatorControlledAnimation>(), "wartSwishInterpolator", swish = Interp()),
				Events.EvtGrabbedWidget, Events.EvtReleasedWidget);
			control.enabled = false;
		});
		// The wart's collider starts disabled and is enabled by the component, not by this test.
		Assert.False(wart.enabled);
		Grab(wart.gameObject);
		// A grab drops the pose to 0 and hands the animation from flourish to control.
		Assert.True(0f == pose.Value && control.enabled && !flourish.enabled);
		// A clockwise turn of the stick from straight up, a quarter at a time; a small push counts not.
		foreach (Vector3 v in new[] { new Vector3(0.5f, 0f), Vector3.right, Vector3.down, Vector3.left, Vector3.up })
		{
			InputManager.ActiveDevice.LeftStickX.SetValue(v.x);
			InputManager.ActiveDevice.LeftStickY.SetValue(v.y);
			RunFrame();
		}
		RunSeconds(2f);
		Assert.Equal(1f, swish.Value);
		Release();
		// Release restores the pose and swaps the animation controls back.
		Assert.True(1f == pose.Value && !control.enabled && flourish.enabled);
	}

	[Fact]
	public void AFlipPlaysTheGhostAndTheDesk()
	{
		Animation ghostAnim = null, deskAnim = null;
		BedroomGhost ghost = null;
		Inbox inbox = null;
		Build(() =>
		{
			// The ghost won't play by itself, so any play comes from the flip.
			ghostAnim = Make<Animation>("playAutomatically", false);
			ghostAnim.clip = AnimationClip.Create("boo", 1f, WrapMode.Once);
			(deskAnim = Make<Animation>()).clip = AnimationClip.Create("drawer", 2f);
			Relay(ghost = Make<BedroomGhost>("ghostAnimation", ghostAnim), Events.EvtGnogStartFlip);
			Relay(Make<BedroomDesk>("animationComponent", deskAnim, "animClip", deskAnim.clip), Events.EvtGnogStartFlip);
			inbox = Listener(Events.EvtControlsDisabled, Events.EvtControlsEnabled);
		});
		// The drawer is stopped first, so the assert below shows that the flip restarted it.
		deskAnim.Stop("drawer");
		// A flip with no sender that began on the front.
		Push(Events.EvtGnogStartFlip, new FlipFacingInfo(null, true));
		Assert.True(deskAnim.IsPlaying("drawer"));
		RunSeconds(0.5f);
		// By half a second controls are disabled and the ghost is still waiting.
		Assert.Equal(new[] { "off" }, inbox.got);
		Assert.False(ghostAnim.isPlaying);
		RunSeconds(0.5f);
		Assert.True(ghostAnim.isPlaying);
		RunSeconds(1.1f);
		// After the ghost's 1 s clip, controls come back and the ghost and its animation are
		// destroyed.
		Assert.Equal(new[] { "off", "on" }, inbox.got);
		Assert.True(ghost == null && ghostAnim == null);
	}

	[Fact]
	public void TheUnlockedMouthSingsOnce()
	{
		BedroomMouth mouth = null;
		GameObject lips = null, tooth = new GameObject();
		Animation anim = null;
		Build(() =>
		{
			Make<Vibration>();
			AnimationClip sing = AnimationClip.Create("sing", 5f);
			Interpolator open = Interp();
			mouth = Make<BedroomMouth>("mouthInterpolator", open, "startSingingClip", sing, "unlockedHoverClip", AnimationClip.Create("grin", 1f),
				"toothThings", new List<GameObject> { tooth }, "animationComponent", anim = Make<Animation>());
			anim.AddClip(sing, "sing");
			On<Widget>(mouth).colliderObject = lips = Make<SphereCollider>().gameObject;
			On<SimpleMouth>(mouth).interpolator = open;
			On<WidgetHoverOneShot>(mouth);
			On<AudioSource>(mouth).clip = Clip("song", 60f);
		});
		// While locked, the mouth's collider is off.
		RunFrame();
		Assert.False(lips.GetComponent<Collider>().enabled);
		// Arriving while locked does nothing.
		mouth.SendMessage("MsgArriveAtGnoggin");
		Assert.False(anim.isPlaying);
		// Unlocking enables the lips' collider and tags them Interactive.
		mouth.Unlock();
		Assert.True(lips.GetComponent<Collider>().enabled && "Interactive" == lips.tag);
		// The first arrival after the unlock plays the song and hides the tooth.
		mouth.SendMessage("MsgArriveAtGnoggin");
		Assert.True(anim.IsPlaying("sing") && !tooth.activeSelf);
		anim.Stop("sing");
		// A later arrival doesn't sing again.
		mouth.SendMessage("MsgArriveAtGnoggin");
		Assert.False(anim.isPlaying);
		// The song is as loud as the mouth is open.
		Grab(lips);
		RunFrames(10);
		Assert.InRange(On<AudioSource>(mouth).volume, 0.2f, 0.9f);
	}

	[Fact]
	public void TheNoseSniffsWhileHeld()
	{
		BedroomNose nose = null;
		Build(() =>
		{
			// The nose sits 5 units in front of the new camera, and the click mask takes layer 0,
			// the layer the nose's collider is on by default.
			nose = Make<BedroomNose>("gnahCam", Make<Camera>(), "noseClickMask", (LayerMask)1, "sndGnahSniffIn", Clip("in"), "sndGnahSniffOut", Clip("out"));
			nose.transform.position = new Vector3(0f, 0f, 5f);
			On<SphereCollider>(nose);
			On<AudioSource>(nose);
		});
		SetMouse(new Vector3(640f, 360f, 0f));
		SetMouseButton(0, true);
		RunFrames(10);
		// Held for 10 frames, the nose swells to 1.5.
		Assert.Equal(1.5f, nose.transform.localScale.x, 3);
		// While the nose is held, InputMutex.Any reads false; after release it reads true.
		Assert.False(InputMutex.Any);
		SetMouseButton(0, false);
		RunFrames(2);
		Assert.True(InputMutex.Any);
		// One sniff in on press and one out on release.
		Assert.Equal(new[] { "in", "out" }, Shots(nose));
		RunSeconds(1f);
		Assert.Equal(Vector3.one, nose.transform.localScale);
	}

	[Fact]
	public void ZitTapsFireShootingStarsThenTheStorm()
	{
		BedroomZit zit = null;
		Renderer face = null;
		Interpolator facing = null;
		Inbox gnah = null;
		BedroomZitRemedy sky = null;
		// A shader-less material, used only to check by identity that the zit takes this exact
		// material.
		Material on = new Material((Shader)null);
		Build(() =>
		{
			// The star template is inactive and isn't counted by FindObjectsOfType, so the counts
			// below cover only spawned stars.
			GameObject star = Make<Rigidbody>().gameObject;
			star.SetActive(false);
			AudioClip[] sounds = new AudioClip[5];
			for (int i = 0; i < 5; i++)
				sounds[i] = Clip("zit" + i);
			sky = Make<BedroomZitRemedy>("gnahObj", (gnah = Make<Inbox>()).gameObject, "stars", new[] { new GameObject() }, "zitSounds", sounds,
				"zitsBeforeStorm", 3, "sndClimax", Clip("climax", 4f), "sndDenyClickZit", Clip("deny"), "shootingStarTemplate", star);
			On<AudioSource>(sky);
			zit = Make<BedroomZit>("constellations", sky.gameObject, "onFaceMaterial", on, "gnahFacingInterpolator", facing = Interp());
			On<SphereCollider>(zit);
			face = On<MeshRenderer>(zit);
			Relay(zit, Events.EvtGrabbedWidget);
		});
		// Before MsgEnableZit, a tap only plays the deny sound.
		Grab(zit.gameObject);
		Assert.Equal(new[] { "deny" }, Shots(sky));
		zit.SendMessage("MsgEnableZit");
		RunSeconds(2f);
		// Enabled but with the head not yet turned, the zit keeps its own material.
		Assert.NotSame(on, face.sharedMaterial);
		// Past 2 on the facing interpolator, the zit takes the on-face material within 1.6 s.
		facing.Value = 2.1f;
		RunSeconds(1.6f);
		Assert.Same(on, face.sharedMaterial);
		// The first tap fires one star, the second two, the third starts the storm.
		System.Func<int> stars = () => Object.FindObjectsOfType<Rigidbody>().Length;
		Grab(zit.gameObject);
		Assert.Equal(1, stars());
		Grab(zit.gameObject);
		Assert.Equal(3, stars());
		Grab(zit.gameObject);
		// With zitsBeforeStorm at 3, taps play zit1 and zit2, and the third plays zit3 then the
		// climax.
		Assert.Equal(new[] { "deny", "zit1", "zit2", "zit3", "climax" }, Shots(sky));
		RunSeconds(2f);
		// The storm spawns 13 to 20 stars within 2 s.
		Assert.InRange(stars(), 13, 20);
		RunSeconds(2.5f);
		// Gnah hears the storm's end 4.5 s after it starts, and all stars are gone 5.5 s later.
		Assert.Equal(new[] { "storm" }, gnah.got);
		RunSeconds(5.5f);
		Assert.Equal(0, stars());
	}

	// The boat as the level holds it: the head "Gnah" with Boatilda and its trap, the eye on its
	// pivot in the hull, the horn (clicked at pixel 140, 50), the mounted fish and the backing
	// track. Played from the mouse alone, the eye's spin turns the horn and the fish into place,
	// and the honk and the fish open the trap.
	[Fact]
	public void ThePlayerSpinsTheEyeHonksTheHornAndLocksTheFishToOpenTheTrap()
	{
		// Pivot and reference share the boat as parent, so rolling the boat rolls both.
		Transform boat = new GameObject().transform, pivot = new GameObject().transform, reference = new GameObject().transform;
		pivot.parent = reference.parent = boat;
		Boatilda gnah = null;
		BoatildaEyeball eye = null;
		BoatildaHorn horn = null;
		BoatildaMountedFish fish = null;
		AudioSource track = null;
		Build(() =>
		{
			// A 200 by 100 screen with an orthographic size of 50 gives 1 world unit per pixel,
			// with the centre pixel (100, 50) at world (0, 0). The horn at x 40 therefore sits at
			// pixel (140, 50), and its 10 unit box covers pixels 135 to 145.
			SetScreenSize(200, 100);
			Camera cam = Make<Camera>();
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0f, 0f, -500f);
			cam.orthographic = true;
			cam.orthographicSize = 50f;
			track = Make<AudioSource>();
			SetField(On<FadeAudio>(track), "interpolator", On<Interpolator>(track));
			gnah = Make<Boatilda>("trapObj", new GameObject(), "trapEase", iTween.EaseType.linear, "trapTime", 1f, "sndHorn", Clip("horn"),
				"sndLatch", Clip("latch"), "backingTrackObj", track.gameObject);
			gnah.name = "Gnah";
			On<AudioSource>(gnah);
			eye = Make<BoatildaEyeball>("eyePivot", pivot, "eyePivotReference", reference, "gravity", 0.05f, "srcCranking", Make<AudioSource>(),
				"sndGrab", Clip("grab"), "sndRelease", Clip("release"));
			eye.srcEffects = On<AudioSource>(eye);
			eye.srcCranking.volume = 0.8f;
			horn = Make<BoatildaHorn>("eyePivot", pivot, "eyeball", eye, "sndClickIntoPlace", Clip("click"));
			horn.transform.position = new Vector3(40f, 0f, 0f);
			horn.transform.localRotation = Quaternion.Euler(0f, 320f, 0f);
			On<BoxCollider>(horn).size = 10f * Vector3.one;
			fish = Make<BoatildaMountedFish>("eyePivot", pivot, "eyeball", eye, "sndClickIntoPlace", Clip("click"), "axis", Vector3.forward);
			On<AudioSource>(horn);
			On<AudioSource>(fish);
		});
		// The fish starts turned 180 degrees about z.
		Assert.Equal(180f, fish.transform.localEulerAngles.z, 2);
		// Rolled, the hull swings the eye toward hanging straight down, as far as its limit: the
		// horn's side.
		boat.rotation = Quaternion.Euler(0f, 0f, 40f);
		RunSeconds(6f);
		// 325 degrees is -35, short of the full 40-degree roll.
		Assert.InRange(pivot.localEulerAngles.z, 324.5f, 325.5f);

		// The first click fades the track in; held and dragged sideways, it spins the eye.
		SetMouse(new Vector3(20f, 20f, 0f));
		SetMouseButton(0, true);
		SetAxis("mouse x", 3f);
		RunSeconds(0.5f);
		Assert.InRange(track.volume, 0.1f, 0.9f);
		// While the eye spins, the crank source reads 0.72, below the 0.8 it was set to.
		Assert.Equal(0.72f, eye.srcCranking.volume, 3);
		// The spin brings the horn from 320 degrees round to 0, and the horn clicks into place
		// once.
		Assert.Equal(0f, horn.transform.localEulerAngles.y);
		Assert.Equal(new[] { "click" }, Shots(horn));
		SetAxis("mouse x", 0f);
		SetMouseButton(0, false);
		RunSeconds(1f);
		// Released, the eye keeps turning a while, and the fish ends between 200 and 260 degrees.
		Assert.InRange(fish.transform.localEulerAngles.z, 200f, 260f);
		Assert.Equal(new[] { "grab", "release" }, Shots(eye));
		// A drag slower than the eye slows leaves it still and the crank silent; then disabled and
		// enabled, the eye keeps its crank's full volume.
		SetAxis("mouse x", 0.7f);
		SetMouseButton(0, true);
		RunFrames(2);
		SetMouseButton(0, false);
		RunFrame();
		SetAxis("mouse x", 0f);
		RunSeconds(1f);
		Assert.Equal(0f, eye.srcCranking.volume);
		// Toggling the component must not lose the crank's volume: the next spin reads 0.72 again.
		eye.enabled = false;
		eye.enabled = true;

		// A click on the horn honks it.
		SetMouse(new Vector3(140f, 50f, 0f));
		// A click at the horn's pixel honks it through Gnah's source.
		SetMouseButton(0, true);
		RunFrame();
		SetMouseButton(0, false);
		RunFrame();
		Assert.Equal(new[] { "horn" }, Shots(gnah));

		// Rolled the other way, the spin turns the fish until it locks, and the trap opens.
		boat.rotation = Quaternion.Euler(0f, 0f, -40f);
		RunSeconds(6f);
		SetMouse(new Vector3(20f, 20f, 0f));
		SetMouseButton(0, true);
		SetAxis("mouse x", 3f);
		RunSeconds(1f);
		Assert.Equal(0.72f, eye.srcCranking.volume, 3);
		// The fish locks at 270 degrees and clicks once. The latch sound follows the earlier honk,
		// and the trap then opens.
		Assert.Equal(270f, fish.transform.localEulerAngles.z, 2);
		Assert.Equal(new[] { "click" }, Shots(fish));
		Assert.Equal(new[] { "horn", "latch" }, Shots(gnah));
		RunSeconds(1.1f);
		// trapTime is 1 s with linear easing, so after 1.1 s the trap has fully turned to 90.
		Assert.Equal(90f, gnah.trapObj.transform.localEulerAngles.y, 2);
		Assert.Empty(Errors);
	}

	[Fact]
	public void BoatFishChestSailAndWheel()
	{
		GameObject fish = new GameObject();
		Transform boat = new GameObject().transform, reference = new GameObject().transform;
		reference.parent = boat;
		BoatildaBackgroundFish sea = null;
		BoatildaChestPivot chest = null;
		BoatildaSail sail = null;
		BoatildaWheel wheel = null;
		Build(() =>
		{
			// The same fish serves as both big and little, so whichever is picked moves this one.
			sea = Make<BoatildaBackgroundFish>("bigFish", new[] { fish }, "littleFish", new[] { fish });
			chest = Make<BoatildaChestPivot>("chest", new GameObject().transform, "chestPivotReference", reference, "interpolator", Interp(0.5f));
			sail = Make<BoatildaSail>("srcEffects", Make<AudioSource>(), "sndGrab", Clip("grab"), "spinInterpolator", Interp());
			On<AudioSource>(sail).clip = Clip("flap");
			wheel = Make<BoatildaWheel>("srcTurning", Make<AudioSource>(), "srcEffects", Make<AudioSource>(), "spinInterpolator", sail.spinInterpolator);
			wheel.srcEffects.clip = Clip("creak");
		});
		// A fish leaps half a turn about the pivot, then hides.
		sea.SendMessage("MsgDoFish");
		RunSeconds(1f);
		// The fish is shown at 1 s and hidden again by 2.1 s.
		Assert.True(fish.activeSelf);
		RunSeconds(1.1f);
		Assert.False(fish.activeSelf);
		Assert.InRange(Vector3.Distance(new Vector3(-20f, -20f, 20f), fish.transform.parent.position), 0f, 1f);
		// The chest follows the boat's tilt, from 0.5 upright to 1 at the limit.
		Assert.Same(chest.transform, chest.chest.parent);
		boat.rotation = Quaternion.Euler(0f, 0f, 17f);
		RunSeconds(8f);
		// A 17-degree tilt drives the interpolator from 0.5 to about 1 over 8 s.
		Assert.InRange(chest.interpolator.Value, 0.99f, 1f);
		// Sail and wheel sound as loud as they turned since the last frame.
		sail.SendMessage("MsgStartDragging");
		wheel.SendMessage("MsgStartDragging");
		Assert.True(On<AudioSource>(sail).isPlaying && wheel.srcEffects.isPlaying);
		// Both share one spin interpolator, so a change of 0.4 in one frame reads as 0.2 on the
		// sail and the wheel alike.
		sail.spinInterpolator.Value = 0.4f;
		RunFrame();
		Assert.Equal(0.2f, On<AudioSource>(sail).volume, 4);
		Assert.Equal(0.2f, wheel.srcTurning.volume, 4);
		RunFrame();
		// With no change in the next frame, both fall silent.
		Assert.Equal(0f, On<AudioSource>(sail).volume + wheel.srcTurning.volume);
	}

	[Fact]
	public void TheFrontFaceCountsEachKidOnce()
	{
		Interpolator[] kids = new Interpolator[5], done = new Interpolator[3];
		Build(() =>
		{
			for (int i = 0; i < 5; i++)
				kids[i] = Interp(i < 3 ? i : 0f);
			Make<CandyFrontFaceEvolution>("cottonKidInterpolators", new List<Interpolator> { kids[0], kids[1] },
				"chocoKidInterpolators", new List<Interpolator> { kids[2], kids[3] }, "gumboKidInterpolator", kids[4],
				"kidsFinished1", done[0] = Interp(), "kidsFinished2", done[1] = Interp(), "kidsFinished3", done[2] = Interp());
		});
		// Cotton is done already; gumbo eases to exactly 1.
		kids[4].GoTo(new SmoothingData(1f, 0.2f), Smoothing.LowPass);
		RunFrame();
		// After one frame only the first finished flag is set.
		Assert.Equal(new[] { 1f, 0f, 0f }, System.Array.ConvertAll(done, d => d.Value));
		RunSeconds(1f);
		// Gumbo easing to 1 sets the second.
		Assert.Equal(new[] { 1f, 1f, 0f }, System.Array.ConvertAll(done, d => d.Value));
		kids[3].Value = kids[0].Value = 1f;
		RunFrame();
		// Two more kids set to 1 set the third.
		Assert.Equal(1f, done[2].Value);
		Assert.Empty(Errors);
	}

	[Fact]
	public void GyroscopesSaveAndRestoreTheNose()
	{
		CandyGyroscopes gyros = null;
		Interpolator nose = null, gyro = null;
		GameObject noseCol = new GameObject(), cotton = new GameObject();
		ConnectAnimationToInterpolator picture = null;
		Animation spin = null;
		Build(() =>
		{
			On<Widget>(nose = Interp()).colliderObject = noseCol;
			(spin = Make<Animation>()).clip = AnimationClip.Create("spin", 10f, WrapMode.Loop);
			ConnectAnimationSpeedToInterpolator speed = On<ConnectAnimationSpeedToInterpolator>(spin);
			gyros = Make<CandyGyroscopes>("cottonObj", cotton, "noseInterpolator", nose, "gyroActive1", gyro = Interp(1f), "gyroActive2", Interp(),
				"pictureMovement1", picture = Make<ConnectAnimationToInterpolator>(), "pictureMovement2", Make<ConnectAnimationToInterpolator>(),
				"spinningGyro1", speed, "spinningGyro2", speed);
			// Cotton starts inactive, so its later activation is the trigger under test.
			cotton.SetActive(false);
		});
		RunFrame();
		// The nose heads toward 0.7 while the first gyroscope drops to 0.05, which disconnects the
		// pictures.
		nose.GoTo(new SmoothingData(0.7f, 1f), Smoothing.LowPass);
		gyro.Value = 0.05f;
		RunFrame();
		Assert.False(picture.enabled);
		// The nose is sent to 0.2 as the gyroscope returns to 1, yet after 2 s it is back at 0.7,
		// the value from before the drop.
		nose.GoTo(new SmoothingData(0.2f, 1f), Smoothing.LowPass);
		gyro.Value = 1f;
		RunSeconds(2f);
		Assert.Equal(0.7f, nose.Value, 4);
		// The pictures join the nose again at its next grab.
		Grab(noseCol);
		Assert.True(picture.enabled);
		// The cotton coming in restarts the spinning gyroscopes.
		Assert.InRange(spin["spin"].time, 2f, 3f);
		cotton.SetActive(true);
		RunFrame();
		// Activating the cotton restarts the spin from time 0.
		Assert.InRange(spin["spin"].time, 0f, 0.02f);
	}

	[Fact]
	public void ALongHoldFinishesTheLogNose()
	{
		GameObject nose = new GameObject();
		FirePlaceLogNose log = null;
		Build(() =>
		{
			SimpleHoldToLoop hold = Make<SimpleHoldToLoop>();
			On<Widget>(hold).colliderObject = nose;
			log = Make<FirePlaceLogNose>("holdWidget", hold);
		});
		// The component creates the result interpolator itself, so it is read only after Build.
		Interpolator result = log.resultInterpolator;
		Grab(nose);
		RunSeconds(1.5f);
		// Releasing after 1.5 s doesn't finish the log, and the progress doesn't carry over.
		Release();
		RunFrame();
		Grab(nose);
		RunSeconds(1.5f);
		// After 1.5 s of the second hold the result is still 0; at 2.1 s it is 1 and the log
		// object is destroyed.
		Assert.Equal(0f, result.Value);
		RunSeconds(0.6f);
		Assert.Equal(1f, result.Value);
		Assert.True(log == null);
	}
}
