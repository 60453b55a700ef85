using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// waits for all provided audio sources to be loaded into memory
/// when all sources are loaded, timeSamples = 0 and play() are called on each source
/// 
/// </summary>
public class WaitOnAllAudioBeforeStarting : MonoBehaviour
{
	[SerializeField]
	List<AudioSource> srcs = new List<AudioSource>();

	[SerializeField]
	Destroyables destroyType;

	private void Awake()
	{
		// on awake, force load everything from all sources
		// at start, we will wait until all are loaded before playing a thing

		foreach(var a in srcs)
		{
			// Stopped here so nothing plays before every clip has loaded.
			a.playOnAwake = false;
			a.Stop();
			a.clip.LoadAudioData();
		}
	}

	private IEnumerator Start()
	{
		var numSrcs = srcs.Count;
		float startTime = Time.time;

		var finished = false;
		while(true)
		{
			yield return null;

			// Starts true each frame and drops to false at the first clip that is still loading.
			finished = true;

			for(int i=0; i<numSrcs; ++i)
			{
				var clip = srcs[i].clip;
				var state = clip.loadState;

				if(state != AudioDataLoadState.Loaded)
				{
					finished = false;
					break;
				}
			}

			if(finished)
			{
				break;
			}
		}

		for(int i=0; i<numSrcs; ++i)
		{
			// Rewinds every source to the first sample so all of them start together from the same
			// point.
			srcs[i].timeSamples = 0;
			srcs[i].Play();
		}

		// After playback starts, this helper may remove itself, its whole object or nothing.
		switch(destroyType)
		{
			case Destroyables.Component:
			Destroy(this);
			break;

			case Destroyables.GameObject:
			Destroy(this.gameObject);
			break;

			case Destroyables.None:

			break;
		}
	}
}
