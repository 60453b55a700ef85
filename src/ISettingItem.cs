using UnityEngine;

/// <summary>
/// A menu item that changes a setting (a slider). It is dirty once the player changed it, until
/// the menu has taken the change and cleared it.
/// </summary>
public abstract class ISettingItem : MonoBehaviour
{
	public abstract bool IsDirty();
	public abstract void ClearDirty();
}
