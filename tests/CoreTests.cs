/*
 * Tests the core widget and animation scripts on a hosted engine: snap scripts that settle a
 * dial's interpolator after release, the interpolator's easing, and the link from a widget to an
 * animation clip. It also covers scripts that copy animated fields onto materials, text, cameras,
 * icons, particles and mixers, the animation-event handlers, a grabbed emitter and two Gnog
 * utilities. Grab and release reach the scripts only through EventManager.Push. The Dial helper
 * builds every dial the same way, so each test changes only the snap type and its settings.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoreTests : EngineTest
{
	// A dial as a level holds one: a widget on the grabbed collider object, its interpolator, and
	// the snap script, which registers for the grab and release events in Awake.
	static T Dial<T>(float value, out Interpolator interp, out GameObject handle, System.Action<T> setUp = null) where T : MonoBehaviour
	{
		// The objects are made inside Build and copied out afterwards, because C# does not let a
		// lambda assign out parameters.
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
			// Every snap type takes its interpolator through a field named interpolator; setUp
			// runs after that field is set, still inside Build.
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
		// The handle is the payload, and it must be the dial's colliderObject for the snap script
		// to count the grab as its own.
		EventManager.Push(Events.EvtGrabbedWidget.ToString(), new object[] { handle });
	}

	static void Release()
	{
		EventManager.Push(Events.EvtReleasedWidget.ToString(), new object[] { null, SendMessageOptions.DontRequireReceiver });
	}

	[Fact]
	public void DialReleasedNearOneSnapsToOne()
	{
		// Released at 0.97, the dial eases to exactly 1 and has stopped interpolating within 200
		// frames.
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
	public void DialWithTicksSettlesOnTheNearestOrLastTick()
	{
		// Five evenly spaced ticks sit at 0, 0.25, 0.5, 0.75 and 1; 0.68 is nearest 0.75.
		Dial<AdjustInterpolatorToTicks>(0f, out Interpolator interp, out GameObject handle, s => EngineHost.SetField(s, "numTicks", 5));
		EngineHost.RunFrame();
		Grab(handle);
		interp.Value = 0.68f;
		Release();
		EngineHost.RunFrames(200);

		Assert.Equal(0.75f, interp.Value);

		// Snapping to the last tick crossed: a first drag from 0.75 down to 0.6 crosses none, so
		// the dial goes back to 0.75.
		Dial<AdjustInterpolatorToTicks>(0.75f, out interp, out handle, s =>
		{
			EngineHost.SetField(s, "numTicks", 5);
			EngineHost.SetField(s, "snapType", AdjustInterpolatorToTicks.AdjustmentType.ToLastPoint);
		});
		EngineHost.RunFrame();
		Grab(handle);
		// The extra frame while held lets the script see the drag from 0.75 to 0.6 before the
		// release.
		interp.Value = 0.6f;
		EngineHost.RunFrame();
		Release();
		EngineHost.RunFrames(200);
		Assert.Equal(0.75f, interp.Value);

		// Custom ticks need no numTicks: the array gives it.
		Dial<AdjustInterpolatorToTicks>(0f, out interp, out handle, s =>
		{
			EngineHost.SetField(s, "tickSpacing", AdjustInterpolatorToTicks.TickSpacing.Custom);
			EngineHost.SetField(s, "tickValues", new[] { 0f, 0.3f, 1f });
		});
		EngineHost.RunFrame();
		Grab(handle);
		// 0.4 lies 0.1 from the 0.3 tick and 0.6 from 1, so the dial settles on 0.3.
		interp.Value = 0.4f;
		Release();
		EngineHost.RunFrames(200);
		Assert.Equal(0.3f, interp.Value);
		Assert.Empty(EngineHost.Errors);
	}

	// A script that removes itself over a bad setup gets no Start or Update from the engine.
	[Fact]
	public void ScriptsThatRemoveThemselvesThrowNothingAfter()
	{
		// A numTicks of 1 makes the dial log the single error checked below and destroy itself.
		AdjustInterpolatorToTicks ticks = Dial<AdjustInterpolatorToTicks>(0f, out Interpolator interp, out GameObject handle, s => EngineHost.SetField(s, "numTicks", 1));
		AudioSource music = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("music");
			music = go.AddComponent<AudioSource>();
			music.clip = AudioClip.Create("theme", 100, 1, 1000, false);
			go.AddComponent<StartMusicOnFlipOrCycle>().musicSources = new[] { music };
		});
		EngineHost.RunFrame();
		// The carousel event, pushed with true, starts the music; the music script has removed
		// itself two frames later.
		EventManager.Push(Events.EvtCarouselStartsRotating.ToString(), new object[] { true });
		EngineHost.RunFrames(2);

		Assert.Equal(new[] { "dial AdjustInterpolatorToTicks must have at least 2 ticks! Destroying..." }, EngineHost.Errors);
		Assert.False(ticks);
		Assert.True(music.isPlaying);
		Assert.Null(music.GetComponent<StartMusicOnFlipOrCycle>());
	}

	[Fact]
	public void LoopingDialWrapsOnReleaseSnapsAndStopsItsSpeedDrive()
	{
		Interpolator speed = null;
		AdjustInterpolatorCustom snap = Dial<AdjustInterpolatorCustom>(0f, out Interpolator interp, out GameObject handle, s =>
		{
			// One snap point at 0.25 with a 0.1 threshold, eased at 0.5.
			AdjustInterpolatorCustom.SnapPoint point = new AdjustInterpolatorCustom.SnapPoint { value = 0.25f, threshold = 0.1f, lerp = 0.5f };
			EngineHost.SetField(s, "snapPoints", new[] { point });
			EngineHost.SetField(s, "shutDownDriveInterpSpeed", true);
			speed = s.gameObject.AddComponent<Interpolator>();
			DriveInterpolatorSpeed drive = s.gameObject.AddComponent<DriveInterpolatorSpeed>();
			drive.watched = s.interpolator;
			drive.driven = speed;
			drive.lerp = 1f;
			// The drive starts disabled; the asserts after Grab and Release show the grab turning
			// it on and the release turning it off again.
			drive.enabled = false;
		});
		DriveInterpolatorSpeed driver = snap.GetComponent<DriveInterpolatorSpeed>();

		// Turning the dial while held drives the speed interpolator.
		Grab(handle);
		Assert.True(driver.enabled);
		interp.Value = 0.6f;
		// Frames of half a second each; with lerp 1, the driven speed ends at the watched 1.2, to
		// four decimals.
		EngineHost.RunFrame(0.5f);
		interp.Value = 1.2f;
		EngineHost.RunFrame(0.5f);
		Assert.Equal(1.2f, speed.Value, 4);

		// Released past a full turn at 1.2, it wraps to 0.2 and snaps to the point at 0.25.
		Release();
		Assert.False(driver.enabled);
		// With shutDownDriveInterpSpeed set, the release also brings the speed interpolator back
		// to 0.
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
		// AdjustInterpolatorZeroOne has added two SendMessageOnEvent listeners, grab first and
		// release second, so listeners[0] below is the grab listener.
		Assert.Equal(new[] { "MsgGrabbedWidget", "MsgReleasedWidget" }, System.Array.ConvertAll(listeners, l => l.message));

		// The grab carries the handle; the release, pushed with no payload at all, reaches the
		// handler that takes none, which starts the snap.
		Grab(handle);
		interp.Value = 0.02f;
		// A release pushed with a null payload still starts the snap at once, and 0.02 then eases
		// to 0.
		EventManager.Push(Events.EvtReleasedWidget.ToString(), null);
		Assert.True(interp.Interpolating);
		EngineHost.RunFrames(200);
		Assert.Equal(0f, interp.Value);

		// With the grab listener disabled the grab never arrives, so a release snaps nothing.
		listeners[0].enabled = false;
		// 0.98 is close enough to 1 that it would snap if the grab had registered, which is why
		// the unchanged value shows the grab never arrived.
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
		// Starting from 0, the LowPass ease at 0.5 moves half the remaining gap each frame: 0,
		// then 0.5, then 0.75. Within 30 more frames it settles at exactly 1 and stops.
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
		// Heading from −3 toward 1 at 0.5, one frame covers half of the gap of 4: −3 + 2 = −1,
		// where ForceStop freezes the value.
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
		// The switch sits under the Animation's object, and the link poses lampTurn from the
		// interpolator's value.
		Gnog.Utility.ConnectWidgetToIca(switchObj.AddComponent<Widget>(), interp, clip);

		interp.GoTo(new SmoothingData(0.5f, 1f), Smoothing.LowPass);
		// Value 0.5 poses the 2 s clip at 1 s; setting 0.25 directly poses it at 0.5 s on the next
		// frame.
		EngineHost.RunFrames(3);
		Assert.Equal(1f, anim["lampTurn"].time);
		interp.Value = 0.25f;
		EngineHost.RunFrame();
		Assert.Equal(0.5f, anim["lampTurn"].time);
	}

	// An object an animation drives: a renderer on the shared material asset, and the script.
	static T Animated<T>(Material asset, System.Action<T> setUp = null) where T : MonoBehaviour
	{
		T script = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject(typeof(T).Name);
			// Every renderer starts on the shared asset itself; the copying scripts are expected
			// to swap in a copy of their own.
			go.AddComponent<MeshRenderer>().sharedMaterial = asset;
			script = go.AddComponent<T>();
			if (null != setUp)
				setUp(script);
		});
		return script;
	}

	static Material Mat(Component c)
	{
		return c.GetComponent<Renderer>().sharedMaterial;
	}

	[Fact]
	public void AnimatedMaterialValuesReachTheirOwnCopyOrTheSharedAsset()
	{
		// The renderQueue of 3100 lets the test see that a copy keeps the asset's settings.
		Material asset = new Material(Shader.Find("Blend")) { renderQueue = 3100 };
		Color red = new Color(1f, 0f, 0f, 1f), blue = new Color(0f, 0f, 1f, 0.5f);
		Vector2 off = new Vector2(0.25f, 0.5f);
		AnimateMaterialColour colour = Animated<AnimateMaterialColour>(asset, s => s.propertyName = "_Tint");
		AnimateMaterialProperty prop = Animated<AnimateMaterialProperty>(asset);
		AnimateMaterialProperties props = Animated<AnimateMaterialProperties>(asset);
		AnimateMultiTexBlend blend = Animated<AnimateMultiTexBlend>(asset);
		AnimateMultiTexBlend20 blend20 = Animated<AnimateMultiTexBlend20>(asset);
		AnimateMultiTexBlendFlex flex = Animated<AnimateMultiTexBlendFlex>(asset);
		// One frame lets each script set itself up before the animated fields change.
		EngineHost.RunFrame();

		// The animation writes the fields; a frame later each renderer's own copy holds them.
		colour.colour = red;
		prop.value = 0.7f;
		props.value = 0.3f;
		props.baseColour = blue;
		props.offset = off;
		blend.tex03 = red;
		blend20.tex20 = blue;
		flex.colour5 = red;
		flex.offset2 = off;
		// None of these property names ever reaches the asset, as checked below, so every write
		// went to a copy.
		EngineHost.RunFrame();
		Assert.Equal(red, Mat(colour).GetColor("_Tint"));
		Assert.Equal(0.7f, Mat(prop).GetFloat("_Value"));
		Assert.Equal(0.3f, Mat(props).GetFloat("_Value"));
		Assert.Equal(blue, Mat(props).color);
		Assert.Equal(off, Mat(props).GetTextureOffset("_MainTex"));
		Assert.Equal(red, Mat(blend).GetColor("_Value3"));
		Assert.Equal(blue, Mat(blend20).GetColor("_Value20"));
		Assert.Equal(red, Mat(flex).GetColor("_Value5"));
		Assert.Equal(off, Mat(flex).GetTextureOffset("_Tex2"));
		// The copy carries over the asset's renderQueue.
		Assert.Equal(3100, Mat(blend20).renderQueue);
		Assert.False(asset.HasProperty("_Tint") || asset.HasProperty("_Value") || asset.HasProperty("_Value3"));

		// A change below the threshold is not written.
		prop.value = 0.70001f;
		// 0.70001 differs from 0.7 by 0.00001, which is below the write threshold, so the copy
		// still holds 0.7.
		EngineHost.RunFrame();
		Assert.Equal(0.7f, Mat(prop).GetFloat("_Value"));

		// Destroyed, a copying script hands its renderer back the asset.
		Renderer propRenderer = prop.GetComponent<Renderer>();
		Object.Destroy(prop);
		// Destroy takes effect at the end of the frame, so the renderer's material is checked
		// after RunFrame.
		EngineHost.RunFrame();
		Assert.Same(asset, propRenderer.sharedMaterial);

		// The shared writers (and Blend20 in Shared mode) write the asset itself, so every renderer
		// on it changes with them.
		AnimateSharedMaterialColour shared = Animated<AnimateSharedMaterialColour>(asset);
		// other is a separate copy of the asset, so sharedBlend's write shows on other and on
		// nothing else.
		Material other = new Material(asset);
		AnimateSharedMultiTexBlend sharedBlend = Animated<AnimateSharedMultiTexBlend>(other);
		AnimateSharedMultiTexBlendFlex sharedFlex = Animated<AnimateSharedMultiTexBlendFlex>(asset);
		AnimateMultiTexBlend20 shared20 = Animated<AnimateMultiTexBlend20>(asset, s => EngineHost.SetField(s, "animatedMaterial", AnimatedMaterialType.Shared));
		shared.colour = blue;
		sharedBlend.tex07 = red;
		sharedFlex.offset4 = off;
		shared20.tex11 = red;
		EngineHost.RunFrame();
		// In Shared mode Blend20 leaves the asset on its renderer rather than copying it.
		Assert.Same(asset, Mat(shared20));
		Assert.Equal(blue, asset.color);
		Assert.Equal(red, other.GetColor("_Value7"));
		Assert.Equal(red, asset.GetColor("_Value11"));
		Assert.Equal(off, asset.GetTextureOffset("_Tex4"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AnimatedColoursReachTextCameraAndIconAndTheCameraNumberPicksTheCamera()
	{
		Color teal = new Color(0f, 0.5f, 0.5f, 1f);
		AnimateTextMeshColour text = null;
		AnimateCameraBackground sky = null;
		AnimateLoadingIcon icon = null;
		AnimateThroughCameras cycle = null;
		Camera[] cams = new Camera[3];
		EngineHost.Build(() =>
		{
			GameObject label = new GameObject("label");
			label.AddComponent<TextMesh>().color = new Color(1f, 1f, 1f, 0.25f);
			text = label.AddComponent<AnimateTextMeshColour>();
			// Of the three cameras, only the one indexed by the whole part of cameraNumber is
			// enabled: 1.6 enables cam1 and 2.1 enables cam2.
			for (int i = 0; i < 3; i++)
				cams[i] = new GameObject("cam" + i).AddComponent<Camera>();
			sky = cams[0].gameObject.AddComponent<AnimateCameraBackground>();
			GameObject loading = new GameObject("loading");
			loading.AddComponent<UnityEngine.UI.Image>();
			icon = loading.AddComponent<AnimateLoadingIcon>();
			EngineHost.SetField(icon, "colour", teal);
			cycle = new GameObject("cycle").AddComponent<AnimateThroughCameras>();
			cycle.cameraNumber = 1.6f;
			EngineHost.SetField(cycle, "cameraList", new List<Camera>(cams));
		});
		EngineHost.RunFrame();
		Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(cams, c => c.enabled));

		text.colour = teal;
		sky.colour = teal;
		cycle.cameraNumber = 2.1f;
		EngineHost.RunFrame();
		// Without controlAlpha the text keeps its own alpha.
		Assert.Equal(new Color(0f, 0.5f, 0.5f, 0.25f), text.GetComponent<TextMesh>().color);
		Assert.Equal(teal, cams[0].backgroundColor);
		Assert.Equal(teal, icon.GetComponent<UnityEngine.UI.Image>().material.color);
		// The icon tints its own copy, not the UI's default material that other images share.
		Assert.NotEqual(teal, new GameObject("image").AddComponent<UnityEngine.UI.Image>().material.color);
		Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(cams, c => c.enabled));

		// With controlAlpha set, the text takes the animated alpha too, giving exactly teal.
		EngineHost.SetField(text, "controlAlpha", true);
		EngineHost.RunFrame();
		Assert.Equal(teal, text.GetComponent<TextMesh>().color);
	}

	[Fact]
	public void AnimatedRateVelocitiesAndMixerValueReachTheParticlesAndTheMixer()
	{
		// HumVol starts at 0 dB, and the −20 written inside Build is on the mixer before any frame
		// runs.
		UnityEngine.Audio.AudioMixer mixer = new UnityEngine.Audio.AudioMixer("level").Expose("HumVol", 0f);
		AnimateParticleRate rate = null;
		AnimateParticleVelocitiesConstant vel = null;
		AnimateAudioMixerFloat hum = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("sparks");
			ParticleSystem ps = go.AddComponent<ParticleSystem>();
			rate = go.AddComponent<AnimateParticleRate>();
			rate.particleSys = ps;
			vel = go.AddComponent<AnimateParticleVelocitiesConstant>();
			vel.pSys = ps;
			hum = go.AddComponent<AnimateAudioMixerFloat>();
			hum.amxMixer = mixer;
			hum.valueName = "HumVol";
			hum.value = -20f;
		});
		float vol;
		mixer.GetFloat("HumVol", out vol);
		Assert.Equal(-20f, vol);

		rate.particleRate = 30f;
		vel.velocityMin = new Vector3(-1f, 2f, 0f);
		vel.velocityMax = new Vector3(1f, 4f, 0.5f);
		hum.value = -6f;
		// Eight frames of 0.125 s make one second, and at 30 per second that gives 30 particles.
		EngineHost.RunSeconds(1f, 0.125f);
		ParticleSystem sys = rate.particleSys;
		Assert.Equal(30, sys.particleCount);
		ParticleSystem.VelocityOverLifetimeModule v = sys.velocityOverLifetime;
		Assert.True(v.enabled);
		Assert.Equal(ParticleSystemCurveMode.TwoConstants, v.y.mode);
		// The min and max vectors become the two constants of each axis's curve.
		Assert.Equal(new[] { -1f, 2f, 0f, 1f, 4f, 0.5f }, new[] { v.x.constantMin, v.y.constantMin, v.z.constantMin, v.x.constantMax, v.y.constantMax, v.z.constantMax });
		mixer.GetFloat("HumVol", out vol);
		Assert.Equal(-6f, vol);
	}

	static AnimationEvent Evt(float time, string function, Object obj = null, string text = "", float f = 0f)
	{
		return new AnimationEvent { time = time, functionName = function, objectReferenceParameter = obj, stringParameter = text, floatParameter = f };
	}

	[Fact]
	public void AnimationEventsDestroyPlayActivateAndTheSceneHookReparents()
	{
		AudioClip creak = AudioClip.Create("creak", 4410, 1, 44100, false);
		AudioClip bell = AudioClip.Create("bell", 4410, 1, 44100, false);
		AnimationClip clip = AnimationClip.Create("open", 1f);
		GameObject victim = new GameObject("victim");
		// The events come 0.1 s apart. After 0.35 s the first three have fired, and the fourth, at
		// 0.4 s, needs the further 0.1 s run below.
		clip.AddEvent(Evt(0.1f, "DestroyObject", victim));
		clip.AddEvent(Evt(0.2f, "PlayAudioClip", creak));
		clip.AddEvent(Evt(0.3f, "PlayAudioOneShot", bell, "bell", 0.5f));
		clip.AddEvent(Evt(0.4f, "ActivateObject"));
		GameObject animated = null, door = null, leaf = null;
		AudioSource bellSource = null, otherSource = null;
		EngineHost.Build(() =>
		{
			animated = new GameObject("animated");
			animated.AddComponent<Animation>().clip = clip;
			// One handler script for each event's function name sits on the animated object.
			animated.AddComponent<AnimationDestroyObject>();
			animated.AddComponent<FireAudioClipFromAnimation>();
			// With doOnce set, the script removes itself after its first play, as asserted below.
			animated.AddComponent<PlayAudioFromAnimation>().doOnce = true;
			ActivateGameObject activate = animated.AddComponent<ActivateGameObject>();
			door = new GameObject("door");
			door.SetActive(false);
			EngineHost.SetField(activate, "_theObject", door);
			EngineHost.SetField(activate, "disableThis", true);
			bellSource = new GameObject("bell").AddComponent<AudioSource>();
			// Two listeners: the event's string bell matches only the first, so the gong source
			// plays nothing, and the event's float of 0.5 becomes the one-shot's volume scale.
			bellSource.gameObject.AddComponent<PlayAudioOnMessage>().msgName = "bell";
			otherSource = new GameObject("other").AddComponent<AudioSource>();
			otherSource.gameObject.AddComponent<PlayAudioOnMessage>().msgName = "gong";
			leaf = new GameObject("leaf");
			leaf.transform.position = new Vector3(1f, 2f, 3f);
			GameObject root = new GameObject("root");
			root.transform.position = new Vector3(5f, 0f, 0f);
			// Reparenting keeps the leaf's world position at 1, 2, 3, even though the root sits at
			// 5, 0, 0.
			root.AddComponent<BecomeParentOfTransforms>().transforms = new[] { leaf.transform };
		});
		EngineHost.RunFrame();
		Assert.Equal("root", leaf.transform.parent.name);
		Assert.Equal(new Vector3(1f, 2f, 3f), leaf.transform.position);

		EngineHost.RunSeconds(0.35f);
		Assert.True(null == victim);
		// The test never added an AudioSource to the animated object, yet the creak plays on one
		// there.
		Assert.Equal(creak, animated.GetComponent<AudioSource>().OneShots[0].clip);
		Assert.Equal(bell, bellSource.OneShots[0].clip);
		Assert.Equal(0.5f, bellSource.OneShots[0].volumeScale);
		Assert.Empty(otherSource.OneShots);
		Assert.Null(animated.GetComponent<PlayAudioFromAnimation>());

		// The door shows; the animated object turns itself off a frame later.
		EngineHost.RunSeconds(0.1f);
		Assert.True(door.activeSelf);
		Assert.False(animated.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void GrabbedEmitterEmitsAtItsHeldRateAndGoesBackToIdleOnRelease()
	{
		ActorEmitParticlesWhileHeld actor = null;
		GameObject handle = null;
		EngineHost.Build(() =>
		{
			handle = new GameObject("handle");
			GameObject go = new GameObject("chimney");
			go.AddComponent<Widget>().colliderObject = handle;
			actor = go.AddComponent<ActorEmitParticlesWhileHeld>();
			actor.particleSys = go.AddComponent<ParticleSystem>();
			ParticleSystem.MainModule main = actor.particleSys.main;
			main.startLifetime = 0.5f;
			actor.rateWhileHeld = 20f;
			actor.rateWhileIdle = 0f;
		});
		ParticleSystem ps = actor.particleSys;
		// With an idle rate of 0, a second of 0.125 s frames emits nothing.
		EngineHost.RunSeconds(1f, 0.125f);
		Assert.Equal(0, ps.particleCount);

		// A grab of another object leaves it idle; a grab of its own handle starts it.
		Grab(new GameObject("elsewhere"));
		EngineHost.RunSeconds(0.5f, 0.125f);
		Assert.Equal(0, ps.particleCount);
		Grab(handle);
		EngineHost.RunSeconds(0.5f, 0.125f);
		// 20 per second over 0.5 s gives the 10 particles.
		Assert.Equal(10, ps.particleCount);

		Release();
		EngineHost.RunSeconds(1f, 0.125f);
		// A second after release is longer than the 0.5 s lifetime, so every particle from the
		// hold has died, and the rate is back at the idle 0.
		Assert.Equal(0, ps.particleCount);
		Assert.Equal(0f, ps.emission.rateOverTime.constantMax);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ShuffleKeepsEveryItem()
	{
		List<int> items = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8 };
		// Only the set of items is checked: sorted afterwards, the list must match the original,
		// so nothing is lost or duplicated.
		Gnog.TypedUtility<int>.FisherYatesShuffle(items);
		items.Sort();
		Assert.Equal(new List<int> { 1, 2, 3, 4, 5, 6, 7, 8 }, items);
	}

	[Fact]
	public void LevelNamesFollowTheScenes()
	{
		// Each GameLevel maps to its scene's name with a -final suffix.
		Assert.Equal("introGarage-final", Gnog.Utility.GameLevelToLevelName(GameLevel.IntroGarage));
		Assert.Equal("nightBedroom-final", Gnog.Utility.GameLevelToLevelName(GameLevel.NightBedroom));
	}
}
