using UnityEngine;

/// <summary>
/// The game's VR settings.
/// </summary>
public class GnogVrManager : MonoBehaviour
{
	public bool doVrCursorOffset;	// the player asked for the off-centre cursor, which sits at the depth of what it points at
	public bool allowDismountVr;	// VR carries on with the headset taken off
}
