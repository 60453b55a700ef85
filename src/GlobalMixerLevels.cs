/*
 * Sets two exposed mixer parameters from the music and effects levels in the game settings, turned
 * into decibels. It runs once in Start and can be called again when the settings change.
 */
using UnityEngine;
using UnityEngine.Audio;

public class GlobalMixerLevels : MonoBehaviour {
    [SerializeField]
    AudioMixer amxGlobalMixer;

    public void AdjustAudioLevels()
    {
        // Without a mixer assigned, nothing is changed.
        if (amxGlobalMixer)
        {
            GameSettings settings = FindObjectOfType<GameSettings>();
            float vol = 0.0f;
            // The level is converted to decibels because exposed mixer volumes take values in dB.
            vol = GameSettings.MapVolToDecibels(settings.settingMusicVolLevel);
            amxGlobalMixer.SetFloat("MusicRootVol", vol);
            vol = GameSettings.MapVolToDecibels(settings.settingSfxVolLevel);
            amxGlobalMixer.SetFloat("SfxRootVol", vol);
        }
    }

    void Start()
    {
        AdjustAudioLevels();
    }
}
