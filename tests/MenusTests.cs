/*
 * Tests the logo sequence, pausing, the pause menu and several scene utilities by registering
 * scenes as build callbacks, loading them through SceneManager, and driving keys, stick, mouse and
 * frames through EngineHost. StartLevel is the shared setup. It registers a level scene, with its
 * mixers and pause handling, and a separate pause-menu scene whose first page the caller's fill
 * callback populates. It returns a Level whose fields the scene callbacks fill in as each scene
 * loads. Set writes private fields by name, and the tests then check pause state, loaded and
 * active scenes, mixer decibels, slider values and saved settings.
 */
using System.Collections.Generic;
using Gnog;
using InControl;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Xunit;

public class MenusTests : EngineTest
{
	// Hears the pause events through the relay, as a level's scripts do.
	class PauseListener : MonoBehaviour
	{
		/// <summary>
		/// The tests compare these counters after each pause, resume, disable and enable.
		/// </summary>
		public int pauses, unpauses, disables, enables;

		void Awake()
		{
			// One relay component per event is added in Awake, before any test pushes an event.
			foreach (Events e in new[] { Events.EvtPause, Events.EvtUnpause, Events.EvtControlsDisabled, Events.EvtControlsEnabled })
				gameObject.AddSendMessageComponent(e);
		}

		/// <summary>
		/// Each handler only counts its own calls.
		/// </summary>
		void MsgPause() => pauses++;
		void MsgUnpause() => unpauses++;
		void MsgControlsDisabled() => disables++;
		void MsgControlsEnabled() => enables++;
	}

	// A level: the Meta, LevelMaster with the level mixer ("MasterVol" at 0 dB), GlobalMixerLevels,
	// PauseMenuBase with its mobile canvas and listeners, a PauseListener. Its pause scene: the
	// PauseMenu (sounds on an AudioSource), a camera and the first page, which fill fills.
	class Level
	{
		public PauseMenuBase pause;
		public AudioMixer mixer = new AudioMixer("level", "Master").Expose("MasterVol", 0f);
		/// <summary>
		/// The global mixer exposes MusicRootVol at 0 dB, which the music slider writes to.
		/// </summary>
		public AudioMixer global = new AudioMixer("global").Expose("MusicRootVol", 0f);
		/// <summary>
		/// events, menu, page and cam are filled by the scene callbacks when their scenes build,
		/// and stay null until then.
		/// </summary>
		public PauseListener events;
		public PauseMenu menu;
		public PauseMenuPage page;
		public Camera cam;
	}

	static float Db(AudioMixer m, string param)
	{
		// GetFloat's bool result is ignored; the out value is returned as it comes.
		m.GetFloat(param, out float v);
		return v;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		// SetParent keeps the world position, so a child of a parent at the origin also stays at
		// the origin.
		child.transform.SetParent(parent.transform);
		return child;
	}

	static void Set(object target, params object[] fieldsAndValues)
	{
		// Arguments come as name, value pairs; an odd count throws IndexOutOfRangeException when
		// the last name has no value.
		for (int i = 0; i < fieldsAndValues.Length; i += 2)
			EngineHost.SetField(target, (string)fieldsAndValues[i], fieldsAndValues[i + 1]);
	}

	static void Press(KeyCode key)
	{
		// The key is down for one frame and up for the next, so each Press costs two frames.
		EngineHost.SetKey(key, true);
		EngineHost.RunFrame();
		EngineHost.SetKey(key, false);
		EngineHost.RunFrame();
	}

	static string Active() => SceneManager.GetActiveScene().name;

	static bool Loaded(string scene) => SceneManager.GetSceneByName(scene).isLoaded;

	static GameObject MetaPrefab(bool erase = false)
	{
		// Logo and Gog are built as assets first, so the Meta prefab can refer to them.
		GameObject logo = EngineHost.BuildAsset(() => new GameObject("Logo"));
		GameObject gog = EngineHost.BuildAsset(() => new GameObject("Gog").AddComponent<GogGalaxyManager>().gameObject);
		return EngineHost.BuildAsset(() =>
		{
			GameObject meta = new GameObject("Meta");
			Set(meta.AddComponent<Meta>(), "pfbDratavexAnimatedLogo", logo, "eraseEverythingInLogosAlways", erase);
			meta.AddComponent<GameLevelObserver>();
			meta.AddComponent<GameSettings>();
			Set(Child(meta, "StandaloneMeta").AddComponent<StandaloneMeta>(), "pcBuildType", PcBuildType.Standalone, "pfbGogManager", gog);
			// Saving is enabled here, so the volume test can read the value back from
			// SaveGameSystem.
			Child(meta, "SaveGameSystem").AddComponent<SaveGameSystem>().saveSystemEnabled = true;
			Child(meta, "InControl").AddComponent<InControlManager>();
			return meta;
		});
	}

