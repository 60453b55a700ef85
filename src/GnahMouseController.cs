/*
 * Declares an empty component with no fields or methods.
 */
using UnityEngine;
using Gnog;


public class GnahMouseController : MonoBehaviour 
{


}
