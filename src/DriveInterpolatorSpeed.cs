using UnityEngine;

/// <summary>
/// Drives one interpolator with how fast another one moves: each frame the driven value eases
/// toward the watched value's rate of change (units a second, times speedMult). Disabled, the
/// driven value eases back to 0, so a snap that moves the watched value does not count.
/// </summary>
public class DriveInterpolatorSpeed : MonoBehaviour
{
	public Interpolator watched;
	public Interpolator driven;
	public float speedMult = 1f;
	public float lerp = 0.1f;

	float lastValue;

	void OnEnable()
	{
		if (null != watched)
			lastValue = watched.Value;
	}

	void OnDisable()
	{
		if (null != driven)
			driven.GoTo(new SmoothingData(0f, lerp), Smoothing.LowPass);
	}

	void Update()
	{
		if (null == watched || null == driven || 0f >= Time.deltaTime)
			return;
		float speed = Mathf.Abs(watched.Value - lastValue) / Time.deltaTime * speedMult;
		lastValue = watched.Value;
		driven.GoTo(new SmoothingData(speed, lerp), Smoothing.LowPass);
	}
}
