using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The standard pause menu, in the scene "pauseMenu-standard" that PauseMenuBase loads over the
/// level; its being there also tells the VR hands they are on a menu. It opens its first page and
/// runs it: a pressed item does its own IMenuResponse, opens its subsequent page, or resumes, goes
/// to the level select or quits by its type. Pause (or Escape) goes back a page, or on the first
/// page resumes. Volume sliders are stored and applied as they change.
/// </summary>
public class PauseMenu : MonoBehaviour
{
	public MenuSounds pauseSounds = new MenuSounds();
	[SerializeField]
	private PauseMenuPage firstPage;

	private PauseMenuBase pauseMenuBase;
	private PauseMenuPage page;
	private Stack<PauseMenuPage> previousPages = new Stack<PauseMenuPage>();
	// set while a wand holds a slider, and once the menu is closing: the menu takes no input
	private bool animating;

	public void SetAnimating(bool isAnimating)
	{
		animating = isAnimating;
	}

	/// <summary>
	/// Leaves the level for the level select: the pause ends and the level select scene replaces
	/// the level and this menu.
	/// </summary>
	public void PressLevelSelect()
	{
		animating = true;
		if (pauseMenuBase)
		{
			pauseMenuBase.StartUnpauseAnim();
			pauseMenuBase.Unpause();
		}
		if (GameLevelObserver.Instance)
		{
			GameLevelObserver.Instance.CurrentLevel = GameLevel.LevelSelectCarousel;
		}
		SceneManager.LoadScene(Gnog.Utility.GameLevelToLevelName(GameLevel.LevelSelectCarousel));
	}

	/// <summary>
	/// The level's sound fades back up and play goes on: EvtUnpause now; the controls come back
	/// (EvtControlsEnabled) a frame later, once the press that resumed is over, so that press
	/// cannot pause again; then this menu's scene unloads.
	/// </summary>
	IEnumerator Resume()
	{
		animating = true;
		pauseMenuBase.StartUnpauseAnim();
		pauseMenuBase.Unpause();
		EventManager.Push(Events.EvtUnpause.ToString(), null);
		yield return null;
		EventManager.Push(Events.EvtControlsEnabled.ToString(), null);
		SceneManager.UnloadSceneAsync(gameObject.scene);
	}

	void OpenPage(PauseMenuPage next)
	{
		if (page)
		{
			page.Close();
		}
		page = next;
		page.Open();
	}

	void Press(PauseMenuItem item)
	{
		IMenuResponse response = item.GetComponent<IMenuResponse>();
		if (null != response)
		{
			response.PressButton();
		}
		else if (item.subsequentPage)
		{
			item.Finish();
			previousPages.Push(page);
			OpenPage(item.subsequentPage);
		}
		else if (PauseMenuItem.Type.Resume == item.GetItemType())
		{
			StartCoroutine(Resume());
		}
		else if (PauseMenuItem.Type.LvlSelect == item.GetItemType())
		{
			PressLevelSelect();
		}
		else if (PauseMenuItem.Type.QuitGame == item.GetItemType())
		{
			Application.Quit();
		}
	}

	/// <summary>
	/// Joins a menu's volume sliders (items of type MusicVol and SfxVol) to GameSettings: on load
	/// they show the settings; once applying, a slider the player changed sets its setting, saves it
	/// under SaveGameSystem's key and has every GlobalMixerLevels apply it.
	/// </summary>
	internal static void SyncVolumeSliders(Component menu, bool apply)
	{
		GameSettings settings = FindObjectOfType<GameSettings>();
		if (null == settings)
		{
			return;
		}
		foreach (PauseMenuItemSlider slider in menu.GetComponentsInChildren<PauseMenuItemSlider>(true))
		{
			PauseMenuItem.Type type = slider.GetComponent<PauseMenuItem>().GetItemType();
			bool music = PauseMenuItem.Type.MusicVol == type;
			if (!music && PauseMenuItem.Type.SfxVol != type)
			{
				continue;
			}
			if (!apply)
			{
				slider.SetCurrentValue(music ? settings.settingMusicVolLevel : settings.settingSfxVolLevel);
			}
			else if (slider.IsDirty())
			{
				slider.ClearDirty();
				if (music)
				{
					settings.settingMusicVolLevel = slider.currentValue;
				}
				else
				{
					settings.settingSfxVolLevel = slider.currentValue;
				}
				SaveGameSystem.Instance.SetFloat(music ? SaveGameSystem.DATA_SAVED_MUSIC_VOL_SETTING : SaveGameSystem.DATA_SAVED_SFX_VOL_SETTING, slider.currentValue);
				foreach (GlobalMixerLevels levels in FindObjectsOfType<GlobalMixerLevels>())
				{
					levels.AdjustAudioLevels();
				}
			}
		}
	}

	void Start()
	{
		pauseMenuBase = FindObjectOfType<PauseMenuBase>();
		SyncVolumeSliders(this, false);
		OpenPage(firstPage);
	}

	void Update()
	{
		SyncVolumeSliders(this, true);
		if (animating)
		{
			return;
		}
		if (DigitalInputChecks.PressedPause())
		{
			if (0 < previousPages.Count)
			{
				OpenPage(previousPages.Pop());
			}
			else
			{
				StartCoroutine(Resume());
			}
			return;
		}
		PauseMenuItem pressed = page.Navigate();
		if (pressed)
		{
			Press(pressed);
		}
	}
}
