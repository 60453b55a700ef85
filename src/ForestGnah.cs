/*
 * Sets up touch input for the forest scene and runs the player's own puzzle pieces. A tap is
 * raycast first against the player's objects (two eye triggers and two plugs), then against
 * everything else for the avatar; a tap that hits nothing is sent to the avatar as a walk. Each
 * eye opens a timed trap that lowers the plant pot, and both traps share one looping clock sound
 * that stays until neither trap is open. A long press on the basket drags it with the pointer
 * until release, or until it touches the mouth trigger and is marked eaten.
 */
using UnityEngine;
using System.Collections;

public class ForestGnah : MonoBehaviour
{
   public LayerMask playerInteractableMask;
   public LayerMask avatarInteractableMask;
   public LayerMask avatarPickupMask;

   public bool startBasketOnShelf = true;
   public float trapOpenTime = 5.0f;
   public float rotationTime;

   bool blockingInput = false;

   /// <summary>
   /// Local positions of the pot at its middle and bottom levels.
   /// </summary>
   private Vector3 plantMidPos = new Vector3(0.0f, 84.9f, -5.883657f);
   private Vector3 plantBotPos = new Vector3(0.0f, 36.65042f, -5.883657f);

   public GameObject gnahRootObj;
   public ForestAvatar avatar;
   private GameObject avatarObj;
   public Fg01EyeComputer ltComputer;
   public Fg01EyeComputer rtComputer;
   public GameObject leftEyeTrigger;
   public GameObject rightEyeTrigger;
   public AudioClip clockSound;

   private bool topTrapDown;
   private bool bottomTrapDown;
   private GameObject clockPlayer;
   private float clockEndTime;
   public GameObject plantPotObj;

   // 0 top, 1 mid, 2 bottom
   private int plantPos;

   public GameObject bottomLeftPlug;
   public GameObject topRightPlug;

   public GameObject mouthOpenTriggerObj;

   public GameObject basketObj;
   public GameObject basketStartPosObj;

   private bool movingBasket;
   private bool basketEaten = false;

   //--------------------------------------------------------------------------
   // initialization
   //--------------------------------------------------------------------------

   void SetupInputs()
   {
      TKTapRecognizer singleTap = new TKTapRecognizer();
      singleTap.gestureRecognizedEvent += ( r ) => { ProcessTap(r); };
      TouchKit.addGestureRecognizer( singleTap );

      TKLongPressRecognizer longPress = new TKLongPressRecognizer();
      // A press held for 0.25 seconds counts as a long press.
      longPress.minimumPressDuration = 0.25f;
      longPress.gestureRecognizedEvent += ( r ) => {
         TryBasketPickup(r);
      };
      TouchKit.addGestureRecognizer( longPress );

      TKSwipeRecognizer swipeVertical = new TKSwipeRecognizer( TKSwipeDirection.Vertical );
      swipeVertical.gestureRecognizedEvent += ( r ) => {

      };
      TouchKit.addGestureRecognizer( swipeVertical );
   }

   void GetSceneElements()
   {
      // avatar must be assigned in the inspector, since Start reads avatar.gameObject before this
      // runs and this only reads the same component back.
      avatar = avatarObj.GetComponent<ForestAvatar>();
      if( null == avatar ) {
         Debug.LogError("Player cannot find avatar!");
         return;
      }
   }

   //--------------------------------------------------------------------------
   // input handling
   //--------------------------------------------------------------------------

   void ProcessTap( TKTapRecognizer r )
   {
      Ray ray = Camera.main.ScreenPointToRay( r.touchLocation() );
      RaycastHit hit;

      // The player's own objects (eyes and plugs) come first; any other hit is the avatar's to sort
      // by layer, and a tap on nothing is a walk.
      if( Physics.Raycast( ray, out hit, Mathf.Infinity, playerInteractableMask ) ) {
         ProcessTapOnFrontObject( r, hit );
      }
      else if( Physics.Raycast( ray, out hit ) ) {
         avatar.ProcessTapOnObject( r, hit );
      }
      else {
         avatar.ProcessTapOnNothing( r );
      }
   }

