/*
 * Declares an empty MonoBehaviour; it has no fields or behaviour.
 */
using UnityEngine;

public class AnimateHierarchyFade : MonoBehaviour
{
}
