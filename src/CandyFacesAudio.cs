using UnityEngine;

/// <summary>
/// Each candy face has its own little baby that sticks on its face or whatever.
/// We poll on them to see if they're enabled, if so we modulate the volume with an interpolator.
/// </summary>
public class CandyFacesAudio : MonoBehaviour
{
	[SerializeField] private GameObject candyFace;
	[SerializeField] private GameObject chocoFace;
	[SerializeField] private GameObject gumbaFace;

	[SerializeField] private Interpolator candyVolInterpolator;
	[SerializeField] private Interpolator chocoVolInterpolator;
	[SerializeField] private Interpolator gumbaVolInterpolator;

	[SerializeField] private float pollFreq = 0.1f;
	[SerializeField] private float onLerp = 0.1f;
	[SerializeField] private float offLerp = 0.1f;

	float nextPollTime;
	bool candyWasOn;
	bool chocoWasOn;
	bool gumbaWasOn;

	/// <summary>
	/// Polling every pollFreq seconds, 0.1 by default, not every frame.
	/// </summary>
	void GetNextPollTime() { nextPollTime = Time.time + pollFreq; }

	void Poll()
	{
		bool candyOn = candyFace.activeInHierarchy;
		bool chocoOn = chocoFace.activeInHierarchy;
		bool gumbaOn = gumbaFace.activeInHierarchy;



		// An interpolator is changed only when its face switches on or off, so GoTo is not
		// re-issued each poll and an easing in progress is not restarted.
		if (candyWasOn)
		{
			if (!candyOn)
				TurnOffInterpolator(candyVolInterpolator);
		}
		else
		{
			if (candyOn)
				TurnOnInterpolator(candyVolInterpolator);
		}


		if (chocoWasOn)
		{
			if (!chocoOn)
				TurnOffInterpolator(chocoVolInterpolator);
		}
		else
		{
			if (chocoOn)
				TurnOnInterpolator(chocoVolInterpolator);
		}


		if (gumbaWasOn)
		{
			if (!gumbaOn)
				TurnOffInterpolator(gumbaVolInterpolator);
		}
		else
		{
			if (gumbaOn)
				TurnOnInterpolator(gumbaVolInterpolator);
		}


		candyWasOn = candyOn;
		chocoWasOn = chocoOn;
		gumbaWasOn = gumbaOn;

		GetNextPollTime();

	}

	void TurnOffInterpolator(Interpolator interp)
	{
		interp.GoTo(new SmoothingData(0, offLerp, 0), Smoothing.LowPass);
	}

	void TurnOnInterpolator(Interpolator interp)
	{
		interp.GoTo(new SmoothingData(1, onLerp, 0), Smoothing.LowPass);
	}

	void Start ()
	{
		// The was-on flags start false, so any face already active fades in on the first poll.
		Poll ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Time.time > nextPollTime)
			Poll();
	}
}
