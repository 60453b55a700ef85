/*
 * FurbelowScript pushes a controls-disabled event, flips the facing to a random side, waits three
 * seconds and re-enables controls. It then removes this component, so it runs only once.
 */
using UnityEngine;
using System.Collections;

public class VicFurbelow : MonoBehaviour
{
   [SerializeField] private GenericFacingControls facingControls;

   IEnumerator FurbelowScript()
   {
      EventManager.Push( Events.EvtControlsDisabled.ToString(), new object[] { true } );

      facingControls.Flip( 0.5f > Random.value, false );

      yield return new WaitForSeconds( 3.0f );

      EventManager.Push( Events.EvtControlsEnabled.ToString(), null ); 
      Destroy( this );
   }

   void Update()
   {
   }
}