	// The logo scene (a 3 s logo, a 0.5 s fade) and the two first levels it may load.
	static void RegisterLogos(bool erase = false)
	{
		EngineHost.RegisterResource("Meta", MetaPrefab(erase));
		EngineHost.RegisterScene("companyLogos", () =>
		{
			GameObject go = new GameObject("CompanyLogos");
			Animation anim = go.AddComponent<Animation>();
			// A 3 s logo and a 0.5 s fade. firstTimeNextLevel is the garage, reached when nothing
			// is saved; nthTimeNextLevel is the carousel, reached once the played-intro flag is
			// saved.
			AnimationClip logo = AnimationClip.Create("logo", 3f), fade = AnimationClip.Create("fade", 0.5f);
			anim.AddClip(logo, logo.name);
			anim.AddClip(fade, fade.name);
			Set(go.AddComponent<CompanyLogosMaster>(), "animComp", anim, "animatedAnimClip", logo, "staticAnimClip", logo, "fadeOutAnimClip", fade,
				"xfmDratavexLogoAttachPoint", go.transform, "firstTimeNextLevel", GameLevel.IntroGarage, "nthTimeNextLevel", GameLevel.LevelSelectCarousel);
		});
		EngineHost.RegisterScene("introGarage-final", () => new GameObject("Garage"));
		EngineHost.RegisterScene("levelSelect-carousel", () => new GameObject("Carousel"));
	}

	// The Meta is up and the intro played when the logos load.
	static void LogosAfterTheIntro(bool erase)
	{
		RegisterLogos(erase);
		// The Meta is instantiated first, so SaveGameSystem.Instance exists to record the played
		// intro before the logos load.
		EngineHost.Build(() => Object.Instantiate(Resources.Load("Meta")));
		SaveGameSystem.Instance.SetBool(SaveGameSystem.DATA_PLAYED_GARAGE_INTRO, true);
		SceneManager.LoadScene("companyLogos");
	}

	static PauseMenuItem Item(PauseMenuPage page, string name, PauseMenuItem.Type type)
	{
		GameObject go = Child(page.gameObject, name);
		PauseMenuItem item = go.AddComponent<PauseMenuItem>();
		// Each item gets its own Animator, which tests read for the finished flag.
		item.animComp = go.AddComponent<Animator>();
		Set(item, "itemType", type);
		return item;
	}

	// A discrete slider over x 0..4 at height y, depth 5, its marker a GUI-layer Interactive box.
	static PauseMenuItemSlider Slider(Level level, string name, PauseMenuItem.Type type, float y, float minVal = 0f)
	{
		GameObject go = Item(level.page, name, type).gameObject;
		PauseMenuItemSlider slider = go.AddComponent<PauseMenuItemSlider>();
		GameObject min = Child(go, "Min"), max = Child(go, "Max"), marker = Child(go, "Marker");
		// Min and marker start at (0, y, 5) and max is at (4, y, 5). With five settings and minVal
		// 0, the values 0, 0.25, 0.5, 0.75 and 1 sit at x 0, 1, 2, 3 and 4.
		marker.transform.position = min.transform.position = new Vector3(0f, y, 5f);
		max.transform.position = new Vector3(4f, y, 5f);
		marker.tag = "Interactive";
		// The marker is tagged Interactive and placed on layer 8, named GUI in StartLevel, and has
		// a collider, so a mouse press can land on it.
		marker.layer = LayerMask.NameToLayer("GUI");
		marker.AddComponent<BoxCollider>();
		slider.minVal = minVal;
		// stickMult 0.05 is how far a full stick moves a continuous slider in one frame.
		Set(slider, "discreteOptions", new PauseMenuItemSlider.DiscreteOptions { numSettings = 5 }, "continuousOptions", new PauseMenuItemSlider.ContinuousOptions { stickMult = 0.05f },
			"pauseMenu", level.menu, "cam", level.cam, "xfmMarker", marker.transform, "xfmMinPos", min.transform, "xfmMaxPos", max.transform);
		return slider;
	}

