/// <summary>
/// Payload of a level-end message: how long the ending takes, in seconds.
/// </summary>
public class EndParams
{
	public float time;
}