   void ProcessTapOnFrontObject( TKTapRecognizer r, RaycastHit hit )
   {
      if( blockingInput ) {
         return;
      }

      if( leftEyeTrigger == hit.transform.gameObject ) {
         // These SendMessage calls have no DontRequireReceiver option, so each target needs a
         // PlayerInteracts handler or Unity logs an error.
         leftEyeTrigger.SendMessage( "PlayerInteracts" );
         StartCoroutine( DropTopTrap() );
      }
      else if( rightEyeTrigger == hit.transform.gameObject ) {
         rightEyeTrigger.SendMessage( "PlayerInteracts" );
         StartCoroutine( DropBottomTrap() );
      }
      else if( bottomLeftPlug == hit.transform.gameObject ) {
         bottomLeftPlug.SendMessage( "PlayerInteracts" );
      }
      else if( topRightPlug == hit.transform.gameObject ) {
         topRightPlug.SendMessage( "PlayerInteracts" );
      }
      else {
      }
   }

   //--------------------------------------------------------------------------

   IEnumerator DropTopTrap()
   {
      // A trap already open runs out its own time.
      if( topTrapDown ) {
         yield break;
      }
      topTrapDown = true;

      if( null == clockPlayer ) {
         SpawnTrapAudio();
      }

      // The pot moves only from the top: to the bottom if the bottom trap is already open,
      // otherwise to the middle. No method in this class raises plantPos back up.
      if( 0 == plantPos ) {
         if( bottomTrapDown ) {
            plantPos = 2;
            plantPotObj.transform.localPosition = plantBotPos;
         } else {
            plantPos = 1;
            plantPotObj.transform.localPosition = plantMidPos;
         }
      }


      // Each trap closes on its own after trapOpenTime, and the clock is removed only when the
      // closing trap leaves neither trap open. Example with trapOpenTime 5: the top opens at 0 and
      // the bottom at 3. The top closes at 5 with the clock still playing, and the bottom closes
      // at 8 and removes it.
      yield return new WaitForSeconds( trapOpenTime );

      topTrapDown = false;

      if( !bottomTrapDown ) {
         Destroy( clockPlayer );
      }
   }

   IEnumerator DropBottomTrap()
   {
      if( bottomTrapDown ) {
         yield break;
      }
      bottomTrapDown = true;

      if( null == clockPlayer ) {
         SpawnTrapAudio();
      }

      // The bottom trap lowers the pot only from the middle, so opening it first leaves a top pot
      // in place until the top trap opens.
      if( 1 == plantPos ) {
         plantPos = 2;
         plantPotObj.transform.localPosition = plantBotPos;
      }

      yield return new WaitForSeconds( trapOpenTime );

      bottomTrapDown = false;

      if( !topTrapDown ) {
         Destroy( clockPlayer );
      }
   }

   void SpawnTrapAudio()
   {
      // The null checks before each call keep this to one clock source at a time.
      clockPlayer = new GameObject("clock audio");
      AudioSource audioSrc = clockPlayer.AddComponent<AudioSource>();
      audioSrc.clip = clockSound;
      audioSrc.loop = true;
      audioSrc.Play();
   }

   //--------------------------------------------------------------------------

   /// <summary>
   /// A long press on the basket, until it is eaten, makes it follow the finger (see Update).
   /// </summary>
   void TryBasketPickup( TKLongPressRecognizer r )
   {
      RaycastHit hit;
      if( !basketEaten
          && Physics.Raycast( Camera.main.ScreenPointToRay( r.touchLocation() ), out hit, Mathf.Infinity, avatarPickupMask )
          && basketObj == hit.transform.gameObject ) {
         movingBasket = true;
      }
   }

   void DropBasket()
   {
      movingBasket = false;
   }

   //--------------------------------------------------------------------------
   // update methods
   //--------------------------------------------------------------------------

   void Start()
   {
      // Set before GetSceneElements, which reads the component back from it.
      avatarObj = avatar.gameObject;

      SetupInputs();
      GetSceneElements();

      // When off, the basket keeps its position in the scene.
      if( startBasketOnShelf ) {
         basketObj.transform.position = basketStartPosObj.transform.position;
      }
   }

   void Update()
   {
      if( movingBasket ) {
         // The pointer's world point supplies x and y, and z is pinned to -100.
         Vector3 screenPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
         screenPos.z = -100.0f;
         basketObj.transform.position = screenPos;

         if( Input.GetMouseButtonUp(0) ) {
            DropBasket();
         }

         // Overlap with the mouth trigger's bounds ends the drag and sets basketEaten, after which
         // TryBasketPickup never starts another drag.
         if( basketObj.GetComponent<Collider>().bounds.Intersects(mouthOpenTriggerObj.GetComponent<Collider>().bounds ) ) {
            basketEaten = true;
            DropBasket();
         }
      }
   }
}
