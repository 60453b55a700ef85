using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Counts candy kids as they finish. Each kid group is marked finished the first time one of its
/// interpolators reads exactly 1. Each new finish switches on the next kidsFinished interpolator in
/// order.
/// </summary>
public class CandyFrontFaceEvolution : MonoBehaviour
{
	[SerializeField] private List<Interpolator> cottonKidInterpolators;
	[SerializeField] private List<Interpolator> chocoKidInterpolators;
	[SerializeField] private Interpolator gumboKidInterpolator;

	[SerializeField] private Interpolator kidsFinished1;
	[SerializeField] private Interpolator kidsFinished2;
	[SerializeField] private Interpolator kidsFinished3;
	
	bool cottonFinished;
	bool chocoFinished;
	bool gumboFinished;
	int numKidsFinished;
		
	void FinishedNewOne()
	{
		numKidsFinished++;
		// The slots follow the order of completion, not the kid: if choco finishes first, it sets
		// kidsFinished1.
		if (1 == numKidsFinished)
			kidsFinished1.Value = 1f;
		else if (2 == numKidsFinished)
			kidsFinished2.Value = 1f;
		else if (3 == numKidsFinished)
			kidsFinished3.Value = 1f;
		else
			Debug.LogError("Bad numKids! " + numKidsFinished);
			
	}

	// Update is called once per frame
	void Update ()
	{
		if (cottonFinished)
		{}
		else if (1f == cottonKidInterpolators[0].Value ||
				 1f == cottonKidInterpolators[1].Value)
		{
			cottonFinished = true;
			FinishedNewOne();
		}
		
		
		if (chocoFinished)
		{}
		else if (1f == chocoKidInterpolators[0].Value ||
				 1f == chocoKidInterpolators[1].Value)
		{
			chocoFinished = true;
			FinishedNewOne();
		}


		if (gumboFinished)
		{}
		else if (1f == gumboKidInterpolator.Value)
		{
			gumboFinished = true;
			FinishedNewOne();
		}

	}
}
