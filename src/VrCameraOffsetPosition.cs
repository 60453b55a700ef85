using UnityEngine;

/// <summary>
/// Marks the VR camera's root; the VR position debug tool holds a reference to it.
/// </summary>
public class VrCameraOffsetPosition : MonoBehaviour
{
}
