/*
 * Moves a side-on character along its horizontal line when taps are passed in from outside, then
 * acts on what it walked to. A tap picks a goal (stand, interact, pick up, climb, or hand the
 * basket to the rope). StartWalking stores a destination, and Update steps toward it each frame
 * until LateralMoveComplete carries out the goal. A held object is reparented under the avatar and
 * made kinematic, and its old parent is kept so ReleaseObject can put it back. Climbing tweens the
 * avatar up to the plant top; after that, a wall hit and the falling trigger turn its physics off
 * and back on.
 */
using UnityEngine;

public class ForestAvatar : MonoBehaviour
{
   public GameObject gnahRootObj;
   public GameObject plantPot;
   public GameObject plantTop;
   public GameObject bottomPlug;
   public GameObject basketObj;
   public GameObject ropeObj;
   public GameObject wheelObj;
   public GameObject plantClimbingTrigger;
   public GameObject fallingTrigger;
   /// <summary>
   /// Each of these masks is compared with 1 &lt;&lt; layer for equality, so a mask matches only
   /// when it holds exactly one layer, the hit object's.
   /// </summary>
   public LayerMask avatarInteractableMask;
   public LayerMask avatarPickupMask;
   public LayerMask avatarWallMask;
   public LayerMask objectDropoffMask;
   public float walkSpeed;
   public float pushSpeed;

   private float currentMoveSpeed;
   private Vector3 walkDestination = Vector3.zero;
   enum GoalOnArrival {Stand, Interact, PickUp, Climb, Rope};
   /// <summary>
   /// Set by the Move methods before StartWalking, and read by LateralMoveComplete on arrival.
   /// </summary>
   GoalOnArrival goalOnArrival;
   bool isWalking = false;
   GameObject objectAtArrival;
   bool hasClimbed = false;

   GameObject carriedObject;
   Vector3 carriedObjectPrevPos;
   Transform carriedObjectPrevParent;

   //--------------------------------------------------------------------------

   public void ProcessTapOnNothing( TKTapRecognizer r )
   {
      // Only x is used from this world point. A tap that lies more sideways than vertical from the
      // avatar becomes a walk along x. Example: with the avatar at (0,0), a tap at (5,2) walks to
      // x 5, while a tap at (1,3) is ignored.
      Vector3 screenPos = Camera.main.ScreenToWorldPoint(r.touchLocation());

      float xdiff = screenPos.x - transform.position.x;
      float ydiff = screenPos.y - transform.position.y;
      if( Mathf.Abs(xdiff) > Mathf.Abs(ydiff) ) {
         screenPos.y = transform.position.y;
         screenPos.z = transform.position.z; // have to stay in-plane
         MoveAndStand( screenPos );
      }
   }

   public void ProcessTapOnObject( TKTapRecognizer r, RaycastHit hit )
   {
      LayerMask hitMask = hit.transform.gameObject.layer;

      // A tap on the avatar itself drops what it holds. Handling then goes on with nothing
      // carried, so the tap falls through to the layer checks below.
      if( transform == hit.transform ) {
         ReleaseObject();
      }

      if( null != carriedObject ) // interactions for while holding an object
      {
         // While carrying, the only special target is the rope, and only when the load is the
         // basket; any other tap becomes a plain walk.
         if( basketObj==carriedObject && ropeObj==hit.transform.gameObject ) {
            MoveToObject( hit.transform.gameObject );
         }
         else {
            ProcessTapOnNothing(r);
         }
      }
      else if( (avatarInteractableMask == (1 << hitMask))
           ||  (avatarPickupMask == (1 << hitMask))
           ||  (  objectDropoffMask == (1 << hitMask) &&  null != carriedObject )
             )
      {
         // The climbing trigger is matched on the hit collider's own object, because hit.transform
         // is the Rigidbody's transform when the collider has one.
         if( plantClimbingTrigger == hit.collider.transform.gameObject ) {
            Vector3 destPos = hit.transform.position;
            destPos.y = transform.position.y; // have to stay in-plane
            destPos.z = transform.position.z; // have to stay in-plane
            MoveAndClimb( destPos );
         } else {
            MoveToObject( hit.transform.gameObject );
         }
      }
      else
      {
         ProcessTapOnNothing(r);
      }
   }

