/*
 * Builds small forest, lounge and planet scenes in code, feeds them mouse, touch, key and message
 * input, and checks the resulting transforms, materials, sounds, particle counts and fields. Most
 * scenes use the orthographic camera from Cam, so each screen pixel maps to a fixed world point
 * and a tap lands on a known box. BuildForest wires up one forest of boxes on masked layers, and
 * several tests reuse it. Press, Tap, Hold, Swipe, Finger and Step each end in RunFrame, so input
 * and frames advance together. The helpers return what they build, so tests can inspect it after
 * time has passed.
 */
using UnityEngine;
using Xunit;
using static UnityEngine.EngineHost;

public class Levels2Tests : EngineTest
{
	static T New<T>(string name) where T : Component
	{
		// Makes a new GameObject with the given name and returns the one component added to it.
		return new GameObject(name).AddComponent<T>();
	}

	static AudioClip Clip(string name)
	{
		// 100 samples at 1000 Hz is a tenth of a second, mono; tests tell clips apart by reference
		// or name in OneShots.
		return AudioClip.Create(name, 100, 1, 1000, false);
	}

	static ParticleSystem Quiet(ParticleSystem p)
	{
		ParticleSystem.MainModule main = p.main;
		// MainModule is a view onto the system, so setting it through the local changes the system
		// itself; with playOnAwake off, the particle counts checked later come only from emissions
		// the code under test starts.
		main.playOnAwake = false;
		return p;
	}

	// An orthographic main camera over a 200 x 100 screen: pixel (x, y) looks at world (x - 100, y - 50).
	static Camera Cam()
	{
		// A 200 x 100 screen gives aspect 2, so orthographicSize 50 spans 100 world units tall and
		// 200 wide, centred on the camera's x and y.
		SetScreenSize(200, 100);
		Camera cam = New<Camera>("Camera");
		// The tag makes this camera Camera.main.
		cam.tag = "MainCamera";
		// At z -500 every box the tests place, from z -100 to 10, lies in front of it.
		cam.transform.position = new Vector3(0f, 0f, -500f);
		cam.orthographic = true;
		cam.orthographicSize = 50f;
		return cam;
	}

