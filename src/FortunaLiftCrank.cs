/*
 * Declares a MonoBehaviour component that has no fields or behaviour.
 */
using UnityEngine;

public class FortunaLiftCrank : MonoBehaviour
{
}
