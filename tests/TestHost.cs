// Shared test setup: every test starts from an empty engine, one test at a time (the engine's
// state is static, as the engine's own is).
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest
{
	protected EngineTest()
	{
		// Saved data of the tests stays apart from the player's.
		EngineHost.SetDataFolder(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-test-data"));
		EngineHost.Reset();
	}
}

// A level with a cursor, built as the game's scenes hold one, for every area that plays with the
// cursor. The "level" scene holds the main camera (at the origin, looking down +z), the LevelMaster
// (which starts the level), a CursorSpawner with its three input prefabs, and one widget whose
// collider object, a unit box tagged Interactive at (1, 0, 5), is off the screen's centre;
// setUpWidget adds what a test needs to the widget's object. The "Cursor" scene holds the cursor
// at z 1: CursorControls (hovering every layer), CursorFading, its Animator, an AudioSource and its
// centre point. Start loads the level on the platform given, lets the spawner load the cursor and
// add the platform's input, ends the cursor's intro (its Animator goes from "Intro" to
// "MouseGroup-Idle", as the asset's transition would) and runs until the controls are on. Then a
// test drives it with EngineHost's input (SetMouse, SetMouseButton, SetTouches, SetAxis) or
// InControl's device, runs frames, and reads the cursor; ScreenPoint gives a world point's pixel.
public class CursorLevel
{
	public Camera camera;
	public LevelMaster levelMaster;
	public Widget widget;
	public GameObject widgetCollider;
	public CursorControls cursor;

	public Vector3 ScreenPoint(Vector3 world)
	{
		return camera.WorldToScreenPoint(world);
	}

	static GameObject InputPrefab<T>() where T : Component
	{
		return EngineHost.BuildAsset(() => new GameObject(typeof(T).Name).AddComponent<T>().gameObject);
	}

	public static CursorLevel Start(RuntimePlatform platform = RuntimePlatform.WindowsPlayer, System.Action<Widget> setUpWidget = null)
	{
		CursorLevel level = new CursorLevel();
		EngineHost.SetPlatform(platform);
		GameObject joystick = InputPrefab<JoystickControls>(), mouse = InputPrefab<MouseControls>(), touch = InputPrefab<TouchControl>();
		EngineHost.RegisterScene("level", () =>
		{
			level.camera = new GameObject("Main Camera").AddComponent<Camera>();
			level.camera.tag = "MainCamera";
			GameObject master = new GameObject("Level");
			level.levelMaster = master.AddComponent<LevelMaster>();
			level.levelMaster.levelCamera = level.camera;
			CursorSpawner spawner = master.AddComponent<CursorSpawner>();
			spawner.joystickPfb = joystick;
			spawner.mousePfb = mouse;
			spawner.touchPfb = touch;
			level.widgetCollider = new GameObject("widget collider");
			level.widgetCollider.tag = "Interactive";
			level.widgetCollider.transform.position = new Vector3(1f, 0f, 5f);
			level.widgetCollider.AddComponent<BoxCollider>();
			level.widget = new GameObject("widget").AddComponent<Widget>();
			level.widget.colliderObject = level.widgetCollider;
			if (null != setUpWidget)
				setUpWidget(level.widget);
		});
		EngineHost.RegisterScene("Cursor", () =>
		{
			GameObject go = new GameObject("Cursor");
			go.transform.position = Vector3.forward;
			new GameObject("Cursor centre point").transform.SetParent(go.transform, false);
			go.AddComponent<Animator>().SetCurrentState("Intro");
			go.AddComponent<AudioSource>();
			go.AddComponent<CursorFading>();
			CursorControls c = go.AddComponent<CursorControls>();
			EngineHost.SetField(c, "spheres", new GameObject[0]);
			EngineHost.SetField(c, "sphereLeaders", new GameObject[0]);
			EngineHost.SetField(c, "hoverParams", new CursorControls.HoverParams());
			EngineHost.SetField(c, "failTapParams", new CursorControls.FailTapParams());
			EngineHost.SetField(c, "checkHoverLayerMask", (LayerMask)(-1));
			EngineHost.SetField(c, "checkCursorDepthMask", (LayerMask)(-1));
		});
		SceneManager.LoadScene("level");
		for (int i = 0; i < 10 && null == level.cursor; i++)
		{
			EngineHost.RunFrame();
			level.cursor = Object.FindObjectOfType<CursorControls>();
		}
		level.cursor.cursorAnimator.SetCurrentState("MouseGroup-Idle");
		for (int i = 0; i < 10 && !level.cursor.ControlsEnabled; i++)
			EngineHost.RunFrame();
		return level;
	}
}
