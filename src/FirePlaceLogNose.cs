using UnityEngine;

/// <summary>
/// Watches a hold-to-loop widget. Once it has been held continuously for longer than
/// noseHoldDuration, resultInterpolator is driven to 1 and this component removes itself.
/// </summary>
public class FirePlaceLogNose : MonoBehaviour
{
	public SimpleHoldToLoop holdWidget;
	public float noseHoldDuration = 2f;
	public Interpolator resultInterpolator;
	bool held  = false;
	float startHoldTime;
	
	void StartHold()
	{
		held = true;
		startHoldTime = Time.time;
	}
	
	void StopHold()
	{
		held = false;
	}
	
	void FinishedLog()
	{
		resultInterpolator.GoTo(new SmoothingData(1, 1, 0), Smoothing.LowPass);		// lerp = 1, ultimately
		Destroy(this);																// Done with this
	}
	
	
	void Awake ()
	{
		// If no interpolator is assigned, one is added to this object and starts at 0.
		if (null == resultInterpolator)
		{
			resultInterpolator = gameObject.AddComponent<Interpolator>();
			resultInterpolator.description = "Log nose was held";
			resultInterpolator.Value = 0;
		}
	}
	
	void Update ()
	{
		if (held)
		{
			// Releasing clears held, so the next hold starts a fresh timer from its own start
			// time.
			if (!holdWidget.IsHeld)
				StopHold();
			
			if (Time.time - startHoldTime > noseHoldDuration)
				FinishedLog();
		}
		else if (holdWidget.IsHeld)
			StartHold();
	}
}
