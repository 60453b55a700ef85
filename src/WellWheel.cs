/*
 * Drives a well rope from vertical swipes: a downward swipe while the rope is up stretches it, an
 * upward swipe while it is down shrinks it back, and the wheel shakes during each move.
 * isRopeMoving blocks swipes until RopeDropped or RopeRaised runs after the move time, which keeps
 * drops and raises strictly alternating. The basket rides along while the avatar has it attached.
 * When the rope reaches the bottom, a basket lying on the dropoff is parented to the rope.
 */
using UnityEngine;

public class WellWheel : MonoBehaviour
{
   public GameObject ropeRootObj;
   public GameObject ropeObj;
   public GameObject gnahObj;
   public GameObject basketDropoff;
   public GameObject basket;

   private ForestGnah gnah;
   public Material downMaterial;
   public Material upMaterial;

   public float heightMultiplier = 0.8f;
   public float ropeScale = 32.0f;
   public float ropeDropTime = 0.5f;
   public float ropeRiseTime = 0.25f;
   public Vector3 wheelShakeAmount = new Vector3(1.0f, 1.0f, 1.0f);
   public iTween.EaseType wheelEaseDown;
   public iTween.EaseType wheelEaseUp;

   public bool showSwipeRect = false;

   TKSwipeRecognizer recogniser;
   private bool isDown = false;
   private bool isRopeMoving = false;
   private bool isBasketAttached = false;

   private Rect swipeRect = new Rect();

   //--------------------------------------------------------------------------

   void ReactToSwipe( TKSwipeRecognizer r )
   {
      if( isRopeMoving ) { return; }

      if(     !isDown
          &&  r.completedSwipeDirection == TKSwipeDirection.Down )
      {
         DropRope();
      }
      else if(    isDown
               && r.completedSwipeDirection == TKSwipeDirection.Up )
      {
         RaiseRope();
      }
      else
      {
      }
   }

   void DropRope()
   {
      // The new scale comes from the current one, so alternate moves cancel out: y 1 with
      // ropeScale 32 becomes 32 on the drop and 32/32 = 1 on the raise.
      iTween.ScaleTo( ropeRootObj, iTween.Hash( "y", ropeRootObj.transform.localScale.y*ropeScale,
                                                "time", ropeDropTime,
                                                "easetype", wheelEaseDown ) );
      iTween.ShakePosition( gameObject, iTween.Hash( "amount", wheelShakeAmount, "time", ropeDropTime ) );

      if( isBasketAttached ) {
         // RaiseRope moves the basket by the opposite offset, which undoes this one exactly.
         iTween.MoveBy( basket, iTween.Hash( "y", 20, "z", -125, "time", ropeDropTime, "easetype", wheelEaseDown ) );
      }
      // The moving flag is cleared by this timed call once the drop time has passed.
      Invoke( "RopeDropped", ropeDropTime );

      isRopeMoving = true;
   }

   void RaiseRope()
   {
      iTween.ScaleTo( ropeRootObj, iTween.Hash( "y", ropeRootObj.transform.localScale.y/ropeScale, 
                                                "time", ropeRiseTime,
                                                "easetype", wheelEaseUp,
                                                "oncomplete", "RopeRaised" ) );
      iTween.ShakePosition( gameObject, iTween.Hash( "amount", wheelShakeAmount, "time", ropeRiseTime ) );

      if( isBasketAttached ) {
         iTween.MoveBy( basket, iTween.Hash( "y", -20, "z", 125, "time", ropeRiseTime, "easetype", wheelEaseUp ) );
      }
      Invoke( "RopeRaised", ropeRiseTime );

      isRopeMoving = true;
   }

   void RopeDropped()
   {
      isDown = true;
      isRopeMoving = false;

      ropeObj.GetComponent<Renderer>().material = downMaterial;

      // A basket lying on the dropoff becomes a child of the rope root at its origin, so later
      // rope scaling and raising carry it.
      if( basketDropoff.GetComponent<Collider>().bounds.Intersects( basket.GetComponent<Collider>().bounds ) )
      {
         basket.transform.parent = ropeRootObj.transform;
         basket.transform.localPosition = Vector3.zero;
      }
   }

   void RopeRaised()
   {
      isDown = false;
      isRopeMoving = false;

      ropeObj.GetComponent<Renderer>().material = upMaterial;
   }

   /// <summary>
   /// ForestAvatar calls this when it hands the basket over at the rope, and calls RemoveBasket
   /// when it picks the basket up.
   /// </summary>
   public void AttachBasket()
   {
      isBasketAttached = true;
   }

   public void RemoveBasket()
   {
      isBasketAttached = false;
   }

   //--------------------------------------------------------------------------

   // Use this for initialization
   void Start()
   {
      // Each wheel registers its own vertical swipe recognizer with TouchKit.
      recogniser = new TKSwipeRecognizer( TKSwipeDirection.Vertical );
      recogniser.gestureRecognizedEvent += ReactToSwipe;
      TouchKit.addGestureRecognizer( recogniser );
   }

   // Update is called once per frame
   void Update()
   {
   }

   void OnCollisionEnter( Collision collision )
   {
      // Both physics callbacks only log the other object's name.
      print("Wheel hits collision with " + collision.transform.name );
   }

   void OnTriggerEnter( Collider other )
   {
      print("Wheel hits trigger with " + other.name );
   }

   void OnGUI()
   {
      if( showSwipeRect ) {
         GUI.Box( swipeRect, "wheel");
      }
   }
}
