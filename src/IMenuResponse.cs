/// <summary>
/// A menu item that does its own work when pressed, in place of the menu's own handling.
/// </summary>
public interface IMenuResponse
{
	void PressButton();
}