   //--------------------------------------------------------------------------

   void MoveAndStand( Vector3 dest )
   {
      // if we tap across a wall, stop at it

      Ray r = new Ray(transform.position, (dest-transform.position).normalized);
      RaycastHit hit;
      // Only x is clipped to the wall hit point; y and z already equal the avatar's, so the ray
      // runs along the walking line.
      if( Physics.Raycast(r, out hit, (dest-transform.position).magnitude, avatarWallMask ) ) {
         dest.x = hit.point.x;
      }

      goalOnArrival = GoalOnArrival.Stand;
      StartWalking( dest );
   }

   void MoveAndClimb( Vector3 dest )
   {
      goalOnArrival = GoalOnArrival.Climb;
      StartWalking( dest );
   }

   void MoveToObject( GameObject obj )
   {
      LayerMask objMask = obj.layer;
      // Stand is the fallback when the object's layer matches neither mask and the object is not
      // the rope.
      goalOnArrival = GoalOnArrival.Stand;
      objectAtArrival = obj;

      if( avatarInteractableMask == (1 << objMask) ) {
         goalOnArrival = GoalOnArrival.Interact;
      }
      else if( avatarPickupMask == (1 << objMask) ) {
         goalOnArrival = GoalOnArrival.PickUp;
      }
      else if( ropeObj == obj ) {
         goalOnArrival = GoalOnArrival.Rope;
      }

      // get actual destination

      Vector3 dest = obj.transform.position;
      dest.y = transform.position.y; // have to stay in-plane
      dest.z = transform.position.z; // have to stay in-plane

      Transform handleL = obj.transform.Find( "Left handle" );
      Transform handleR = obj.transform.Find( "Right handle" );
      // Approaching from the left stops at the object's left handle, and approaching from the
      // right stops at its right handle; without a matching handle the object's own x is used.
      // Example: avatar x 0, object x 10 and left handle x 8 give a destination x of 8.
      if( null != handleL && obj.transform.position.x > transform.position.x ) {
         dest.x = handleL.position.x;
      } else if ( null != handleR && obj.transform.position.x < transform.position.x ) {
         dest.x = handleR.position.x;
      }

      StartWalking( dest );
   }

   void StartWalking( Vector3 actualDest )
   {
      isWalking = true;

      walkDestination = actualDest;

      // Speed is fixed for the whole walk by whether something is carried when the walk starts.
      if( null == carriedObject ) {
         currentMoveSpeed = walkSpeed;
      } else {
         currentMoveSpeed = pushSpeed;
      }
   }

   void ContinueWalking()
   {
      // Distance is measured before this frame's step, so arrival fires once the distance at frame
      // start is under about 0.32 units (0.1 squared), and the avatar then snaps exactly onto the
      // destination.
      float sqrDistToGo = (walkDestination - transform.position).sqrMagnitude;

      transform.position = Vector3.MoveTowards(
         transform.position, walkDestination, currentMoveSpeed * Time.deltaTime );

      if( 0.1f > sqrDistToGo ) {
         LateralMoveComplete();
      }
   }

   /// <summary>
   /// Stops without running the arrival goal; goalOnArrival and objectAtArrival keep their old
   /// values.
   /// </summary>
   public void AbortWalking()
   {
      isWalking = false;
      walkDestination = Vector3.zero;
   }
   
