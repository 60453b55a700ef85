/*
 * Drops an object with frame-based acceleration between two marker transforms, inFrame and
 * noFrame, always toward whichever one is lower. CheckIfFalling picks the source and target and
 * starts or stops a fall, and Update calls Fall each frame while a fall is under way. With
 * squishWhenOut, landing at noFrame halves the scale, and starting back toward inFrame restores
 * it.
 */
using UnityEngine;

public class LoungePainting : MonoBehaviour
{
   public GameObject gnahObj;
   public GnahMouseController mouseController;
   public Camera mainCam;
   public Transform inFrame;
   public Transform noFrame;

   private Transform fallSrc;
   private Transform fallTarget;

   public LayerMask interactMask;
   public bool squishWhenOut = false;

   private Vector3 baseScale;

   private bool falling = false;
   public float fallGravity = 1.0f;
   private float fallVel = 0.0f;

   private bool dragging;
   private Vector3 dragOffset;

   //--------------------------------------------------------------------------

   void MsgCheckFalling()
   {
      CheckIfFalling();
   }

   void StartDragging()
   {
      // nothing
   }
   
   void UpdateDragging()
   {
      // nothing
   }
   
   void StopDragging()
   {
   }

   void CheckIfFalling()
   {
      if( inFrame.position.y > noFrame.position.y ) {
         fallSrc = inFrame;
         fallTarget = noFrame;
      } else {
         fallSrc = noFrame;
         fallTarget = inFrame;
      }

      // A fall starts only if the source is strictly higher and the object is more than 0.05 from
      // the target. At equal heights noFrame is the source, so no fall starts.
      if( fallSrc.position.y > fallTarget.position.y
         && 0.05f < Vector3.Distance(transform.position, fallTarget.position) )
      {
         if( !falling ) {
            if( squishWhenOut && fallTarget == inFrame ) {
               transform.localScale = baseScale;
            }

            falling = true;
            fallVel = 0.0f;
         }
      }
      else {
         falling = false;
      }
   }

   void Fall()
   {
      // Speed grows by fallGravity every frame, not every second, and any overshoot below the
      // target snaps onto it. Example: with gravity 1, fallVel is 3 after three frames, and that
      // frame moves 3 * deltaTime.
      fallVel += fallGravity;

      transform.position += fallVel * Time.deltaTime * Vector3.down;

      if( transform.position.y < fallTarget.position.y ) {
         transform.position = fallTarget.position;
         falling = false;

         if( squishWhenOut && fallTarget == noFrame ) {
            transform.localScale = 0.5f*baseScale;
         }
      }
   }

   //--------------------------------------------------------------------------

   // Use this for initialization
   void Start()
   {
      // Captured before the first CheckIfFalling, which may set the scale back to this value.
      baseScale = transform.localScale;

      CheckIfFalling();
   }
	
   // Update is called once per frame
   void Update()
   {
      if( falling ) {
         Fall();
      }

      if( dragging ) {
         UpdateDragging();
      } else if( Input.GetMouseButtonDown(0) ) {
      }
   }
}
