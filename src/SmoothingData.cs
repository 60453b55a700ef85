/// <summary>
/// Where an Interpolator goes and how: the target, the fraction of the remaining distance covered
/// each frame (1 arrives at once), and the distance at which it settles on the target (0 for the
/// default).
/// </summary>
public class SmoothingData
{
	public float target;
	public float lerp;
	public float settleDistance;

	public SmoothingData(float target, float lerp, float settleDistance = 0f)
	{
		this.target = target;
		this.lerp = lerp;
		this.settleDistance = settleDistance;
	}
}
