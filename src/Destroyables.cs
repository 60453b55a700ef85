/// <summary>
/// What a script removes when it is done: nothing, itself, or its whole GameObject.
/// </summary>
public enum Destroyables
{
	None,
	Component,
	GameObject
}