	static Level StartLevel(System.Action<Level> fill = null, RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
	{
		EngineHost.SetPlatform(platform);
		// Layer 8 is named GUI before either scene builds, so the sliders' markers can use it.
		LayerMask.SetLayerName(8, "GUI");
		Level level = new Level();
		EngineHost.RegisterScene("level", () =>
		{
			Object.Instantiate(MetaPrefab());
			new GameObject("ArMeta", typeof(IosArMeta));
			GameObject master = new GameObject("Level");
			Set(master.AddComponent<LevelMaster>(), "amxLevelMixer", level.mixer, "masterVolParamName", "MasterVol");
			Set(master.AddComponent<GlobalMixerLevels>(), "amxGlobalMixer", level.global);
			// The pause object carries the Animator and the mobile listeners; PauseMenuBase
			// receives the mobile canvas and the AR canvas through its fields.
			GameObject go = new GameObject("Pause", typeof(Animator), typeof(MobilePauseMenuListener), typeof(MobileArLaunchListener));
			level.pause = go.AddComponent<PauseMenuBase>();
			Set(level.pause, "mobileCanvas", Child(go, "MobileCanvas").AddComponent<PauseMenuMobile>().gameObject, "mobileArCanvas", Child(go, "ArCanvas"));
			level.events = new GameObject("Listener").AddComponent<PauseListener>();
		});
		EngineHost.RegisterScene("pauseMenu-standard", () =>
		{
			level.cam = new GameObject("Menu Camera").AddComponent<Camera>();
			level.menu = new GameObject("PauseMenu").AddComponent<PauseMenu>();
			level.menu.pauseSounds.srcAudio = level.menu.gameObject.AddComponent<AudioSource>();
			// 441 samples at 44100 Hz is 10 ms; the name clickRt is what the slider test looks
			// for.
			level.menu.pauseSounds.sndClickSliderRt = AudioClip.Create("clickRt", 441, 1, 44100, false);
			level.page = Child(level.menu.gameObject, "Main").AddComponent<PauseMenuPage>();
			Set(level.menu, "firstPage", level.page);
			(fill ?? (l => Item(l.page, "Resume", PauseMenuItem.Type.Resume)))(level);
		});
		EngineHost.RegisterScene("levelSelect-carousel", () => new GameObject("Carousel"));
		SceneManager.LoadScene("level");
		// Two frames pass so the level's scripts are running before the test sends input.
		EngineHost.RunFrames(2);
		return level;
	}

	// Pauses, and runs until the pause menu is open.
	static void Pause()
	{
		// Escape, then four frames, after which the tests expect the menu open with its first item
		// selected.
		Press(KeyCode.Escape);
		EngineHost.RunFrames(4);
	}

	[Fact]
	public void LogosMakeTheMetaAndWithNoSavesLoadTheGarageIntroThenUnloadThemselves()
	{
		RegisterLogos();
		SceneManager.LoadScene("companyLogos");
		// At 2 s the 3 s logo is still running: one Meta exists, the logo sits under CompanyLogos,
		// and the garage is loaded but not yet active.
		EngineHost.RunSeconds(2f);

		Assert.Single(Object.FindObjectsOfType<Meta>());
		Assert.Same(GameObject.Find("CompanyLogos").transform, GameObject.Find("Logo").transform.parent);
		Assert.True(Loaded("introGarage-final"));
		Assert.Equal("companyLogos", Active());

		// At 4 s, past the logo and its fade, the garage is active and the logo scene is unloaded.
		EngineHost.RunSeconds(2f);
		Assert.Equal("introGarage-final", Active());
		Assert.False(Loaded("companyLogos"));
		Assert.Equal(GameLevel.IntroGarage, GameLevelObserver.Instance.CurrentLevel);
	}

	[Fact]
	public void LogosLoadTheSavedLevelOnceTheIntroIsPlayedAndAKeySkipsTheLogo()
	{
		LogosAfterTheIntro(false);
		// Space at 1.2 s cuts the 3 s logo short, and 0.6 s later the carousel is active.
		EngineHost.RunSeconds(1.2f);
		Press(KeyCode.Space);
		EngineHost.RunSeconds(0.6f);

		Assert.Equal("levelSelect-carousel", Active());
		Assert.Equal(GameLevel.LevelSelectCarousel, GameLevelObserver.Instance.CurrentLevel);
	}

	[Fact]
	public void LogosEraseTheSavesWhenMetaSaysSo()
	{
		LogosAfterTheIntro(true);
		// With erasing on, the played-intro flag is gone after 4 s, so the garage loads just as on
		// a first run.
		EngineHost.RunSeconds(4f);

		Assert.False(SaveGameSystem.Instance.HasData(SaveGameSystem.DATA_PLAYED_GARAGE_INTRO));
		Assert.Equal("introGarage-final", Active());
	}

	[Fact]
	public void PauseKeyPausesAndFadesTheLevelAndASecondPressResumes()
	{
		Level level = StartLevel();
		// One press pauses at once and raises exactly one pause and one controls-disabled event.
		Press(KeyCode.Escape);
		Assert.True(level.pause.IsPaused());
		Assert.Equal((1, 1), (level.events.pauses, level.events.disables));

		EngineHost.RunSeconds(1f);
		Assert.True(Loaded("pauseMenu-standard"));
		// After 1 s the pause scene is loaded and MasterVol has faded below -9 dB; resuming brings
		// it back above -1 dB and unloads that scene.
		Assert.True(Db(level.mixer, "MasterVol") < -9f);

		Press(KeyCode.Escape);
		EngineHost.RunSeconds(1f);
		Assert.False(level.pause.IsPaused());
		Assert.Equal((1, 1), (level.events.unpauses, level.events.enables));
		Assert.False(Loaded("pauseMenu-standard"));
		Assert.True(Db(level.mixer, "MasterVol") > -1f);

		// A third press pauses again, so a full pause and resume leaves nothing in the way of the
		// next pause.
		Press(KeyCode.Escape);
		Assert.True(level.pause.IsPaused());
	}

	[Fact]
	public void PauseWaitsForTheLevelsLeaveAndForEnabledControls()
	{
		Level level = StartLevel();
		LevelMaster master = Object.FindObjectOfType<LevelMaster>();
		// While the level's canPause is false, Escape does nothing.
		master.canPause = false;
		Press(KeyCode.Escape);
		Assert.False(level.pause.IsPaused());

		master.canPause = true;
		// Disabling controls, with false as the event argument, also blocks pausing until
		// EvtControlsEnabled is pushed.
		EventManager.Push(Events.EvtControlsDisabled.ToString(), new object[] { false });
		Press(KeyCode.Escape);
		Assert.False(level.pause.IsPaused());
		EventManager.Push(Events.EvtControlsEnabled.ToString(), null);
		Press(KeyCode.Escape);
		Assert.True(level.pause.IsPaused());
	}

	[Fact]
	public void PauseMenuItemsSelectFinishTurnPagesWhoseTextFollowsAndLevelSelectLeaves()
	{
		PauseMenuItem resume = null, settings = null, back = null;
		TextMesh label = null, animated = null;
		Level level = StartLevel(l =>
		{
			// The main page holds Resume, LevelSelect and Settings; Settings opens a second page
			// holding Back. The label's alpha follows its page, and the Animated text sits under a
			// page-alpha object at 0.25 with an empty textToAnimate.
			resume = Item(l.page, "Resume", PauseMenuItem.Type.Resume);
			Item(l.page, "LevelSelect", PauseMenuItem.Type.LvlSelect).gameObject.AddComponent<PauseMenuLevelSelect>();
			settings = Item(l.page, "Settings", PauseMenuItem.Type.Settings);
			settings.subsequentPage = Child(l.menu.gameObject, "SettingsPage").AddComponent<PauseMenuPage>();
			back = Item(settings.subsequentPage, "Back", PauseMenuItem.Type.SettingsBack);
			label = Child(l.page.gameObject, "Label").AddComponent<TextMesh>();
			Set(label.gameObject.AddComponent<PauseMenuAnimateAlphaFromParent>(), "type", PauseMenuAnimateAlphaFromParent.Type.TextMesh);
			animated = Child(Child(l.menu.gameObject, "Animated"), "Text").AddComponent<TextMesh>();
			Set(animated.transform.parent.gameObject.AddComponent<PauseMenuAnimatePageAlpha>(), "textToAnimate", new TextMesh[0], "alpha", 0.25f);
		});
		Pause();
		Assert.True(resume.IsSelected());
		EngineHost.RunSeconds(0.5f);
		// Half a second after the menu opens, the page label is fully opaque and the Animated text
		// is at 0.25.
		Assert.Equal(1f, label.color.a);
		Assert.Equal(0.25f, animated.color.a);

		// Two Down presses pass LevelSelect and land on Settings.
		Press(KeyCode.DownArrow);
		Press(KeyCode.DownArrow);
		Assert.False(resume.IsSelected());
		Assert.True(settings.IsSelected());

		// Return finishes Settings and opens its page: Back is selected, the main label fades to
		// 0, and the settings page alpha reaches 1.
		Press(KeyCode.Return);
		EngineHost.RunSeconds(0.5f);
		Assert.True(settings.animComp.GetBool(PauseMenuItem.ANIM_PARAM_ITEM_FINISHED));
		Assert.True(back.IsSelected());
		Assert.Equal(0f, label.color.a);
		Assert.Equal(1f, settings.subsequentPage.pageAlpha);

		// Escape on a sub-page returns to the main page rather than resuming, and clears the
		// finished flag.
		Press(KeyCode.Escape);
		Assert.True(level.pause.IsPaused() && resume.IsSelected());
		Assert.False(settings.animComp.GetBool(PauseMenuItem.ANIM_PARAM_ITEM_FINISHED));

		// The pad's action button presses as Return does.
		Press(KeyCode.DownArrow);
		// Down has selected LevelSelect; Action1 held for two frames loads the carousel and
		// unloads the pause scene.
		InputManager.ActiveDevice.Action1.SetValue(1f);
		EngineHost.RunFrames(2);
		Assert.Equal("levelSelect-carousel", Active());
		Assert.False(Loaded("pauseMenu-standard"));
		Assert.Equal(GameLevel.LevelSelectCarousel, GameLevelObserver.Instance.CurrentLevel);
	}

	[Fact]
	public void VolumeSliderOfFiveSettingsStepsRightToTheNextValue_StoredAppliedAndReadBack()
	{
		PauseMenuItemSlider slider = null;
		Level level = StartLevel(l => slider = Slider(l, "Music", PauseMenuItem.Type.MusicVol, 0f));
		// Set before pausing, so the slider reads 0.5 when the menu opens.
		Object.FindObjectOfType<GameSettings>().settingMusicVolLevel = 0.5f;
		Pause();
		Assert.Equal(0.5f, slider.currentValue);
		// One Right step from 0.5 gives 0.75, marker x 3 on the 0..4 track. It plays clickRt, is
		// stored in GameSettings and SaveGameSystem, and is applied as the mapped decibels on
		// MusicRootVol.
		Press(KeyCode.RightArrow);
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(0.75f, slider.currentValue);
		Assert.Equal(3f, slider.transform.Find("Marker").position.x, 2);
		Assert.Equal("clickRt", level.menu.pauseSounds.srcAudio.OneShots[0].clip.name);
		Assert.Equal(0.75f, Object.FindObjectOfType<GameSettings>().settingMusicVolLevel);
		Assert.Equal(0.75f, SaveGameSystem.Instance.GetFloat(SaveGameSystem.DATA_SAVED_MUSIC_VOL_SETTING));
		Assert.Equal(GameSettings.MapVolToDecibels(0.75f), Db(level.global, "MusicRootVol"));

		// A fresh Meta reads 0.75 back after one frame.
		GameObject nextMeta = Object.Instantiate(MetaPrefab());
		EngineHost.RunFrame();
		Assert.Equal(0.75f, nextMeta.GetComponent<GameSettings>().settingMusicVolLevel);
	}

	[Fact]
	public void SliderRules_DirtyOnlyWhileMoved_StepsFromMinVal_DragToNearestSetting()
	{
		PauseMenuItemSlider stick = null, fromMin = null, drag = null;
		Level level = StartLevel(l =>
		{
			// The three sliders sit at y 2, 0 and -2 in selection order; the first is continuous.
			stick = Slider(l, "Stick", PauseMenuItem.Type.Other, 2f);
			Set(stick, "mode", PauseMenuItemSlider.SliderMode.Continuous);
			fromMin = Slider(l, "Sfx", PauseMenuItem.Type.SfxVol, 0f, 0.2f);
			drag = Slider(l, "Music", PauseMenuItem.Type.MusicVol, -2f);
		});
		Object.FindObjectOfType<GameSettings>().settingSfxVolLevel = 0.2f;
		Pause();
		Assert.False(stick.IsDirty());
		// The slider is clean before the stick moves. With the stick at 1 for one frame it moves
		// by stickMult, 0.05, and becomes dirty.
		InputManager.ActiveDevice.LeftStickX.SetValue(1f);
		EngineHost.RunFrame();
		Assert.True(stick.IsDirty());
		Assert.Equal(0.05f, stick.currentValue, 4);
		InputManager.ActiveDevice.LeftStickX.SetValue(0f);

		// Down moves to the Sfx slider, where minVal is 0.2 and the value is 0.2. One Right step
		// is (1 - 0.2) / 4 = 0.2, giving 0.4.
		Press(KeyCode.DownArrow);
		Press(KeyCode.RightArrow);
		Assert.Equal(0.4f, fromMin.currentValue, 4);

		Press(KeyCode.DownArrow);
		EngineHost.RunSeconds(0.5f);
		// Projects a world point to screen pixels and drops z, since mouse positions are 2D.
		System.Func<Vector3, Vector3> mouse = p => Vector3.Scale(level.cam.WorldToScreenPoint(p), new Vector3(1f, 1f, 0f));
		EngineHost.SetMouse(mouse(drag.transform.Find("Marker").position));
		EngineHost.SetMouseButton(0, true);
		EngineHost.RunFrame();
		// Dragging to world (3, -2, 5), x 3 on the 0..4 track, snaps the value to 0.75.
		EngineHost.SetMouse(mouse(new Vector3(3f, -2f, 5f)));
		EngineHost.RunFrames(5);
		Assert.Equal(0.75f, drag.currentValue);
	}

	[Fact]
	public void MobilePauseButtonPausesWithoutASceneAndResumesThroughTheMobilePage()
	{
		Level level = StartLevel(null, RuntimePlatform.IPhonePlayer);
		Animator ui = level.pause.GetComponent<Animator>();
		// The button pauses within three frames, sets the Animator's paused flag and loads no
		// pause scene. A second click resumes on the next frame with one unpause event.
		level.pause.PauseButtonClicked();
		EngineHost.RunFrames(3);
		Assert.True(level.pause.IsPaused());
		Assert.True(ui.GetBool(MobilePauseMenuListener.ANIM_PARAM_PAUSED) && !Loaded("pauseMenu-standard"));

		level.pause.PauseButtonClicked();
		EngineHost.RunFrame();
		Assert.False(level.pause.IsPaused());
		Assert.False(ui.GetBool(MobilePauseMenuListener.ANIM_PARAM_PAUSED));
		Assert.Equal(1, level.events.unpauses);
	}

	[Fact]
	public void SaveIndicatorLoopsBetweenItsMarkersUntilEndedThenUnloadsItsScene()
	{
		SaveLoadInstantaneous save = null;
		EngineHost.RegisterScene("saving", () =>
		{
			GameObject go = new GameObject("Saving");
			// A 1 s clip with markers at 0.2 and 0.8 s is still playing after 3 s. Once ended is
			// set, the scene unloads within 1 s.
			AnimationClip clip = AnimationClip.Create("saving", 1f);
			clip.AddEvent(new AnimationEvent { functionName = "FirstMarker", time = 0.2f });
			clip.AddEvent(new AnimationEvent { functionName = "SecondMarker", time = 0.8f });
			go.AddComponent<Animation>().clip = clip;
			save = go.AddComponent<SaveLoadInstantaneous>();
			Set(save, "animClip", clip);
		});
		SceneManager.LoadScene("saving");
		EngineHost.RunSeconds(3f);
		Assert.True(save.GetComponent<Animation>().isPlaying);

		save.ended = true;
		EngineHost.RunSeconds(1f);
		Assert.False(Loaded("saving"));
	}

	[Fact]
	public void DemoEndWipesPrefsWaitsForItsFadeAndAPressThenRestartsWithAFullWipe()
	{
		// A saved key that the thanks scene must wipe on its first frame.
		PlayerPrefs.SetInt("progress", 3);
		EngineHost.RegisterScene("boot", () => new GameObject("Boot"));
		EngineHost.RegisterScene("thanks", () =>
		{
			new GameObject("Meta").AddComponent<Meta>();
			GameObject logo = new GameObject("Logo");
			logo.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
			Set(new GameObject("Thanks").AddComponent<ThanksForPlayingDemo>(), "logoQuad", logo, "trailerQuad", new GameObject("Trailer"));
		});
		SceneManager.LoadScene("thanks");
		EngineHost.RunFrame();
		Assert.False(PlayerPrefs.HasKey("progress"));

		// Return, 2 s, then Return again: 1 s later the scene is still thanks, and 2.5 s after the
		// second press it is boot, with the Meta's restart reason FullWipe.
		Press(KeyCode.Return);
		EngineHost.RunSeconds(2f);
		Press(KeyCode.Return);
		EngineHost.RunSeconds(1f);
		Assert.Equal("thanks", Active());
		EngineHost.RunSeconds(1.5f);
		Assert.Equal("boot", Active());
		Assert.Equal(Meta.RestartReason.FullWipe, Object.FindObjectOfType<Meta>().restartReason);
	}

	[Fact]
	public void IdleRestartReloadsSceneZeroAfterItsTimeButNotBeforeInput()
	{
		EngineHost.RegisterScene("boot", () => new GameObject("Boot"));
		EngineHost.RegisterScene("level", () => Set(new GameObject("Idle").AddComponent<RestartAfterInactivity>(), "inactiveSecondsBeforeRestart", 5f));
		SceneManager.LoadScene("level");
		// 10 s with no input at all stays on level, since the 5 s countdown only starts after the
		// first input.
		EngineHost.RunSeconds(10f);
		Assert.Equal("level", Active());

		// After Space, 4.5 s is short of 5 and stays on level; 5.5 s is past it, and boot loads.
		Press(KeyCode.Space);
		EngineHost.RunSeconds(4.5f);
		Assert.Equal("level", Active());
		EngineHost.RunSeconds(1f);
		Assert.Equal("boot", Active());
	}

	[Fact]
	public void SceneSettingsFrameTheCameraSetFogAndPruneObjectsForThePlatform()
	{
		// A 4:3 screen, used for the background width check.
		EngineHost.SetScreenSize(1024, 768);
		GameObject pcOnly = null, mobileOnly = null;
		EngineHost.RegisterScene("forest", () =>
		{
			Camera cam = new GameObject("Main Camera").AddComponent<Camera>();
			cam.tag = "MainCamera";
			GameObject go = new GameObject("Level");
			go.AddComponent<LevelMaster>().levelCamera = cam;
			go.AddComponent<SceneCameraSettings>();
			Set(go.AddComponent<SceneRenderSettings>(), "fog", true, "fogDensity", 0.3f);
			go.AddComponent<ForestCameraSetup>();
			new GameObject("Camera Blocking").transform.localScale = new Vector3(1f, 40f, 1f);
			new GameObject("Camera Background");
			pcOnly = new GameObject("PcOnly");
			mobileOnly = new GameObject("MobileOnly");
			Set(go.AddComponent<DestroyObjectsOnPlatform>(), "platform", PlatformType.Standalone, "objectsToDestroy", new List<GameObject> { pcOnly });
			Set(go.AddComponent<DestroyObjectsOnPlatform>(), "platform", PlatformType.Mobile, "objectsToDestroy", new List<GameObject> { mobileOnly });
		});
		SceneManager.LoadScene("forest");
		EngineHost.RunFrames(2);

		// Expected results: field of view 34, fog on at density 0.3, and an orthographic camera of
		// size 40. The background width is 80 × 1024 / 768 ≈ 106.67, twice the size times the
		// aspect.
		Assert.Equal(34f, Camera.main.fieldOfView);
		Assert.True(RenderSettings.fog && 0.3f == RenderSettings.fogDensity);
		Assert.True(Camera.main.orthographic);
		Assert.Equal(40f, Camera.main.orthographicSize);
		Assert.Equal(80f * 1024f / 768f, GameObject.Find("Camera Background").transform.localScale.x, 3);
		// Unity's overloaded == makes a destroyed object compare equal to null. pcOnly is
		// destroyed, mobileOnly is kept, and both DestroyObjectsOnPlatform components are gone
		// afterwards.
		Assert.True(null == pcOnly);
		Assert.False(null == mobileOnly);
		Assert.Empty(Object.FindObjectsOfType<DestroyObjectsOnPlatform>());
	}
}
