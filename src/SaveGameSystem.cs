/*
 * Gives the rest of the game one entry point for saved data, while the actual storage work is done
 * by a backend component picked at startup. Awake chooses the backend from whether this is the
 * editor, the platform and, on PC, the StandaloneMeta build type. It adds that backend as a
 * component, sets Social.Active on some platforms, and initialises it. Every public getter and
 * setter then forwards to that one static backend. When there is no backend, or saving is
 * disabled, they fall back to fixed defaults instead. Level completion is stored as one bool key
 * per GameLevel.
 */
using UnityEngine;

using Gnog;

public class SaveGameSystem : SingletonMonoBehaviour<SaveGameSystem>
{
	public const string DATA_LAST_SAVE_TIME = "DATA_LAST_SAVE_TIME"; // file: stores the last save time of the file

	/// <summary>
	/// Every backend's DeleteGameData removes the last-save-time key, these intro and finished-game
	/// flags, and the nine level keys below.
	/// </summary>
	public const string DATA_PLAYED_GARAGE_INTRO = "DATA_PLAYED_GARAGE_INTRO";
	public const string DATA_PLAYED_LVLSEL_INTRO = "DATA_PLAYED_LVLSEL_INTRO";
	public const string DATA_FINISHED_GAME_ONCE = "DATA_FINISHED_GAME_ONCE"; // bool flag the player has completed the game once

	public const string DATA_LEVEL_COMPLETE_BEDROOM = "DATA_LEVEL_COMPLETE_BEDROOM"; // bool
	public const string DATA_LEVEL_COMPLETE_CABIN = "DATA_LEVEL_COMPLETE_CABIN"; // bool
	public const string DATA_LEVEL_COMPLETE_CANDY = "DATA_LEVEL_COMPLETE_CANDY"; // bool
	public const string DATA_LEVEL_COMPLETE_ELEVATOR = "DATA_LEVEL_COMPLETE_ELEVATOR"; // bool
	public const string DATA_LEVEL_COMPLETE_LAB = "DATA_LEVEL_COMPLETE_LAB"; // bool
	public const string DATA_LEVEL_COMPLETE_LOG = "DATA_LEVEL_COMPLETE_LOG"; // bool
	public const string DATA_LEVEL_COMPLETE_SHUTTLE = "DATA_LEVEL_COMPLETE_SHUTTLE"; // bool
	public const string DATA_LEVEL_COMPLETE_SUBMARINE = "DATA_LEVEL_COMPLETE_SUBMARINE"; // bool
	public const string DATA_LEVEL_COMPLETE_SYNTH = "DATA_LEVEL_COMPLETE_SYNTH"; // bool

	/// <summary>
	/// Settings keys are not in any backend's DeleteGameData list, so erasing game data leaves
	/// audio, gamma, language and battery settings in place.
	/// </summary>
	public const string DATA_SAVED_MUSIC_VOL_SETTING = "DATA_SAVED_MUSIC_VOL_SETTING";
	public const string DATA_SAVED_SFX_VOL_SETTING = "DATA_SAVED_SFX_VOL_SETTING";
	public const string DATA_SAVED_GAMMA_SETTING = "DATA_SAVED_GAMMA_SETTING";
	public const string DATA_SAVED_LANGUAGE_SETTING = "DATA_SAVED_LANGUAGE_SETTING";
	public const string DATA_SAVED_BATTERY_SAVING_ENABLED = "DATA_SAVED_BATTERY_SAVING_ENABLED";

	// generic save
	public bool saveSystemEnabled;
	/// <summary>
	/// Only has an effect in GetFinishedLevel, and only while saveSystemEnabled is also true.
	/// </summary>
	public bool allLevelsUnlocked;
	/// <summary>
	/// Static, so it is shared by every instance; each Awake overwrites it. It stays null when no
	/// backend is chosen, for example on Standalone without a StandaloneMeta.
	/// </summary>
	static ISaveSystemImpl saveSystem; // impl handling accesses storage to save/load

