/*
 * Tests SaveGameSystem together with the managers' root it lives on. StartMeta builds a Meta root
 * holding StandaloneMeta and SaveGameSystem, and the tests write and read values through
 * SaveGameSystem's getters and setters. Persistence is checked by destroying the root with
 * StopMeta and starting a fresh one, so the second SaveGameSystem can only see what its backend
 * stored in PlayerPrefs or the ES2 file. Other tests check which backend component and
 * Social.Active the platform and PcBuildType pick, and AddDebugTools puts the debug and analytics
 * components on the same root to see which of them survive a frame. Tests that try several
 * platforms reset the engine themselves between cases, on top of the reset in EngineTest's
 * constructor.
 */
using System.IO;
using InControl;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class SaveTests : EngineTest
{
	// The save file named by the Steam backend.
	static readonly string EsFile = (string)typeof(SaveSystemImplSteam).GetField("STEAM_SAVE_FILE_NAME", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);

	// The managers' root as the meta prefab holds them: StandaloneMeta (with its GOG manager prefab)
	// and SaveGameSystem side by side, saving on.
	static SaveGameSystem StartMeta(PcBuildType build)
	{
		// The GOG manager is built as an asset rather than a scene object, so StandaloneMeta can
		// reach it only through the pfbGogManager field set in the Build below. The Gog tests
		// expect a GogGalaxyManager to appear under the root from it.
		GameObject pfbGog = EngineHost.BuildAsset(() =>
		{
			GameObject gog = new GameObject("GogGalaxyManager");
			gog.AddComponent<GogGalaxyManager>();
			return gog;
		});
		SaveGameSystem save = null;
		// SaveGameSystem is parented under the same root as StandaloneMeta; without StandaloneMeta
		// beside it, a desktop player gets no backend, as the bare case in
		// MissingKeyAnswersItsDefaultOnEachStorageKind shows.
		EngineHost.Build(() =>
		{
			GameObject meta = new GameObject("Meta");
			StandaloneMeta standalone = new GameObject("StandaloneMeta").AddComponent<StandaloneMeta>();
			standalone.transform.SetParent(meta.transform);
			standalone.pcBuildType = build;
			EngineHost.SetField(standalone, "pfbGogManager", pfbGog);
			save = new GameObject("SaveGameSystem").AddComponent<SaveGameSystem>();
			save.transform.SetParent(meta.transform);
			save.saveSystemEnabled = true;
		});
		// save is assigned inside the Build callback, so it is non-null here only because Build
		// has run the callback before returning.
		return save;
	}

	static void StopMeta(SaveGameSystem save)
	{
		// Destroying the root takes StandaloneMeta, the GOG manager and the backend component with
		// it. Unity's Destroy takes effect at the end of the frame, so the RunFrame is needed
		// before the next StartMeta, or the new root would find the old objects.
		Object.Destroy(save.transform.parent.gameObject);
		EngineHost.RunFrame();
	}

	[Fact]
	public void FinishedLevelReadsBackAfterANewSaveGameSystemStarts()
	{
		SaveGameSystem save = StartMeta(PcBuildType.Standalone);
		// The frame lets the backend start before the write; after the restart, the reads can only
		// come from what SaveSystemImplDefaultLocal put in PlayerPrefs under the level's
		// completion key.
		EngineHost.RunFrame();
		save.SetFinishedLevel(GameLevel.Candy);
		StopMeta(save);

		save = StartMeta(PcBuildType.Standalone);
		EngineHost.RunFrame();
		Assert.NotNull(save.GetComponent<SaveSystemImplDefaultLocal>());
		Assert.True(save.GetFinishedLevel(GameLevel.Candy));
		Assert.False(save.GetFinishedLevel(GameLevel.Shuttle));
		Assert.True(PlayerPrefs.HasKey(SaveGameSystem.DATA_LEVEL_COMPLETE_CANDY));
	}

	[Fact]
	public void DeleteGameDataClearsProgressAndKeepsSettings()
	{
		SaveGameSystem save = StartMeta(PcBuildType.Standalone);
		save.SetFinishedLevel(GameLevel.ForestLog);
		save.SetBool(SaveGameSystem.DATA_PLAYED_GARAGE_INTRO, true);
		save.SetFloat(SaveGameSystem.DATA_SAVED_MUSIC_VOL_SETTING, 0.25f);
		save.SetString(SaveGameSystem.DATA_SAVED_LANGUAGE_SETTING, "fr");

		// Progress keys, such as level completion and the garage intro, are expected to be
		// removed, so HasData answers false rather than the key reading a stored false. The music
		// volume and language settings survive.
		save.DeleteGameData();

		Assert.False(save.GetFinishedLevel(GameLevel.ForestLog));
		Assert.False(save.HasData(SaveGameSystem.DATA_PLAYED_GARAGE_INTRO));
		Assert.Equal(0.25f, save.GetFloat(SaveGameSystem.DATA_SAVED_MUSIC_VOL_SETTING));
		Assert.Equal("fr", save.GetString(SaveGameSystem.DATA_SAVED_LANGUAGE_SETTING));
	}

	[Fact]
	public void SaveSystemEnabledGatesWritesAndUnlockingAllLevels()
	{
		SaveGameSystem save = StartMeta(PcBuildType.Standalone);
		save.SetInt("count", 3);
		save.SetBool("flag", true);
		// allLevelsUnlocked makes GetFinishedLevel answer true for Synth, which was never marked
		// finished.
		save.allLevelsUnlocked = true;
		Assert.True(save.GetFinishedLevel(GameLevel.Synth));
		// A screen that has no completion key is finished only through the unlock.
		Assert.True(save.GetFinishedLevel(GameLevel.TitleScreenBasic));

		// With saving off, the expected values are: count keeps 3 despite the write of 9, the bool
		// reads false though true was stored, Synth no longer reads finished though
		// allLevelsUnlocked is still set, and Science reads finished.
		save.saveSystemEnabled = false;
		save.SetInt("count", 9);
		save.SetFinishedLevel(GameLevel.Science);
		Assert.Equal(3, save.GetInt("count"));
		Assert.False(save.GetBool("flag"));
		Assert.False(save.GetFinishedLevel(GameLevel.Synth));
		Assert.True(save.GetFinishedLevel(GameLevel.Science));
	}

	[Fact]
	public void SteamBuildStoresValuesInTheEs2File()
	{
		SaveGameSystem save = StartMeta(PcBuildType.Steam);
		save.SetInt(SaveGameSystem.DATA_SAVED_GAMMA_SETTING, 7);
		save.SetFinishedLevel(GameLevel.WaterSub);
		StopMeta(save);

		// The file name is read from SaveSystemImplSteam's private constant by reflection, so the
		// test follows any rename. ES2's "path?tag=key" form reads one tagged value straight from
		// the file without SaveGameSystem, and PlayerPrefs must not hold the key.
		string file = Path.Combine(Application.persistentDataPath, EsFile);
		Assert.True(File.Exists(file));
		Assert.Equal(7, ES2.Load<int>(file + "?tag=" + SaveGameSystem.DATA_SAVED_GAMMA_SETTING));
		Assert.False(PlayerPrefs.HasKey(SaveGameSystem.DATA_SAVED_GAMMA_SETTING));

		// A new root with a new SaveSystemImplSteam reads both values back from the file.
		save = StartMeta(PcBuildType.Steam);
		Assert.NotNull(save.GetComponent<SaveSystemImplSteam>());
		Assert.Equal(7, save.GetInt(SaveGameSystem.DATA_SAVED_GAMMA_SETTING));
		Assert.True(save.GetFinishedLevel(GameLevel.WaterSub));
	}

	[Fact]
	public void PlatformAndBuildTypePickTheBackendAndSocialPlatform()
	{
		(RuntimePlatform, PcBuildType, System.Type, System.Type)[] cases =
		{
			(RuntimePlatform.IPhonePlayer, PcBuildType.Unknown, typeof(SaveSystemImplIos), typeof(GnogSocialPlatformIos)),
			(RuntimePlatform.Android, PcBuildType.Unknown, typeof(SaveSystemImplDefaultLocal), null),
			(RuntimePlatform.PS4, PcBuildType.Unknown, typeof(SaveSystemImplPs4), null),
			(RuntimePlatform.WindowsPlayer, PcBuildType.Gog, typeof(SaveSystemImplGog), typeof(GnogSocialPlatformGog)),
			(RuntimePlatform.WindowsPlayer, PcBuildType.Oculus, typeof(SaveSystemImplOculus), typeof(GnogSocialPlatformOculus)),
			(RuntimePlatform.WindowsPlayer, PcBuildType.Steam, typeof(SaveSystemImplSteam), typeof(GnogSocialPlatformSteam)),
			(RuntimePlatform.WindowsPlayer, PcBuildType.Standalone, typeof(SaveSystemImplDefaultLocal), null),
			(RuntimePlatform.WindowsPlayer, PcBuildType.Unknown, typeof(SaveSystemImplDefaultLocal), null),
		};
		// Each case resets the engine before setting its platform, so no backend or social
		// platform from the previous case is left over. Where no Gnog platform is expected, the
		// check only requires that Social.Active is not a GnogSocialPlatform type.
		foreach ((RuntimePlatform platform, PcBuildType build, System.Type backend, System.Type social) in cases)
		{
			EngineHost.Reset();
			EngineHost.SetPlatform(platform);
			SaveGameSystem save = StartMeta(build);
			Assert.NotNull(save.GetComponent(backend));
			if (social != null)
				Assert.IsType(social, Social.Active);
			else
				Assert.DoesNotContain("GnogSocialPlatform", Social.Active.GetType().Name);
		}
	}

	[Fact]
	public void MissingKeyAnswersItsDefaultOnEachStorageKind()
	{
		(RuntimePlatform, PcBuildType, float)[] cases =
		{
			(RuntimePlatform.WindowsPlayer, PcBuildType.Standalone, 0f),
			(RuntimePlatform.IPhonePlayer, PcBuildType.Unknown, 0f),
			(RuntimePlatform.PS4, PcBuildType.Unknown, 0f),
			(RuntimePlatform.WindowsPlayer, PcBuildType.Oculus, 0f),
			(RuntimePlatform.WindowsPlayer, PcBuildType.Gog, -1f),
			(RuntimePlatform.WindowsPlayer, PcBuildType.Steam, -1f),
		};
		// An absent key must read as false, as an empty string, or as an unfinished level. Numbers
		// read the case's default: 0 for the Standalone, iOS, PS4 and Oculus stores, and -1 for
		// GOG and Steam. The int check casts that float, so -1f expects -1.
		foreach ((RuntimePlatform platform, PcBuildType build, float number) in cases)
		{
			EngineHost.Reset();
			EngineHost.SetPlatform(platform);
			SaveGameSystem save = StartMeta(build);
			Assert.False(save.HasData("missing"));
			Assert.False(save.GetBool("missing"));
			Assert.Equal((int)number, save.GetInt("missing"));
			Assert.Equal(number, save.GetFloat("missing"));
			Assert.Equal(string.Empty, save.GetString("missing"));
			Assert.False(save.GetFinishedLevel(GameLevel.Elevator));
		}

		// A desktop player's first start with no StandaloneMeta beside it gets no backend: no throw,
		// numbers read -1.
		EngineHost.Reset();
		// SaveGameSystem keeps its backend in a private static field; nulling it by reflection
		// makes sure no backend from the cases above is left for this bare start.
		typeof(SaveGameSystem).GetField("saveSystem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		SaveGameSystem bare = null;
		EngineHost.Build(() => (bare = new GameObject("SaveGameSystem").AddComponent<SaveGameSystem>()).transform.SetParent(new GameObject("Meta").transform));
		// EngineHost.Errors collects logged errors, so an empty list means that building and
		// reading without a backend logged nothing.
		Assert.Empty(EngineHost.Errors);
		Assert.Equal(-1, bare.GetInt("missing"));
	}

	[Fact]
	public void GogAchievementReachesGalaxyUnderItsGogKey()
	{
		StartMeta(PcBuildType.Gog);
		// The frame lets StandaloneMeta bring up the GOG manager and install the GOG social
		// platform before Social.Active is used. No frame runs before the assert, so
		// Authenticate's callback must run synchronously.
		EngineHost.RunFrame();
		bool signedIn = false;
		Social.Active.Authenticate(Social.localUser, ok => signedIn = ok);

		// The report uses the game's achievement id. The GOG platform is expected to store it in
		// Galaxy's stats under the GOG key that the assert below names.
		Social.ReportProgress("ACHIEVEMENT_ID_FINISHED_CANDY", 100.0, null);

		Assert.True(signedIn);
		Assert.Equal(new[] { "ACH_FINISH_CANDY" }, Galaxy.Api.GalaxyInstance.Stats().stored);
	}

	[Fact]
	public void StandaloneMetaLocksTheCursorAgainOnFocus()
	{
		SaveGameSystem save = StartMeta(PcBuildType.Gog);
		EngineHost.RunFrame();
		// After one frame on a desktop player with StandaloneMeta, the cursor is expected to be
		// locked and Galaxy initialised.
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Assert.True(GogGalaxyManager.IsInitialized());
		Assert.NotNull(save.transform.parent.GetComponentInChildren<GogGalaxyManager>());

		// The window loses focus and the system frees the pointer.
		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;
		// Regaining focus is expected to lock and hide the cursor again.
		EngineHost.SetApplicationFocus(true);

		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Assert.False(Cursor.visible);
	}

	[Fact]
	public void CursorStaysFreeAfterUnlockAndStandaloneMetaLeavesOtherPlatforms()
	{
		StartMeta(PcBuildType.Gog);
		EngineHost.RunFrame();
		// After UnlockCursor, focus must no longer relock, so the lock mode stays None.
		StandaloneMeta.UnlockCursor();
		EngineHost.SetApplicationFocus(true);
		Assert.Equal(CursorLockMode.None, Cursor.lockState);

		EngineHost.Reset();
		// On Android the same root is expected to lose StandaloneMeta within a frame, and Galaxy
		// is never initialised, even with the Gog build type.
		EngineHost.SetPlatform(RuntimePlatform.Android);
		StartMeta(PcBuildType.Gog);
		EngineHost.RunFrame();
		Assert.Null(Object.FindObjectOfType<StandaloneMeta>());
		Assert.False(GogGalaxyManager.IsInitialized());
	}

	// The debug switches and the analytics sit on the managers' root beside SaveGameSystem's parent.
	static GameObject AddDebugTools(SaveGameSystem save, bool debugBuild)
	{
		GameObject root = save.transform.parent.gameObject;
		// The three components are added on the root in one Build call, with DEBUG_IS_DEBUG_BUILD
		// set as GnogDebug is added.
		EngineHost.Build(() =>
		{
			root.AddComponent<GnogDebug>().DEBUG_IS_DEBUG_BUILD = debugBuild;
			root.AddComponent<DebugPrintSavedValues>();
			root.AddComponent<GnogAnalytics>();
		});
		return root;
	}

	[Fact]
	public void DebugBuildPrintsSavedValuesOnRightStickClick()
	{
		SaveGameSystem save = StartMeta(PcBuildType.Standalone);
		AddDebugTools(save, true);
		save.SetFinishedLevel(GameLevel.Candy);
		save.SetFloat(SaveGameSystem.DATA_SAVED_MUSIC_VOL_SETTING, 0.5f);

		// A right stick click with a debug build is expected to log all saved values in one
		// message starting "Last Save Time". The asserts look in it for the set level, for an
		// unset level reported as "No data", and for the stored volume.
		InputManager.ActiveDevice.RightStickButton.SetValue(1f);
		EngineHost.RunFrame();

		string log = EngineHost.Logs.Find(l => l.StartsWith("Last Save Time"));
		Assert.Contains("Completed candy: True", log);
		Assert.Contains("Completed cabin: No data", log);
		Assert.Contains("Music vol.: 0.5", log);
	}

	[Fact]
	public void ReleaseBuildDropsThePrinterAndPlayStationDropsAnalytics()
	{
		GameObject root = AddDebugTools(StartMeta(PcBuildType.Standalone), false);
		// In a release build on desktop, the printer is expected to remove itself within a frame
		// while analytics stay.
		EngineHost.RunFrame();
		Assert.Null(root.GetComponent<DebugPrintSavedValues>());
		Assert.NotNull(root.GetComponent<GnogAnalytics>());

		EngineHost.Reset();
		EngineHost.SetPlatform(RuntimePlatform.PS4);
		root = AddDebugTools(StartMeta(PcBuildType.Unknown), true);
		// On PS4 with a debug build it is the reverse: the printer stays, analytics go, and
		// GnogDebug.Instance is the root's GnogDebug.
		EngineHost.RunFrame();
		Assert.NotNull(root.GetComponent<DebugPrintSavedValues>());
		Assert.Null(root.GetComponent<GnogAnalytics>());
		Assert.Same(root.GetComponent<GnogDebug>(), GnogDebug.Instance);
	}
}
