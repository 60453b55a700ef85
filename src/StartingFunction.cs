/// <summary>
/// Which message a script initialises in.
/// </summary>
public enum StartingFunction
{
	Awake,
	Start
}
