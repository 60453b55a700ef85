// The start: does the host's part as Unity's player would. It registers the scenes in build order
// (the boot scene with its Starter, the company logos, and the first level, the garage intro),
// builds the Meta prefab in code, loads the boot scene and runs frames, printing what happens.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		return child;
	}

	// The Meta prefab: the managers the scripts look for (the save system beside the desktop's
	// StandaloneMeta, the level observer, the settings), InControl's manager, and the studio's
	// animated logo that the company logos show.
	static GameObject BuildMetaPrefab()
	{
		GameObject logo = EngineHost.BuildAsset(() => new GameObject("StudioLogo"));
		GameObject gog = EngineHost.BuildAsset(() => new GameObject("GogGalaxyManager").AddComponent<GogGalaxyManager>().gameObject);
		return EngineHost.BuildAsset(() =>
		{
			GameObject meta = new GameObject("Meta");
			meta.AddComponent<Meta>().pfbDratavexAnimatedLogo = logo;
			meta.AddComponent<GameLevelObserver>();
			meta.AddComponent<GameSettings>();
			StandaloneMeta standalone = Child(meta, "StandaloneMeta").AddComponent<StandaloneMeta>();
			standalone.pcBuildType = PcBuildType.Standalone;
			EngineHost.SetField(standalone, "pfbGogManager", gog);
			Child(meta, "SaveGameSystem").AddComponent<SaveGameSystem>().saveSystemEnabled = true;
			Child(meta, "InControl").AddComponent<InControl.InControlManager>();
			return meta;
		});
	}

	// The logo scene: CompanyLogosMaster with its Animation, the logo's clip (3 s) and fade-out.
	static void BuildCompanyLogos()
	{
		GameObject logos = new GameObject("CompanyLogos");
		Animation anim = logos.AddComponent<Animation>();
		AnimationClip animated = AnimationClip.Create("logoAnimated", 3f), fadeOut = AnimationClip.Create("logoFadeOut", 0.5f);
		anim.AddClip(animated, animated.name);
		anim.AddClip(fadeOut, fadeOut.name);
		CompanyLogosMaster master = logos.AddComponent<CompanyLogosMaster>();
		EngineHost.SetField(master, "animComp", anim);
		EngineHost.SetField(master, "animatedAnimClip", animated);
		EngineHost.SetField(master, "staticAnimClip", animated);
		EngineHost.SetField(master, "fadeOutAnimClip", fadeOut);
		EngineHost.SetField(master, "xfmDratavexLogoAttachPoint", logos.transform);
		EngineHost.SetField(master, "firstTimeNextLevel", GameLevel.IntroGarage);
		EngineHost.SetField(master, "nthTimeNextLevel", GameLevel.LevelSelectCarousel);
	}

	public static void Main(string[] args)
	{
		// "skip" presses Space during the logo; otherwise the logo plays to its end.
		bool skip = 0 < args.Length && "skip" == args[0];
		EngineHost.Verbose = true;
		GameObject pfbMeta = BuildMetaPrefab();
		EngineHost.RegisterResource("Meta", pfbMeta);

		EngineHost.RegisterScene("boot", () =>
		{
			Starter starter = new GameObject("Starter").AddComponent<Starter>();
			EngineHost.SetField(starter, "pfbMeta", pfbMeta);
		});
		EngineHost.RegisterScene("companyLogos", BuildCompanyLogos);
		EngineHost.RegisterScene("introGarage-final", () => new GameObject("Garage").AddComponent<LevelMaster>().thisLevel = GameLevel.IntroGarage);

		SceneManager.LoadScene(0);
		string active = null;
		bool fading = false;
		for (int frame = 0; frame < 6 * 60; frame++)
		{
			if (skip && 2 * 60 == frame)
			{
				System.Console.WriteLine("[example] Space pressed");
				EngineHost.SetKey(KeyCode.Space, true);
			}
			EngineHost.RunFrame();
			EngineHost.SetKey(KeyCode.Space, false);
			// The logo fades out once it ends or is skipped.
			CompanyLogosMaster logos = Object.FindObjectOfType<CompanyLogosMaster>();
			if (!fading && logos && logos.GetComponent<Animation>().IsPlaying("logoFadeOut"))
			{
				fading = true;
				System.Console.WriteLine(string.Format("[example] {0:0.00}s logo fades out", Time.time));
			}
			if (active != SceneManager.GetActiveScene().name)
			{
				active = SceneManager.GetActiveScene().name;
				System.Console.WriteLine(string.Format("[example] {0:0.00}s active scene: {1}", Time.time, active));
			}
		}
		System.Console.WriteLine("Level observed: " + GameLevelObserver.Instance.CurrentLevel);
		System.Console.WriteLine("Meta objects in play: " + Object.FindObjectsOfType<Meta>().Length);
	}
}
