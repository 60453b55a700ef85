/*
 * Grows and shrinks a child plant by tweening its scale, and plantIsGrown makes a repeated call in
 * the same direction do nothing. Growing reaches grownPlantSize on every axis over growingTime,
 * and shrinking goes to zero in 0.2 seconds. AvatarPickup and AvatarDrop receive the avatar's
 * messages and do nothing.
 */
using UnityEngine;

public class PlantPot : MonoBehaviour
{
   public GameObject plantObj;

   public float grownPlantSize = 1.2f;
   public float growingTime = 1.0f;

   bool plantIsGrown = false;

   //--------------------------------------------------------------------------

   void AvatarPickup()
   {
      // nothing for now
   }

   void AvatarDrop()
   {
      // nothing for now
   }

   //--------------------------------------------------------------------------

   void GrowPlant()
   {
      if( plantIsGrown ) { return; }

      plantIsGrown = true;
      iTween.ScaleTo( plantObj, iTween.Hash("scale", grownPlantSize*Vector3.one, "time", growingTime ) );
   }

   void ShrinkPlant()
   {
      if( !plantIsGrown ) { return; }

      plantIsGrown = false;
      iTween.ScaleTo( plantObj, iTween.Hash("scale", Vector3.zero, "time", 0.2f ) );
   }

   //--------------------------------------------------------------------------

   void Start()
   {
   }

   void Update()
   {
   }
}
