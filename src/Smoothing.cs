/// <summary>
/// How an Interpolator moves toward its target; LowPass eases by a fixed fraction each frame.
/// </summary>
public enum Smoothing
{
	LowPass
}