	public enum SaveLocation {
		Unknown = 0,
		All = 1,
		Local = 2,
		Cloud = 4
	}

	public void Initialise() {}
	public bool IsInitialised() { return false; }
	public bool HasData(string key) { return saveSystem == null ? false : saveSystem.HasData(key); }
	public void DeleteKey(string key)
	{
		if (saveSystem == null)
		 return;

		saveSystem.DeleteKey(key);
	}

	/// <summary>
	/// Returns false both when there is no backend and when saving is disabled, so a stored true
	/// reads as false while saving is off.
	/// </summary>
	public bool GetBool(string key) { return saveSystem != null && saveSystemEnabled ? saveSystem.GetBool(key) : false; }
	public void SetBool(string key, bool b)
	{
		if (saveSystem != null && saveSystemEnabled)
			saveSystem.SetBool(key, b);
	}

	/// <summary>
	/// Returns -1 only when there is no backend. A key that was never saved reads as 0 through the
	/// PlayerPrefs backends but as -1 through the GOG backend.
	/// </summary>
	public float GetFloat(string key) { return saveSystem != null ? saveSystem.GetFloat(key) : -1; }
	public void SetFloat(string key, float val)
	{
		if (saveSystem != null && saveSystemEnabled)
			saveSystem.SetFloat(key, val);
	}

	public int GetInt(string key) { return saveSystem != null ? saveSystem.GetInt(key) : -1; }
	public void SetInt(string key, int val)
	{
		if (saveSystem != null && saveSystemEnabled)
			saveSystem.SetInt(key, val);
	}

	public string GetString(string key) { return saveSystem != null ? saveSystem.GetString(key) : string.Empty; }
	public void SetString(string key, string val)
	{
		if (saveSystem != null && saveSystemEnabled)
			saveSystem.SetString(key, val);
	}

	// level completion finish sceen

	public bool GetFinishedLevel(GameLevel level)
	{
		if (saveSystem == null)
			return false;

		// With both flags on, every level, including unlisted ones, reports as finished without
		// reading storage.
		if (saveSystemEnabled && allLevelsUnlocked)
			return true;

		// Any GameLevel not listed here, such as a hub level, reports false.
		switch (level)
		{
			case GameLevel.Candy: return saveSystem.GetBool(DATA_LEVEL_COMPLETE_CANDY);
			case GameLevel.Elevator: return saveSystem.GetBool(DATA_LEVEL_COMPLETE_ELEVATOR);
			case GameLevel.ForestCabin: return saveSystem.GetBool(DATA_LEVEL_COMPLETE_CABIN);
			case GameLevel.ForestLog: return saveSystem.GetBool(DATA_LEVEL_COMPLETE_LOG);
			case GameLevel.NightBedroom: return saveSystem.GetBool(DATA_LEVEL_COMPLETE_BEDROOM);
			case GameLevel.Science: return saveSystem.GetBool(DATA_LEVEL_COMPLETE_LAB);
			case GameLevel.Shuttle: return saveSystem.GetBool(DATA_LEVEL_COMPLETE_SHUTTLE);
			case GameLevel.Synth: return saveSystem.GetBool(DATA_LEVEL_COMPLETE_SYNTH);
			case GameLevel.WaterSub: return saveSystem.GetBool(DATA_LEVEL_COMPLETE_SUBMARINE);
			default: return false;
 		}
	}

