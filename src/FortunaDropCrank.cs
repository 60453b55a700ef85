/*
 * Declares an empty MonoBehaviour component with no members at all.
 */
using UnityEngine;

public class FortunaDropCrank : MonoBehaviour
{
}
