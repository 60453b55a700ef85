using UnityEngine;

/// <summary>
/// Plug button beside the pot, with materials for its on and off states.
/// </summary>
public class PotPlugs : MonoBehaviour
{
   public GameObject pot;
   public GameObject plugButton;

   public Material deactivatedMaterial;
   public Material activatedMaterial;

   void PlayerInteracts()
   {
   }

   // Use this for initialization
   void Start()
   {
   }
	
   // Update is called once per frame
   void Update()
   {
   }
}
