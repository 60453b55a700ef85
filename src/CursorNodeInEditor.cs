/*
 * Draws a plus icon gizmo at this object's position in the Scene view, scaled with camera
 * distance.
 */
using UnityEngine;

public class CursorNodeInEditor : MonoBehaviour
{
    private void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "plus.png", true);
    }
}
