using UnityEngine;

/// <summary>
/// A value that eases toward a target, one step a frame. Scripts read Value to drive volumes,
/// animations and rotations; GoTo starts or retargets the ease from wherever the value is.
/// </summary>
public class Interpolator : MonoBehaviour
{
	// Settle distance when the SmoothingData gives none.
	const float DefaultSettleDistance = 0.0001f;

	// An inspector label only.
	public string description;

	float value;
	SmoothingData data;

	/// <summary>
	/// Setting the value jumps there; a running ease carries on toward its target from the new
	/// value (ForceStop ends it).
	/// </summary>
	public float Value
	{
		get { return value; }
		set { this.value = value; }
	}

	// True from GoTo until the value settles on the target or ForceStop is called.
	public bool Interpolating { get; private set; }

	public void GoTo(SmoothingData d, Smoothing mode)
	{
		data = d;
		Interpolating = true;
		// A lerp of 1 covers the whole distance, so it arrives at once.
		if (1f <= d.lerp)
			Settle();
	}

	/// <summary>
	/// Ends the ease, leaving the value where it is.
	/// </summary>
	public void ForceStop()
	{
		Interpolating = false;
	}

	void Settle()
	{
		value = data.target;
		Interpolating = false;
	}

	void Update()
	{
		if (!Interpolating)
			return;
		// Low-pass: each frame covers the lerp fraction of the distance left. It settles once close
		// enough, or once a step is too small to change the value at all (a lerp of 0 never moves).
		float next = value + (data.target - value) * data.lerp;
		float settle = 0f < data.settleDistance ? data.settleDistance : DefaultSettleDistance;
		if (Mathf.Abs(data.target - next) <= settle || (next == value && 0f != data.lerp))
			Settle();
		else
			value = next;
	}
}
