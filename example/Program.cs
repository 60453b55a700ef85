// The start: does the host's part as Unity's player would. It registers the scenes in build order
// (the boot scene with its Starter, and the scenes that follow), builds the Meta prefab in code,
// loads the boot scene and runs frames, printing what happens.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	// The Meta prefab: the managers the scripts look for, and InControl's manager.
	static GameObject BuildMetaPrefab()
	{
		return EngineHost.BuildAsset(() =>
		{
			GameObject meta = new GameObject("Meta");
			meta.AddComponent<Meta>();
			GameObject inControl = new GameObject("InControl");
			inControl.transform.SetParent(meta.transform);
			inControl.AddComponent<InControl.InControlManager>();
			return meta;
		});
	}

	public static void Main()
	{
		EngineHost.Verbose = true;
		GameObject pfbMeta = BuildMetaPrefab();
		EngineHost.RegisterResource("Meta", pfbMeta);

		EngineHost.RegisterScene("boot", () =>
		{
			Starter starter = new GameObject("Starter").AddComponent<Starter>();
			EngineHost.SetField(starter, "pfbMeta", pfbMeta);
		});
		EngineHost.RegisterScene("companyLogos", () => new GameObject("CompanyLogos"));

		SceneManager.LoadScene(0);
		for (int frame = 0; frame < 10; frame++)
			EngineHost.RunFrame();

		System.Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name);
		System.Console.WriteLine("Meta objects in play: " + Object.FindObjectsOfType<Meta>().Length);
	}
}
