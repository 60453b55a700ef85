using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// plays a random sound on particle birth
/// plays a different random sound on particle death
/// </summary>
public class AudioOnParticleSystemEvent : MonoBehaviour
{
	[SerializeField]
	AudioSource srcAudio;

	[SerializeField]
	ParticleSystem particles;

	[SerializeField]
	AudioClip sndBirth;
	[SerializeField]
	float minBirthVol;
	[SerializeField]
	float maxBirthVol = 1.0f;

	[SerializeField, Range(-3,3)]
	float minBirthPitch = 3.0f;

	[SerializeField, Range(-3,3)]
	float maxBirthPitch = -3.0f;

	[SerializeField]
	AudioClip sndDeath;
	[SerializeField]
	float minDeathVol;
	[SerializeField]
	float maxDeathVol = 1.0f;

	[SerializeField, Range(-3,3)]
	float minDeathPitch = 3.0f;

	[SerializeField, Range(-3,3)]
	float maxDeathPitch = -3.0f;

	private int prevCount;

	void PlaySound(AudioClip clip, float minVol, float maxVol, float minPitch, float maxPitch)
	{
		// this is a little expensive because we need to create an AudioSource to hook onto and PlayOneShot
		// i tried other ways (assigning the clip manually, other forms of PlayOnShot that take where supposed
		// to use) and unity would act on the AudioSource AFTER it was destroyed making the random pitch not play

		var vol = minVol + (Random.value * (maxVol - minVol));

		// An inverted pitch range plays through the shared source at its own pitch, with no extra
		// component.
		if(maxPitch < minPitch)
		{
			srcAudio.PlayOneShot(clip, vol);
		}
		else
		{
			var audioSource = gameObject.AddComponent<AudioSource>();
			// A temporary source is made per sound so its random pitch does not change the shared
			// source.
			audioSource.outputAudioMixerGroup = srcAudio.outputAudioMixerGroup; // do this before pitch, pitch gets eaten if set before outputAudioMixerGroup change
			
			audioSource.pitch = minPitch + (Random.value * (maxPitch - minPitch));

			audioSource.PlayOneShot(clip, vol);

			// Removed after twice the clip length to leave room for the clip to finish.
			Destroy(audioSource, clip.length * 2.0f);
		}
	}

	void Start()
	{
		// we can peek our ref object, no sense in even being here if it doesnt have one
		if(null == sndBirth && null == sndDeath)
		{
			// With neither clip set there is nothing to play, so the component removes itself.
			Destroy(this);
			return;
		}

		if(null == srcAudio)
		{
			srcAudio = GetComponent<AudioSource>();
		}

		if(null == particles)
		{
			particles = GetComponent<ParticleSystem>();
		}

		// if no ref to a source or particle system, this isnt going to work, bail
		if(null == srcAudio || null == particles)
		{
			// Without a source or a particle system the component removes itself and Update never
			// runs.
			Destroy(this);
		}
	}

	void Update()
	{
		int count = particles.particleCount;

		// nothing birthing, nothing dying, early out
		if(prevCount == count)
		{
		}
		else if(sndDeath && (prevCount > count))
		{
			PlaySound(sndDeath, minDeathVol, maxDeathVol, minDeathPitch, maxDeathPitch);
		}
		else if(sndBirth && (prevCount < count))
		{
			PlaySound(sndBirth, minBirthVol, maxBirthVol, minBirthPitch, maxBirthPitch);
		}

		// Saved each frame, including frames that played no sound, so the next frame compares
		// against this count.
		prevCount = count;
	}
}
