using UnityEngine;

/// <summary>
/// Sets an AudioSource's volume from an interpolator every frame: the volume is the value times
/// maxVolume. The source is the one on this object unless one is assigned.
/// </summary>
public class DriveAudioVolumeWithInterpolator : MonoBehaviour
{
	public Interpolator interpolator;
	public AudioSource srcAudio;
	public float maxVolume = 1f;

	void Awake()
	{
		if (null == srcAudio)
			srcAudio = GetComponent<AudioSource>();
	}

	void Update()
	{
		if (null != interpolator && null != srcAudio)
			srcAudio.volume = interpolator.Value * maxVolume;
	}
}
