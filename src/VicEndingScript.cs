/*
 * Holds serialized references to facing controls, a handle, a roar clip and an interpolator, plus
 * an animating flag.
 */
using UnityEngine;

public class VicEndingScript : MonoBehaviour
{
   [SerializeField] private GenericFacingControls facingControls;
   [SerializeField] private VicHandle handle;
   [SerializeField] private AudioClip sndGnogRoar;

   private bool animating = false;

   [SerializeField] private Interpolator interpolator;
}
