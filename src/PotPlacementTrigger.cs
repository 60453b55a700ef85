using UnityEngine;

/// <summary>
/// Trigger volume for placing the pot; the handlers have no body.
/// </summary>
public class PotPlacementTrigger : MonoBehaviour
{
   public GameObject pot;

   //--------------------------------------------------------------------------

   // Use this for initialization
   void Start ()
   {
   }
	
   // Update is called once per frame
   void Update ()
   {
   }

   void OnTriggerEnter( Collider other )
   {
   }

   void OnTriggerExit( Collider other )
   {
   }
}
