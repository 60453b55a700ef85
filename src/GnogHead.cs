using UnityEngine;

/// <summary>
/// Marks the root of a head, where its wiggle, facing and sounds are found.
/// </summary>
public class GnogHead : MonoBehaviour
{
}
