using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// synchronizes a bunch of audio sources to a source marked as the reference
/// 
/// can be configured to:
/// do an initial sync and then start playing all sources at the same time
/// </summary>
public class SyncMusic : MonoBehaviour
{
	// refSource is the source of "truth" for audio
	public AudioSource refSource;

	public List<AudioSource> sources = new List<AudioSource>();

	// if true, this object will sync all audio sources (to refSource), then play all at once
	// if false, all sources will start immediately upon scene load, making this effectively a no-op
	public bool doInitialSyncThenPlayAll;

	// for audio tracks that need to be correctively synced to a reference every so often (because they drift a very very small amount)
	public float musicSyncFreq = -1.0f;
	private float lastMusicSyncTime;

	public void DoSync()
	{
		// Every source is moved to the reference's playback position in seconds; null entries in
		// the list are skipped.
		float curTime = refSource.time;

		foreach(AudioSource source in sources)
		{
			if(null != source)
			{
				source.time = curTime;
			}
		}

		// Stamps the sync time so Update waits a full musicSyncFreq before syncing again.
		lastMusicSyncTime = Time.time;
	}

	private IEnumerator Start()
	{
		if(doInitialSyncThenPlayAll)
		{
			while(true)
			{
				// Yields first, so the load check never runs on the frame Start is called.
				yield return null;

				bool allLoaded = true;

				foreach(AudioSource source in sources)
				{
					// Any single clip not yet loaded keeps the loop waiting; playback starts only
					// once every clip and the reference are loaded. Null entries are skipped, as in
					// DoSync.
					allLoaded &= (null == source || AudioDataLoadState.Loaded == source.clip.loadState);
				}

				allLoaded &= (AudioDataLoadState.Loaded == refSource.clip.loadState);

				if(allLoaded)
				{
					break;
				}
			}

			refSource.Play();

			foreach(AudioSource source in sources)
			{
				if(null != source)
				{
					source.Play();
				}
			}
		}

		yield return null;
	}

	private void Update()
	{
		// The default of -1 turns periodic syncing off; any value above -1, including zero,
		// resyncs after that many seconds.
		if((-1.0f < musicSyncFreq) && ((Time.time - lastMusicSyncTime) > musicSyncFreq))
		{
			DoSync();
		}
	}
}
