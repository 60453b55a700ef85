using UnityEngine;

/// <summary>
/// Base of the controls that turn a widget's handling into a value: the value lives in the
/// interpolator.
/// </summary>
public class WidgetControlBase : MonoBehaviour
{
	public Interpolator interpolator;
}
