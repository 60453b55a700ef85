using UnityEngine;

/// <summary>
/// A line segment from P0 to P1 in colour clr.
/// </summary>
public class GlLine
{
	public Vector3 P0;
	public Vector3 P1;
	public Color clr;
}
