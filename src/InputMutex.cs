/// <summary>
/// A global switch for player input: a script that must not be disturbed sets Any false for as
/// long as it runs, then true again.
/// </summary>
public static class InputMutex
{
	public static bool Any = true;
}