	/// <summary>
	/// Writes go straight to the backend, so unlike SetBool this ignores saveSystemEnabled.
	/// </summary>
	public void SetFinishedLevel(GameLevel level, bool finished = true)
	{
		if (saveSystem == null)
			return;
	
		switch (level)
		{
			case GameLevel.Candy: saveSystem.SetBool(DATA_LEVEL_COMPLETE_CANDY, finished); break;
			case GameLevel.Elevator: saveSystem.SetBool(DATA_LEVEL_COMPLETE_ELEVATOR, finished); break;
			case GameLevel.ForestCabin: saveSystem.SetBool(DATA_LEVEL_COMPLETE_CABIN, finished); break;
			case GameLevel.ForestLog: saveSystem.SetBool(DATA_LEVEL_COMPLETE_LOG, finished); break;
			case GameLevel.NightBedroom: saveSystem.SetBool(DATA_LEVEL_COMPLETE_BEDROOM, finished); break;
			case GameLevel.Science: saveSystem.SetBool(DATA_LEVEL_COMPLETE_LAB, finished); break;
			case GameLevel.Shuttle: saveSystem.SetBool(DATA_LEVEL_COMPLETE_SHUTTLE, finished); break;
			case GameLevel.Synth: saveSystem.SetBool(DATA_LEVEL_COMPLETE_SYNTH, finished); break;
			case GameLevel.WaterSub: saveSystem.SetBool(DATA_LEVEL_COMPLETE_SUBMARINE, finished); break;
			// Levels without a completion key write nothing.
			default: return;
		}
	}

	/// <summary>
	/// Only the PS4 backend starts any work here; the PlayerPrefs, iOS, GOG and Oculus backends
	/// return at once.
	/// </summary>
	public void AttemptCloudSave() { if (saveSystem != null) saveSystem.AttemptCloudSave(); }
	public void DeleteGameData() { if (saveSystem != null) saveSystem.DeleteGameData(); }

	// INTERNAL

	void Awake()
	{
		// The editor always uses the PlayerPrefs backend, whatever platform the build targets.
		if (Application.isEditor)
		{
			saveSystem = gameObject.AddComponent<SaveSystemImplDefaultLocal>();
		}
		else
		{
			switch (Utility.GetPlatformType())
			{
				case PlatformType.Mobile:
					// On iOS the iOS backend is used and the social platform is replaced. Other
					// mobile devices get the default PlayerPrefs backend and keep the default
					// social platform.
					if (Utility.IsIos())
						saveSystem = gameObject.AddComponent<SaveSystemImplIos>();
					else
						saveSystem = gameObject.AddComponent<SaveSystemImplDefaultLocal>();
					if (Utility.IsIos())
						Social.Active = new GnogSocialPlatformIos();
					break;

				case PlatformType.PlayStation:
					saveSystem = gameObject.AddComponent<SaveSystemImplPs4>();
					break;

				case PlatformType.Standalone:
					// Searches the parent's children, so this object needs a parent. If no
					// StandaloneMeta is found, saveSystem stays null and every call uses its
					// fallback value.
					StandaloneMeta standaloneMeta = gameObject.transform.parent.gameObject.GetComponentInChildren<StandaloneMeta>();
					if (standaloneMeta)
					{
						switch (standaloneMeta.pcBuildType)
						{
							case PcBuildType.Gog:
								saveSystem = gameObject.AddComponent<SaveSystemImplGog>();
								Social.Active = new GnogSocialPlatformGog();
								break;

							case PcBuildType.Oculus:
								saveSystem = gameObject.AddComponent<SaveSystemImplOculus>();
								Social.Active = new GnogSocialPlatformOculus();
								break;

							case PcBuildType.Standalone:
								saveSystem = gameObject.AddComponent<SaveSystemImplDefaultLocal>();
								break;

							case PcBuildType.Steam:
								saveSystem = gameObject.AddComponent<SaveSystemImplSteam>();
								Social.Active = new GnogSocialPlatformSteam();
								break;

							default:
								saveSystem = gameObject.AddComponent<SaveSystemImplDefaultLocal>();
								break;
						}
					}
					break;
			}
		}

		// Initialise runs once here, right after the component is added, so the backend is ready
		// before any other script reads data in Start.
		if (saveSystem != null)
			saveSystem.Initialise();
	}
}