	static GameObject Box(string name, float x, float y, float z, int layer = 0, float size = 10f)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, z);
		go.layer = layer;
		// Size is the collider's full edge, so a default box covers ±5 around its position;
		// Tap(160, 50) lands at world (60, 0), inside the Computer box spanning x 55..65.
		go.AddComponent<BoxCollider>().size = size * Vector3.one;
		return go;
	}

	static void Press(float x, float y, bool down)
	{
		// Every call is a single frame of input; a move while held is simply another Press with
		// down true.
		SetMouse(new Vector3(x, y, 0f));
		SetMouseButton(0, down);
		RunFrame();
	}

	// Held still for a third of a second: a long press.
	static void Hold(float x, float y)
	{
		Press(x, y, true);
		// The button stays down at one spot for the press frame plus 20 more.
		RunFrames(20);
	}

	static void Tap(float x, float y)
	{
		Press(x, y, true);
		Press(x, y, false);
	}

	static void Swipe(float x, float y0, float y1)
	{
		// Three frames: down at y0, moved to y1 while held, released at y1, with x unchanged.
		Press(x, y0, true);
		Press(x, y1, true);
		Press(x, y1, false);
	}

	static Material Mat(string name)
	{
		// With no shader, the material is still enough for tests that compare names, textures,
		// colours or identity.
		return new Material((Shader)null) { name = name };
	}

	static void At(float x, float y, float z, Component c)
	{
		// Passes within 0.001 units, and the component's name becomes the failure message.
		Assert.True(Vector3.Distance(new Vector3(x, y, z), c.transform.position) < 0.001f, c.name);
	}

	// Layers: 8 the avatar's interactables, 9 its pickups, 10 the rope, 11 the player's own objects.
	class Forest
	{
		/// <summary>
		/// Filled inside BuildForest's build lambda; up and down are the rope's two materials,
		/// which tests compare by reference.
		/// </summary>
		public ForestGnah gnah;
		public ForestAvatar avatar;
		public WellWheel wheel;
		public GameObject root, pot, basket, rope, ropeRoot;
		public Fg01EyeComputer computer;
		public Material up = Mat("up"), down = Mat("down");
	}

	static Forest BuildForest()
	{
		Forest f = new Forest();
		Build(() =>
		{
			Cam();
			f.root = new GameObject("Gnah");
			f.pot = new GameObject("Pot");
			// In pixels, tap x is world x + 100: the basket is at pixel x 40, the rope at 180, the
			// computer at 160. All three sit at z 10, behind the avatar's z 0.
			f.basket = Box("Basket", -60f, 0f, 10f, 9);
			f.rope = Box("Rope", 80f, 0f, 10f, 10);
			f.rope.AddComponent<MeshRenderer>().material = f.up;
			f.ropeRoot = new GameObject("RopeRoot");
			f.computer = Box("Computer", 60f, 0f, 10f, 8).AddComponent<Fg01EyeComputer>();
			f.computer.screen = New<MeshRenderer>("Screen").gameObject;
			f.computer.screen.GetComponent<Renderer>().material = Mat("screen");
			f.wheel = New<WellWheel>("Wheel");
			f.wheel.ropeRootObj = f.ropeRoot;
			f.wheel.ropeObj = f.rope;
			f.wheel.basket = f.basket;
			// The drop-off, plant top and mouth are on layer 2, which none of the masks set here
			// include.
			f.wheel.basketDropoff = Box("Dropoff", -60f, -40f, 10f, 2);
			f.wheel.upMaterial = f.up;
			f.wheel.downMaterial = f.down;

			ForestAvatar a = f.avatar = Box("Avatar", 0f, 0f, 0f).AddComponent<ForestAvatar>();
			a.gnahRootObj = f.root;
			a.basketObj = f.basket;
			a.ropeObj = f.rope;
			a.wheelObj = f.wheel.gameObject;
			a.plantTop = Box("PlantTop", 30f, 40f, 10f, 2);
			a.plantClimbingTrigger = Box("Climb", 30f, 0f, 10f, 8);
			// 1 << 8 selects layer 8 alone; pickups use layer 9.
			a.avatarInteractableMask = 1 << 8;
			a.avatarPickupMask = 1 << 9;
			a.walkSpeed = 200f;
			a.pushSpeed = 100f;

			ForestGnah g = f.gnah = f.root.AddComponent<ForestGnah>();
			g.playerInteractableMask = 1 << 11;
			g.avatarPickupMask = 1 << 9;
			g.avatar = a;
			// The tests expect the basket to stay at its Box position (-60, 0, 10) until something
			// moves it.
			g.startBasketOnShelf = false;
			g.trapOpenTime = 1f;
			g.clockSound = Clip("clock");
			g.plantPotObj = f.pot;
			// The eye triggers are at pixels (60, 90) and (140, 90), z -50, on layer 11, the
			// player's mask. The mouth is a 20-unit box at pixel (100, 90), z -100, which is also
			// the depth a dragged basket takes.
			g.leftEyeTrigger = Box("LeftEye", -40f, 40f, -50f, 11).AddComponent<EyeTrigger>().gameObject;
			g.rightEyeTrigger = Box("RightEye", 40f, 40f, -50f, 11).AddComponent<EyeTrigger>().gameObject;
			g.basketObj = f.basket;
			g.mouthOpenTriggerObj = Box("Mouth", 0f, 40f, -100f, 2, 20f);
		});
		RunFrame();
		return f;
	}

	// The avatar sent to the eye computer powers it, and its screen scrolls.
	[Fact]
	public void TapOnAForestObjectWalksTheAvatarThereAndItInteracts()
	{
		Forest f = BuildForest();
		Material screen = f.computer.screen.GetComponent<Renderer>().material;
		// The tap lands on the computer at world (60, 0): nothing scrolls on the tap frame, and
		// after 0.5 s the avatar stands at x 60 in its own z 0 plane while the screen's x offset
		// has moved and its y offset is 0.5.
		Tap(160f, 50f);
		Assert.Equal(Vector2.zero, screen.GetTextureOffset("_MainTex"));
		RunSeconds(0.5f);
		At(60f, 0f, 0f, f.avatar);
		Assert.InRange(screen.GetTextureOffset("_MainTex").x, 0.05f, 0.3f);
		Assert.Equal(0.5f, screen.GetTextureOffset("_MainTex").y);
	}

	[Fact]
	public void EyeTrapsLowerThePlantPotWhileTheClockTicks()
	{
		Forest f = BuildForest();
		// Pixel (60, 90) is the left eye at world (-40, 40), and (140, 90) below is the right eye
		// at (40, 40). The pot heights are the values the level code leaves after each trap.
		Tap(60f, 90f);
		Assert.Equal(84.9f, f.pot.transform.localPosition.y);
		Assert.True(GameObject.Find("clock audio").GetComponent<AudioSource>().isPlaying);
		Tap(140f, 90f);
		Assert.Equal(36.65042f, f.pot.transform.localPosition.y);
		// trapOpenTime is 1 s, so the clock object still exists 0.5 s after the second trap and is
		// gone by 1.1 s.
		RunSeconds(0.5f);
		Assert.NotNull(GameObject.Find("clock audio"));
		// Once both traps have closed, the clock goes.
		RunSeconds(0.6f);
		Assert.Null(GameObject.Find("clock audio"));
	}

	[Fact]
	public void LongPressOnTheBasketDragsItIntoTheMouth()
	{
		Forest f = BuildForest();
		// The hold is on the basket at world (-60, 0); dragging to pixel (70, 70) moves it to
		// world (-30, 20) at the mouth's depth, z -100.
		Hold(40f, 50f);
		Press(70f, 70f, true);
		At(-30f, 20f, -100f, f.basket.transform);
		// Pixel (100, 90) is the mouth's centre at world (0, 40).
		Press(100f, 90f, true);
		// Eaten: it stays in the mouth, and a new long press no longer takes it.
		Press(150f, 90f, false);
		Hold(100f, 90f);
		Press(150f, 90f, false);
		At(0f, 40f, -100f, f.basket.transform);
		Assert.True((bool)GetField(f.gnah, "basketEaten"));
	}

	// On a phone the finger drives the mouse that the drag reads.
	[Fact]
	public void FingersLongPressDragsTheBasketAndDropsItWhereTheFingerLifts()
	{
		Forest f = BuildForest();
		Finger(40f, 50f, TouchPhase.Began);
		RunFrames(20);
		Finger(70f, 70f, TouchPhase.Moved);
		At(-30f, 20f, -100f, f.basket.transform);
		// Lifting at pixel (60, 60) drops the basket at world (-40, 10), and a later touch at
		// (150, 90) leaves it there.
		Finger(60f, 60f, TouchPhase.Ended);
		// With no touches, this frame separates the two touches, so the next Began starts a new
		// one.
		SetTouches();
		RunFrame();
		Finger(150f, 90f, TouchPhase.Began);
		At(-40f, 10f, -100f, f.basket.transform);
	}

	static void Finger(float x, float y, TouchPhase phase)
	{
		// Sends one touch in the given phase and runs one frame.
		SetTouches(new Touch { position = new Vector2(x, y), phase = phase });
		RunFrame();
	}

	[Fact]
	public void AvatarCarriesTheBasketToTheWellAndClimbsThePlant()
	{
		Forest f = BuildForest();
		// Pixel (40, 50) is the basket. Within 0.5 s the avatar walks from x 0 to -60 and carries
		// the basket as its child.
		Tap(40f, 50f);
		RunSeconds(0.5f);
		Assert.Same(f.avatar.transform, f.basket.transform.parent);
		// Pixel (180, 50) is the rope at world x 80. After 1.6 s the basket is on the wheel,
		// reparented under the Gnah root and lined up with the rope at x 80.
		Tap(180f, 50f);
		RunSeconds(1.6f);
		Assert.Same(f.root.transform, f.basket.transform.parent);
		Assert.True((bool)GetField(f.wheel, "isBasketAttached"));
		Assert.Equal(80f, f.basket.transform.position.x);

		// Pixel (130, 50) is the climbing trigger at x 30: the avatar is part-way up at 1.3 s and
		// at the plant top (30, 40) another 1.5 s later.
		Tap(130f, 50f);
		RunSeconds(1.3f);
		Assert.InRange(f.avatar.transform.position.y, 15f, 25f);
		RunSeconds(1.5f);
		At(30f, 40f, 0f, f.avatar);
	}

	[Fact]
	public void WellRopeDropsOnADownSwipeAndRisesOnAnUpSwipe()
	{
		Forest f = BuildForest();
		// The basket is placed on the drop-off box first, so the down swipe has something to tie
		// on.
		f.basket.transform.position = new Vector3(-60f, -40f, 10f);
		// Pixel x 100 is world x 0, and y 90 to 60 is world y 40 down to 10, a downward swipe.
		Swipe(100f, 90f, 60f);
		RunSeconds(0.6f);
		Assert.Equal(32f, f.ropeRoot.transform.localScale.y, 3);
		Assert.Same(f.down, f.rope.GetComponent<Renderer>().sharedMaterial);
		// The basket waiting at the drop-off is tied on.
		Assert.Same(f.ropeRoot.transform, f.basket.transform.parent);
		Assert.Equal(Vector3.zero, f.basket.transform.localPosition);

		// The reverse swipe, world y 10 up to 40, winds the rope root back to scale 1 and swaps
		// the rope back to the up material.
		Swipe(100f, 60f, 90f);
		RunSeconds(0.4f);
		Assert.Equal(1f, f.ropeRoot.transform.localScale.y, 3);
		Assert.Same(f.up, f.rope.GetComponent<Renderer>().sharedMaterial);
	}

	// ProcessTap: the player's objects first, then the avatar's by layer, else a walk; TryBasketPickup
	// takes only the basket; the traps' order; a carried object is put down by a tap on the avatar.
	[Fact]
	public void ForestTapsAndPressesGoWhereTheyLand()
	{
		Forest f = BuildForest();
		// A tap on nothing walks sideways; a mostly upward one does not.
		Tap(150f, 55f);
		// Pixel (150, 55) is world (50, 5), which is on no box, so the avatar walks to x 50.
		RunSeconds(0.5f);
		At(50f, 0f, 0f, f.avatar);
		// Pixel (150, 95) is world (50, 45), straight above the avatar now at x 50, so x stays 50.
		Tap(150f, 95f);
		RunSeconds(0.5f);
		Assert.Equal(50f, f.avatar.transform.position.x);

		// A long press on anything but the basket drags nothing; a release drops the basket.
		Hold(160f, 50f);
		// Releasing over the mouth at world (0, 40) moves nothing, because the hold was on the
		// computer.
		Press(100f, 90f, false);
		At(-60f, 0f, 10f, f.basket.transform);
		Hold(40f, 50f);
		// The basket drops at pixel (60, 50), world (-40, 0), at the drag depth z -100; the later
		// release at (10, 10) finds nothing held.
		Press(60f, 50f, false);
		Press(10f, 10f, false);
		At(-40f, 0f, -100f, f.basket.transform);
		Assert.False((bool)GetField(f.gnah, "basketEaten"));

		// Taken from the wheel, the basket leaves the rope; a tap on the avatar puts it down, back to
		// physics.
		f.basket.transform.position = new Vector3(-60f, 0f, 10f);
		// The added Rigidbody shows the pick-up turning the basket kinematic and the put-down
		// turning it back.
		Rigidbody body = f.basket.AddComponent<Rigidbody>();
		// The basket is tied to the wheel before the avatar takes it.
		f.wheel.AttachBasket();
		Tap(40f, 50f);
		RunSeconds(1f);
		Assert.NotNull(f.basket.transform.parent);
		Assert.True(body.isKinematic);
		Assert.False((bool)GetField(f.wheel, "isBasketAttached"));
		Tap(40f, 50f);
		Assert.Null(f.basket.transform.parent);
		Assert.False(body.isKinematic);

		// The bottom trap alone leaves the pot at the top; the top one then drops it to the bottom.
		Tap(140f, 90f);
		// With only the right eye trap tapped, the pot stays at local zero.
		Assert.Equal(Vector3.zero, f.pot.transform.localPosition);
		Tap(60f, 90f);
		Assert.Equal(36.65042f, f.pot.transform.localPosition.y);
	}

	[Fact]
	public void PlantPotGrowsAndShrinksItsPlantOnce()
	{
		GameObject plant = null, pot = null;
		Build(() => (pot = new GameObject("Pot")).AddComponent<PlantPot>().plantObj = plant = new GameObject("Plant"));
		pot.SendMessage("GrowPlant");
		RunSeconds(0.5f);
		// A second GrowPlant while the first is running still ends at scale 1.2 with no iTween
		// left after 1.1 s; ShrinkPlant then reaches zero within 0.25 s.
		pot.SendMessage("GrowPlant");
		RunSeconds(0.6f);
		Assert.Equal(1.2f * Vector3.one, plant.transform.localScale);
		Assert.Null(plant.GetComponent<iTween>());
		pot.SendMessage("ShrinkPlant");
		RunSeconds(0.25f);
		Assert.Equal(Vector3.zero, plant.transform.localScale);
	}

	static LoungePainting Painting(float inFrameY, float noFrameY, float scale)
	{
		LoungePainting p = null;
		Build(() =>
		{
			p = Box("Painting", 0f, 10f, 0f).AddComponent<LoungePainting>();
			p.transform.localScale = scale * Vector3.one;
			p.inFrame = Box("InFrame", 0f, inFrameY, 0f).transform;
			p.noFrame = Box("NoFrame", 0f, noFrameY, 0f).transform;
			p.squishWhenOut = true;
		});
		return p;
	}

	[Fact]
	public void LoungePaintingFallsOutOfTheFrameAndSquishes()
	{
		// The frame is at y 10, the start, and the no-frame spot at y 0. After 20 frames the
		// painting is part-way down (5..9); after 40 it is at the no-frame spot with scale 1
		// instead of 2.
		LoungePainting p = Painting(10f, 0f, 2f);
		RunFrames(20);
		Assert.InRange(p.transform.position.y, 5f, 9f);
		RunFrames(20);
		Assert.Equal(p.noFrame.position, p.transform.position);
		Assert.Equal(Vector3.one, p.transform.localScale);
	}

	[Fact]
	public void MushroomTappedIsPunchedAndSporulatesThenTurnsIntoAFlower()
	{
		GameObject point = null, flower = null, mushroom = null;
		ParticleSystem spores = null;
		AudioClip squish = Clip("squish");
		Build(() =>
		{
			Camera cam = Cam();
			// TreePoint at world (0, 0) is pixel (100, 50), on layer 8, the plant's mask.
			point = Box("TreePoint", 0f, 0f, 0f, 8);
			point.AddComponent<AudioSource>();
			flower = new GameObject("TreeFlower");
			flower.transform.parent = point.transform;
			flower.transform.localScale = 2f * Vector3.one;
			mushroom = new GameObject("TreeMushroom");
			mushroom.transform.parent = point.transform;
			WoodrowPlant plant = point.AddComponent<WoodrowPlant>();
			plant.flowerParticles = Quiet(New<ParticleSystem>("FlowerSpores"));
			plant.flowerParticles.gameObject.SetActive(false);
			plant.gnahCam = cam;
			plant.playerInteractableMask = 1 << 8;
			plant.sndMushroomSquish = squish;
			plant.mushroomParticles = spores = Quiet(New<ParticleSystem>("Spores"));
		});
		RunFrame();
		// Within 0.6 s the mushroom grows to scale 1, before the tap.
		point.SendMessage("GrowMushroom");
		RunSeconds(0.6f);
		Assert.Equal(Vector3.one, mushroom.transform.localScale);

		// The tap hits TreePoint: one squish sound, a burst of 32 spores and a tween on the
		// mushroom.
		Tap(100f, 50f);
		Assert.Single(point.GetComponent<AudioSource>().OneShots, s => s.clip == squish);
		Assert.Equal(32, spores.particleCount);
		Assert.NotNull(mushroom.GetComponent<iTween>());

		RunSeconds(0.6f);
		// Return is held for one frame. 1.2 s later the mushroom is inactive, the flower is at its
		// set scale 2, and some particle system holds 15 particles.
		SetKey(KeyCode.Return, true);
		RunFrame();
		SetKey(KeyCode.Return, false);
		RunSeconds(1.2f);
		Assert.False(mushroom.activeSelf);
		Assert.Equal(2f * Vector3.one, flower.transform.localScale);
		Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.particleCount == 15);
		// A flower takes no taps.
		Tap(100f, 50f);
		Assert.Single(point.GetComponent<AudioSource>().OneShots);
	}

	static ParticleSystem Clouds(float every)
	{
		ParticleSystem sys = null;
		Build(() =>
		{
			sys = Quiet(New<ParticleSystem>("Clouds"));
			sys.transform.position = new Vector3(0f, 5f, 0f);
			WoodrowClouds clouds = New<WoodrowClouds>("Sky");
			clouds.cloudSystems = new[] { sys };
			// Setting min and max to the same value fixes the emit interval at every.
			clouds.minEmitTime = clouds.maxEmitTime = every;
		});
		RunFrame();
		return sys;
	}

	[Fact]
	public void CloudsDriftOutOneAtATime()
	{
		ParticleSystem sys = Clouds(3f);
		// With a 3 s interval there is one cloud straight away, with its system moved to within ±2
		// of y 5; a second cloud appears after 3.1 s but not at 2.9 s.
		Assert.Equal(1, sys.particleCount);
		Assert.InRange(sys.transform.position.y, 3f, 7f);
		RunSeconds(2.9f);
		Assert.Equal(1, sys.particleCount);
		RunSeconds(0.2f);
		Assert.Equal(2, sys.particleCount);
	}

	[Fact]
	public void DeerPrancesOnlyAfterTheGnahStopsSnapping()
	{
		Animator anim = null;
		WoodrowDeer deer = null;
		Build(() =>
		{
			deer = New<WoodrowDeer>("Deer");
			deer.deerAnimator = anim = deer.gameObject.AddComponent<Animator>();
			deer.pranceDelta = 0f;
			deer.deerSpeed = 90f;
			// pranceDelta 0 and equal min and max times make every prance last exactly 0.5 s.
			deer.pranceMinTime = deer.pranceMaxTime = 0.5f;
		});
		// A second passes with no event. After EvtGnahStopSnapping the next frame shows idle
		// false; after 0.6 s, past the 0.5 s prance, idle is true again and the deer has turned to
		// between 44 and 48 degrees.
		RunSeconds(1f);
		deer.SendMessage("EvtGnahStopSnapping");
		RunFrame();
		Assert.False(anim.GetBool("idle"));
		RunSeconds(0.6f);
		Assert.True(anim.GetBool("idle"));
		Assert.InRange(deer.transform.eulerAngles.y, 44f, 48f);
	}

	[Fact]
	public void WoodpeckerPecksSixTimesOnItsTurnOrATapUntilTheLevelIsComplete()
	{
		Woodpecker bird = null, other = null;
		AudioClip peck = Clip("peck");
		Build(() =>
		{
			Cam();
			// Bird at world (-50, 0) is pixel (50, 50) and Other at (50, 0) is pixel (150, 50);
			// only Bird has occasional pecking on.
			bird = Box("Bird", -50f, 0f, 0f).AddComponent<Woodpecker>();
			other = Box("Other", 50f, 0f, 0f).AddComponent<Woodpecker>();
			foreach (Woodpecker w in new[] { bird, other })
			{
				w.gameObject.AddComponent<AudioSource>();
				w.woodpeckerSound = peck;
			}
			bird.doOccasionalPecking = true;
		});
		RunFrame();
		// A tap on the sky pecks nothing; a tap on a bird makes that one peck.
		Tap(100f, 90f);
		Tap(150f, 50f);
		Assert.Empty(bird.GetComponent<AudioSource>().OneShots);
		Assert.Single(other.GetComponent<AudioSource>().OneShots);
		// The sky tap at world (0, 40) hit neither bird, and (150, 50) hit Other alone.
		bird.SendMessage("EvtIntermittentAction");
		int pecks = 0;
		float prev = 0f;
		// The loop runs a frame after each pass and counts rising crossings of the local y angle
		// past 1 degree, one per peck, over 60 frames; the tilt ends back at 0.
		for (int i = 0; i < 60; i++, RunFrame())
		{
			float y = bird.transform.localEulerAngles.y;
			pecks += (y > 1f && prev < 1f) ? 1 : 0;
			prev = y;
		}
		Assert.Equal(6, pecks);
		Assert.Equal(0f, prev, 3);
		// Bird had no sound before the six-peck run, so its single peck clip comes from that run.
		// After EvtGnogLevelComplete, neither the intermittent event nor a tap on Bird at pixel
		// (50, 50) adds one.
		bird.SendMessage("EvtGnogLevelComplete");
		bird.SendMessage("EvtIntermittentAction");
		Tap(50f, 50f);
		Assert.Single(bird.GetComponent<AudioSource>().OneShots, s => s.clip == peck);
	}

	[Fact]
	public void PlanetMaterialsBecomeCopiesOfTheTemplate()
	{
		// The template is black, rock is red with T[0], and rim sets only a rim colour.
		Material template = Mat("template"), rock = Mat("rock"), rim = Mat("rim");
		template.color = Color.black;
		rock.mainTexture = T[0];
		rock.color = Color.red;
		rim.SetColor("_RimColor", Color.blue);
		Renderer a = null, b = null;
		Build(() =>
		{
			a = New<MeshRenderer>("Planet");
			a.gameObject.AddComponent<WoodrowPlanetMaterial>().matTemplate = template;
			a.sharedMaterials = new[] { rock, rim };
			b = New<MeshRenderer>("Tree");
			b.transform.parent = a.transform;
			b.sharedMaterial = rock;
		});
		// The planet and its child tree share one copy of rock, named with " in planet", that
		// keeps rock's texture and red rather than the template's black; the rim slot reads white.
		Material copy = a.sharedMaterials[0];
		Assert.Same(copy, b.sharedMaterial);
		Assert.EndsWith(" in planet", copy.name);
		Assert.Same(T[0], copy.mainTexture);
		Assert.Equal(Color.red, copy.color);
		Assert.Equal(Color.white, a.sharedMaterials[1].color);
	}

	[Fact]
	public void TrackballTurnsWithTheDragsAndSoundsWithTheSpin()
	{
		Interpolator x = null, y = null;
		WoodrowTrackballObserver ball = null;
		Build(() =>
		{
			ball = New<WoodrowTrackballObserver>("Planet");
			ball.gameObject.AddComponent<AudioSource>().volume = 0.8f;
			ball.xDragInterpolator = x = New<Interpolator>("X");
			ball.yDragInterpolator = y = New<Interpolator>("Y");
			ball.spinMult = new Vector3(20f, 20f, 1f);
		});
		RunFrame();
		AudioSource audio = ball.GetComponent<AudioSource>();
		// A drag value of 0.5 times spin multiplier 20 turns the planet to y 10 degrees. The
		// volume reads 0.2 that frame and falls to 0 on the next, when the drag has not changed.
		x.Value = 0.5f;
		RunFrame();
		Assert.Equal(10f, ball.transform.eulerAngles.y, 3);
		Assert.Equal(0.2f, audio.volume, 3);
		RunFrame();
		Assert.Equal(0f, audio.volume);
	}

	[Fact]
	public void VicLeverPlaysItsFailClipWhileLockedAndItsGoodClipOnceOpen()
	{
		GameObject lever = null;
		Animation window = null;
		Interpolator value = null;
		Build(() =>
		{
			lever = new GameObject("Lever");
			lever.AddComponent<AudioSource>().clip = Clip("creak");
			// As the scene places them: the lever hears grabs and releases.
			Gnog.Utility.AddSendMessageComponent(lever, Events.EvtGrabbedWidget);
			Gnog.Utility.AddSendMessageComponent(lever, Events.EvtReleasedWidget);
			window = New<Animation>("Window");
			InterpolatorControlledAnimation ica = window.gameObject.AddComponent<InterpolatorControlledAnimation>();
			ica.interpolator = value = New<Interpolator>("Value");
			VicHandle h = lever.AddComponent<VicHandle>();
			// Private field names and values in pairs, written one pair at a time by SetField.
			object[] fields = { "affordanceObj", lever, "interpolator", value, "windowAnimationControl", ica,
				"failClip", AnimationClip.Create("fail", 1f, WrapMode.Once), "goodClip", AnimationClip.Create("good", 1f, WrapMode.Once),
				"srcFwd", New<AudioSource>("Fwd"), "srcBak", New<AudioSource>("Bak") };
			for (int i = 0; i < fields.Length; i += 2)
				SetField(h, (string)fields[i], fields[i + 1]);
		});
		// With the stick held right while grabbed, the fail clip plays for 30 frames, its
		// normalized time tracking the interpolator.
		InControl.InputManager.ActiveDevice.LeftStickX.SetValue(1f);
		EventManager.Push(Events.EvtGrabbedWidget.ToString(), new object[] { lever });
		RunFrames(30);
		Assert.True(window["fail"].enabled);
		Assert.Equal(value.Value, window["fail"].normalizedTime);

		// After the release, F held for 150 frames brings the value back to 0, and the next grab
		// plays the good clip instead of the fail clip.
		EventManager.Push(Events.EvtReleasedWidget.ToString(), new object[] { null, SendMessageOptions.DontRequireReceiver });
		SetKey(KeyCode.F, true);
		RunFrames(150);
		Assert.Equal(0f, value.Value, 3);
		EventManager.Push(Events.EvtGrabbedWidget.ToString(), new object[] { lever });
		RunFrame();
		Assert.True(window["good"].enabled);
		Assert.False(window["fail"].enabled);
	}

	// Seen through a perspective camera, a grabbed eye follows the cursor in its own plane.
	[Fact]
	public void EggwardsGrabbedEyeFollowsTheCursor()
	{
		Eggward egg = null;
		Build(() =>
		{
			// The default camera is a perspective camera at the origin; the eye at z 10 sits at
			// screen centre (100, 50), where the press grabs it.
			SetScreenSize(200, 100);
			New<Camera>("Camera").tag = "MainCamera";
			egg = New<Eggward>("Eggward");
			egg.ltEye = Box("LtEye", 0f, 0f, 10f, 0, 1f);
			egg.playerInteractableMask = 1;
		});
		Press(100f, 50f, true);
		Press(150f, 60f, true);
		Press(150f, 60f, false);
		// Projected back to the screen, the eye sits under the cursor at (150, 60) and keeps its
		// depth of 10.
		Assert.True(Vector3.Distance(new Vector3(150f, 60f, 10f), Camera.main.WorldToScreenPoint(egg.ltEye.transform.position)) < 0.01f);
	}

	/// <summary>
	/// Four separate 1x1 textures, compared by reference only.
	/// </summary>
	static readonly Texture[] T = { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };

	// A picture whose drive starts at `start`: T[3] is the correct texture, T[0..2] the incorrect ones.
	static FlippingTextureSwap Puzzle(float start)
	{
		FlippingTextureSwap swap = null;
		Build(() =>
		{
			GameObject go = new GameObject("Picture");
			go.AddComponent<MeshRenderer>().sharedMaterial = Mat("canvas");
			// The picture starts out showing T[3].
			go.GetComponent<Renderer>().material.mainTexture = T[3];
			swap = go.AddComponent<FlippingTextureSwap>();
			swap.paintingSurfaces = new[] { go };
			swap.correctTexture = T[3];
			swap.incorrectTextures = new[] { T[0], T[1], T[2] };
			swap.driveInterpolator = go.AddComponent<Interpolator>();
			swap.driveInterpolator.Value = start;
			swap.resultInterpolator = New<Interpolator>("Result");
		});
		RunFrame();
		return swap;
	}

	static Texture Step(FlippingTextureSwap swap, float drive)
	{
		// Sets the drive, runs one frame and returns the texture the renderer then shows.
		swap.driveInterpolator.Value = drive;
		RunFrame();
		return swap.GetComponent<Renderer>().material.mainTexture;
	}

	[Fact]
	public void PicturePuzzleShowsTheCorrectTextureOnTargetOnly()
	{
		// From drive 0 the correct texture shows and result is 1. Drive 1.2 shows T[0] with result
		// 0, drive 2 shows T[1], and drive 4 brings back T[3] with result 1.
		FlippingTextureSwap swap = Puzzle(0f);
		Assert.Equal(1f, swap.resultInterpolator.Value);
		Assert.Same(T[0], Step(swap, 1.2f));
		Assert.Equal(0f, swap.resultInterpolator.Value);
		Assert.Same(T[1], Step(swap, 2f));
		Assert.Same(T[3], Step(swap, 4f));
		Assert.Equal(1f, swap.resultInterpolator.Value);
	}

	// A cloud lives 4 to 8 s; a painting falling back into its frame keeps its scale; a puzzle starting
	// off 0 skips only the textures passed on the way up.
	[Fact]
	public void CloudLifetimePaintingScaleAndPuzzleStartingPartWay()
	{
		// A 100 s interval leaves only the first cloud: it is alive at 3.9 s and gone by 8.1 s.
		ParticleSystem sys = Clouds(100f);
		RunSeconds(3.9f);
		Assert.Equal(1, sys.particleCount);
		RunSeconds(4.2f);
		Assert.Equal(0, sys.particleCount);

		// Here the painting starts at y 10, the no-frame spot, and ends in the frame at y 0 with
		// its scale of 2 kept.
		LoungePainting p = Painting(0f, 10f, 2f);
		RunFrames(40);
		Assert.Equal(p.inFrame.position, p.transform.position);
		Assert.Equal(2f * Vector3.one, p.transform.localScale);

		// Starting at drive 2 logs no error and shows T[1]; drive 3 then shows T[2] and drive 5
		// shows T[0].
		FlippingTextureSwap swap = Puzzle(2f);
		Assert.Empty(Errors);
		Assert.Same(T[1], swap.GetComponent<Renderer>().material.mainTexture);
		Assert.Same(T[2], Step(swap, 3f));
		Assert.Same(T[0], Step(swap, 5f));
	}
}