   void LateralMoveComplete()
   {
      isWalking = false;
      transform.position = walkDestination;
      walkDestination = Vector3.zero;

      // Interact and PickUp are skipped when something is already carried on arrival.
      switch( goalOnArrival ) 
      {
      case GoalOnArrival.Stand:
         // nothing
         break;
      case GoalOnArrival.Interact:
         if( null == carriedObject ) {
            objectAtArrival.SendMessage( "AvatarInteracts",
                                         SendMessageOptions.DontRequireReceiver );
         }
         break;
      case GoalOnArrival.PickUp:
         if( null == carriedObject ) {
            GrabObject( objectAtArrival );
         }
         break;
      case GoalOnArrival.Climb:
         StartClimbing();
         break;
      case GoalOnArrival.Rope:
         // The basket goes to the wheel by reparenting it under gnahRootObj and clearing
         // carriedObject directly, so it gets no AvatarDrop message and its Rigidbody stays
         // kinematic.
         basketObj.transform.parent = gnahRootObj.transform;
         wheelObj.GetComponent<WellWheel>().AttachBasket();
         carriedObject = null;
         break;
      }
   }

   //--------------------------------------------------------------------------

   void GrabObject( GameObject obj )
   {
      // Taking the basket tells the wheel that the basket is no longer attached.
      if( basketObj == obj ) {
         wheelObj.GetComponent<WellWheel>().RemoveBasket();
      }

      carriedObject = obj;
      // The old parent is kept so ReleaseObject can restore it. Making the Rigidbody kinematic
      // lets the object follow the avatar through parenting instead of through physics.
      carriedObjectPrevParent = carriedObject.transform.parent;

      carriedObject.transform.parent = transform;
      carriedObject.SendMessage( "AvatarPickup", SendMessageOptions.DontRequireReceiver );

      if( null != carriedObject.GetComponent<Rigidbody>() ) {
         carriedObject.GetComponent<Rigidbody>().isKinematic = true;
      }
   }

   void ReleaseObject()
   {
      if( null != carriedObject ) {
         carriedObject.transform.parent = carriedObjectPrevParent;
         carriedObject.SendMessage( "AvatarDrop", SendMessageOptions.DontRequireReceiver );
         // Handed back to physics, as GrabObject took it.
         if( null != carriedObject.GetComponent<Rigidbody>() ) {
            carriedObject.GetComponent<Rigidbody>().isKinematic = false;
         }
      }

      carriedObject = null;
   }

   //--------------------------------------------------------------------------

   void StartClimbing()
   {
      // x and y come from plantTop, and only z is kept from the avatar. iTween calls
      // ClimbingComplete on this object after the two-second linear move.
      Vector3 destPos = plantTop.transform.position;
      destPos.z = transform.position.z;
      iTween.MoveTo( gameObject, iTween.Hash("position", destPos,
                                             "time", 2.0f,
                                             "easetype", iTween.EaseType.linear,
                                             "oncomplete", "ClimbingComplete"
                                            ) );
   }

   void ClimbingComplete()
   {
      // From now on, OnCollisionEnter reacts to wall hits.
      hasClimbed = true;
   }

   //--------------------------------------------------------------------------

   void Start()
   {
   }

   void Update()
   {
      if( isWalking ) {
         ContinueWalking();
      }
   }

   void OnCollisionEnter( Collision collision )
   {
      // After a climb, touching a wall parks the avatar. The destination becomes its current
      // position, so the next Update arrives at once and LateralMoveComplete runs with whatever
      // goal is still set. The body also becomes a kinematic, gravity-free trigger, which
      // OnTriggerEnter undoes.
      if( hasClimbed && avatarWallMask == (1 << collision.gameObject.layer) ) {
         isWalking = true;
         walkDestination = transform.position;

         GetComponent<Rigidbody>().isKinematic = true;
         GetComponent<Rigidbody>().useGravity = false;
         GetComponent<Collider>().isTrigger = true;
      }
   }

   void OnTriggerEnter( Collider other )
   {
      // Entering the falling trigger ends the climbed state, stops walking, and gives the body
      // back to gravity and solid collisions.
      if( other.gameObject == fallingTrigger ) {
         hasClimbed = false;

         isWalking = false;

         GetComponent<Rigidbody>().isKinematic = false;
         GetComponent<Rigidbody>().useGravity = true;
         GetComponent<Collider>().isTrigger = false;
      }
   }
}
