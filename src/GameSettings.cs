using UnityEngine;

/// <summary>
/// The player's settings, on a component the scripts find in the scene. Volume levels run from 0
/// (silent) to 1 (full); GlobalMixerLevels turns them into the mixer's decibels.
/// </summary>
public class GameSettings : MonoBehaviour
{
	public float settingMusicVolLevel = 1f;
	public float settingSfxVolLevel = 1f;

	// The mixer's floor: a fader at -80 dB is silent.
	const float MinDecibels = -80f;

	/// <summary>
	/// Maps a 0 to 1 volume setting to decibels as an amplitude (20 log10), so 1 is 0 dB, 0.5 about
	/// -6 dB, and 0 the mixer's -80 dB floor.
	/// </summary>
	public static float MapVolToDecibels(float vol)
	{
		vol = Mathf.Clamp01(vol);
		if (0f >= vol)
		{
			return MinDecibels;
		}
		return Mathf.Max(MinDecibels, 20f * Mathf.Log10(vol));
	}

	// The volumes the menus saved (SaveGameSystem's keys), when there are any, replace the defaults.
	void Start()
	{
		SaveGameSystem save = SaveGameSystem.Instance;
		if (save && save.HasData(SaveGameSystem.DATA_SAVED_MUSIC_VOL_SETTING))
		{
			settingMusicVolLevel = save.GetFloat(SaveGameSystem.DATA_SAVED_MUSIC_VOL_SETTING);
		}
		if (save && save.HasData(SaveGameSystem.DATA_SAVED_SFX_VOL_SETTING))
		{
			settingSfxVolLevel = save.GetFloat(SaveGameSystem.DATA_SAVED_SFX_VOL_SETTING);
		}
	}
}
