using UnityEngine;

/// <summary>
/// A clip and the volume it is played at.
/// </summary>
[System.Serializable]
public class SoundEffectBasic
{
	public AudioClip snd;
	public float vol = 1f;
}
