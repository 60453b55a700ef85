using UnityEngine;

/// <summary>
/// Turns a thumbpad touch into a left or right swipe, which rotates the level-select carousel or,
/// when there is no carousel, sets the flip direction on the tactile controls.
/// </summary>
public class ViveSwipeDetector  : MonoBehaviour
{
	
	bool trackingSwipe = false;
	bool checkSwipe = false;

	// Min angle in degrees between swipe direction and direction vector
	// for two directions to be considered same.
	const float mAngleRange = 30;         

	// Min distance in meters of  a single swipe.
	const float mMinSwipeDist = 0.2f;        

	// Min velocity in meters/seconds  of swipe.
	const float mMinVelocity = 4;        

	// Store start position of swipe.
	Vector2 mStartPosition;

	// Store end position of swipe
	Vector2 endPosition;

	// Store start time of swipe.
	float mSwipeStartTime;

	readonly Vector2 mXAxis = new Vector2(1,0);
	readonly Vector2 mYAxis = new Vector2(0,1);
	

	#region useful object refs
	LevelSelectCarousel lvlSelCarousel;
	bool checkedForLvlSel = false;
	TactileVrControls tactileControls;
	#endregion
	

	#region for optional object calling
	void OnSwipeLeft()
	{
		// The carousel lookup runs at most once. If no carousel exists then, every later swipe
		// goes to the tactile controls.
		if( null == lvlSelCarousel && !checkedForLvlSel )
		{
			checkedForLvlSel = true;
			lvlSelCarousel = FindObjectOfType<LevelSelectCarousel>();
		}

		if( lvlSelCarousel )
		{
			lvlSelCarousel.UiButtonCarouselRotation( false );
		}
		else
		{
			// Unlike the carousel, this lookup is repeated on every swipe until a
			// TactileVrControls is found.
			if( null == tactileControls ) { tactileControls = FindObjectOfType<TactileVrControls>(); }
			if( tactileControls )
			{
				tactileControls.SetFlipDirection( VrHand.Left );
			}
		}
	}

	void OnSwipeRight()
	{
		if( null == lvlSelCarousel && !checkedForLvlSel )
		{
			checkedForLvlSel = true;
			lvlSelCarousel = FindObjectOfType<LevelSelectCarousel>();
		}

		if( lvlSelCarousel )
		{
			lvlSelCarousel.UiButtonCarouselRotation( true );
		}
		else
		{
			if( null == tactileControls ) { tactileControls = FindObjectOfType<TactileVrControls>(); }
			if( tactileControls )
			{
				tactileControls.SetFlipDirection( VrHand.Right );
			}
		}
	}

	void OnSwipeTop()
	{
	}

	void OnSwipeBottom()
	{
	}
	#endregion
	

	// Update is called once per frame
	void Update () 
	{
		// Start point and time are taken on touch. The end point is refreshed each frame while
		// tracking, so on release it holds the last touched position.
		if( Input.GetButtonDown( "GnogVrThumbTouch" ) )
		{
			trackingSwipe = true;
			mStartPosition = new Vector2( Input.GetAxis( "GnogVrThumbpadX" ), Input.GetAxis( "GnogVrThumbpadY" ) );
			endPosition = mStartPosition;
			mSwipeStartTime = Time.time;
		}
		else if ( Input.GetButtonUp( "GnogVrThumbTouch" ) )
		{
			trackingSwipe = false;
			checkSwipe = true;
		}
		else if( trackingSwipe )
		{
			endPosition = new Vector2( Input.GetAxis( "GnogVrThumbpadX" ), Input.GetAxis( "GnogVrThumbpadY" ) );
		}

		if( checkSwipe )
		{
			checkSwipe = false;

			//It's a swipe if it has a certain speed
			float mSwipeEndTime = Time.time;
			float mSwipeTime = mSwipeEndTime - mSwipeStartTime;
			
			Vector2 swipe = endPosition  - mStartPosition;
			float swipeMagnitude = swipe.magnitude;
			// Axes span -1..1, so velocity is in axis units per second. For example, 0.6 in 0.1 s
			// gives 6, which passes the minimum of 4.
			float velocity = swipeMagnitude / mSwipeTime;
			
			if ( velocity > mMinVelocity && swipeMagnitude > mMinSwipeDist) 
			{
				//if the swipe has enough magnitude
				
				//normalizing the 2D vector
				//so that we can compare it with our
				//axis vectors
				swipe.Normalize();
				
				float angleOfSwipe = Vector2.Dot(swipe, mXAxis);
				// For unit vectors the dot product is the cosine, so Acos gives 0..180 degrees
				// from +X. Within 30 of 0 counts as right, and within 30 of 180 as left.
				angleOfSwipe = Mathf.Acos(angleOfSwipe) * Mathf.Rad2Deg;
				
				// Detect left and right swipe
				if(angleOfSwipe < mAngleRange)
				{
					OnSwipeRight();
				}
				else if((180.0f-angleOfSwipe) < mAngleRange)
				{
					OnSwipeLeft();
				}
				else
				{
					// Detect top and bottom swipe
					angleOfSwipe = Vector2.Dot(swipe, mYAxis);
					angleOfSwipe = Mathf.Acos(angleOfSwipe) * Mathf.Rad2Deg;
					
					if(angleOfSwipe < mAngleRange)
					{
						OnSwipeTop();
					}
					else if((180.0f-angleOfSwipe) < mAngleRange)
					{
						OnSwipeBottom();
					}
					else
					{
						// A swipe, but not so much.
					}
				}
			} 
			else 
			{
				// A swipe, but too slow.
			}
		}
	}
}
