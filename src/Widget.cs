using UnityEngine;

/// <summary>
/// Marks something the cursor can hover and grab. The grab and hover events carry the collider
/// object the cursor hit; several widgets may share one collider object.
/// </summary>
public class Widget : MonoBehaviour
{
	// The object whose collider the cursor grabs.
	public GameObject colliderObject;
	// Cursor animator bool set while this widget is held; empty for none.
	public string grabAnimParamName = string.Empty;
	// True when grabbing moves the widget, so the cursor may follow it on release.
	public bool widgetMoves;
}
