/*
 * Checks the boot path: a boot scene whose Starter holds a Meta prefab must leave exactly one
 * Meta, with its InControl manager active, and end on the next scene with the Starter gone. The
 * two tests differ only in whether the boot scene already holds a Meta instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests : EngineTest
{
	static GameObject MetaPrefab()
	{
		// Built as an asset rather than a scene object: Meta with an InControlManager on a child
		// object.
		return EngineHost.BuildAsset(() =>
		{
			GameObject meta = new GameObject("Meta");
			meta.AddComponent<Meta>();
			GameObject input = new GameObject("InControl");
			input.transform.SetParent(meta.transform);
			input.AddComponent<InControl.InControlManager>();
			return meta;
		});
	}

	static void RegisterBoot(GameObject pfbMeta, bool sceneHoldsMeta)
	{
		EngineHost.RegisterScene("boot", () =>
		{
			if (sceneHoldsMeta)
				Object.Instantiate(pfbMeta);
			Starter starter = new GameObject("Starter").AddComponent<Starter>();
			EngineHost.SetField(starter, "pfbMeta", pfbMeta);
		});
		EngineHost.RegisterScene("next", () => new GameObject("NextSceneObject"));
	}

	[Fact]
	public void BootMakesOneMetaAndLoadsTheNextScene()
	{
		RegisterBoot(MetaPrefab(), false);
		// Loading index 0 starts the boot scene, and four frames are enough for the switch to
		// next.
		SceneManager.LoadScene(0);
		EngineHost.RunFrames(4);

		Assert.Equal("next", SceneManager.GetActiveScene().name);
		Meta[] metas = Object.FindObjectsOfType<Meta>();
		Assert.Single(metas);
		Assert.True(metas[0].GetComponentInChildren<InControl.InControlManager>().isActiveAndEnabled);
		Assert.NotNull(GameObject.Find("NextSceneObject"));
		Assert.Null(GameObject.Find("Starter"));
	}

	[Fact]
	public void BootSceneThatHoldsAMetaMakesNoSecondOne()
	{
		RegisterBoot(MetaPrefab(), true);
		SceneManager.LoadScene(0);
		EngineHost.RunFrames(4);

		Assert.Equal("next", SceneManager.GetActiveScene().name);
		Assert.Single(Object.FindObjectsOfType<Meta>());
	}
}
