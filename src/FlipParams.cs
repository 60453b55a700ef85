/// <summary>
/// Payload of a flip message: how long the flip takes, in seconds.
/// </summary>
public class FlipParams
{
	public float time;
}
