using UnityEngine;

/// <summary>
/// A menu's sounds: the source they play on and the slider's clicks to the left and right.
/// </summary>
[System.Serializable]
public class MenuSounds
{
	public AudioSource srcAudio;
	public AudioClip sndClickSliderLt;
	public AudioClip sndClickSliderRt;
}
