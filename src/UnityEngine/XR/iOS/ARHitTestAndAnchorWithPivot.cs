/*
 * Places m_Target in the AR world by moving and turning m_Pivot. AttemptAutoAnchor handles ARKit
 * anchor updates and, for the first plane anchor large enough, sets the pivot to that plane's
 * position and faces it away from the camera horizontally, with m_Target briefly parented under
 * the pivot so it follows, then returned to its old parent. Anchoring then toggles the listed
 * objects and sets HasAnchored, which stops further auto anchoring. In debug builds, once isReady
 * is set, a multi-touch re-places the pivot by hit test.
 */
using System.Collections.Generic;
using UnityEngine;


namespace UnityEngine.XR.iOS
{
	public class ARHitTestAndAnchorWithPivot : MonoBehaviour {
		public Transform m_Target;
		public Transform m_Pivot;
        public Transform m_RotationPivot;
        
        /// <summary>
        /// Update does nothing until something sets this flag.
        /// </summary>
        public bool isReady=false;
        
        private bool checkedForPreviousAnchor = false;
        public bool applyRotation=true;
        
        public GameObject[] enableObjectsOnAutoAnchor;
        public GameObject[] disableObjectsOnAutoAnchor;
        
        private UnityARAnchorManager anchorManager;
        
        private bool isDebugBuild=false;
        
        bool m_hasAnchored = false;
		public bool HasAnchored //don't allow locking, once we have set an anchor do not change it as it would mess up alignment correctionto player's environment
		{
			get
			{
				return m_hasAnchored;
			}
			
			private set
			{
				m_hasAnchored = value;
			}
		}
		
        void SwapItemsAfterAnchorIsComplete()
        {
            if(enableObjectsOnAutoAnchor!=null&&enableObjectsOnAutoAnchor.Length>0)
            {
                for(int i=0;i<enableObjectsOnAutoAnchor.Length;i++)
                {
                    enableObjectsOnAutoAnchor[i].SetActive(true);
                }
            }
            if(disableObjectsOnAutoAnchor!=null&&disableObjectsOnAutoAnchor.Length>0)
            {
                for(int i=0;i<disableObjectsOnAutoAnchor.Length;i++)
                {
                    disableObjectsOnAutoAnchor[i].SetActive(false);
                }
            }
        }
        public void AttemptAutoAnchor(ARPlaneAnchor arPlaneAnchor)
        {
			if (HasAnchored)
				return;

			// The extent is squared, so (0.5,0,0.5) gives 0.5 and passes while (0.3,0,0.3) gives
			// 0.18 and is rejected.
			if (arPlaneAnchor.extent.sqrMagnitude < .3f)
				return; // too small a position
			
			
			//this is a hack, there should be a better way to do this but its possible that the foundation of the AR planes change
			//the easiest way around this is to use my AR manager to access the the latest plane IF its different
			//there is a possibility not something i've seen happen yet that you could attach to a previus plane that is
			//in a different spot
			
			Vector3 pivotRecalculatedPoint= arPlaneAnchor.center;
			
			// The default is the anchor's centre offset; a plane object in anchorManager with the
			// same identifier replaces it with that object's world position, the last match
			// winning.
			var currentarplanes= anchorManager.GetCurrentPlaneAnchors();
			
			foreach(ARPlaneAnchorGameObject arpobj in currentarplanes)
			{
				if(arpobj.planeAnchor.identifier == arPlaneAnchor.identifier)
				{
					pivotRecalculatedPoint = arpobj.gameObject.transform.position;
				}
			}
			
			//Mover up movethe prent of he hing youre attachig to not the thing,osE YOU GET WEIRD THIGS ahppenings (like an angke ofset for postioning)
			var prev=m_Target.parent;
			// SetParent keeps the world pose, so moving and turning the pivot now carries the
			// target with it.
			m_Target.SetParent(m_Pivot);
			
            m_Pivot.position = pivotRecalculatedPoint;
            Vector3 v = Camera.main.transform.position - m_Pivot.position;
            v.y = 0;
            
            var rotonly = Quaternion.LookRotation(-v);
            // With a rotation pivot set, only it turns while the target is attached; otherwise the
            // pivot itself turns.
            if(applyRotation)
            {
                if(m_RotationPivot)
                {
                    m_RotationPivot.rotation=rotonly;
                }
                else
                {
                    m_Pivot.rotation=rotonly;
                }
            }
			
			// Restoring the old parent keeps the target's new world pose and detaches it from
			// later pivot changes.
			m_Target.parent=prev;
			
			// The pivot is turned to match only after the target has left it, so this turn does
			// not move the target.
			if(applyRotation&&m_RotationPivot)
			{
				m_Pivot.rotation=rotonly;
			}
            
			//MUST BE LAST
			SwapItemsAfterAnchorIsComplete();
			// From here on the early return above blocks every later anchor update.
			HasAnchored = true;
        }

		/// <summary>
		/// Re-places the pivot from a new touch, trying existing planes, then horizontal planes,
		/// then feature points, and using the first result found. Only the existing-plane branch
		/// honours m_RotationPivot and sets HasAnchored; the other two turn m_Pivot directly, and
		/// none toggles the listed objects.
		/// </summary>
		void DebugAnchorRecheck()
		{
			// Update calls this only when two or more touches exist, so touch 0 is present.
			var touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began) {
			
				
				var screenPosition = Camera.main.ScreenToViewportPoint (touch.position);
				ARPoint point = new ARPoint {
					x = screenPosition.x,
					y = screenPosition.y
				};
				
				// prioritize reults types
                
                bool hitPlane = false;
                List<ARHitTestResult> hitResults = UnityARSessionNativeInterface.GetARSessionNativeInterface().HitTest (point, ARHitTestResultType.ARHitTestResultTypeExistingPlane); 
                if (hitResults.Count > 0) {
                    foreach (var hitResult in hitResults) {
                        var prev = m_Target.parent;
						m_Target.parent=m_Pivot;
                        m_Pivot.position = UnityARMatrixOps.GetPosition (hitResult.worldTransform);
                        Vector3 v = Camera.main.transform.position - m_Pivot.position;
                        v.y = 0;
                        
                        if(m_RotationPivot!=null)
						{
							m_RotationPivot.rotation                   = Quaternion.LookRotation (-v);
						}
						else
						{
							m_Pivot.rotation                   = Quaternion.LookRotation (-v);
						}
						m_Target.parent=prev;
						
						if(m_RotationPivot!=null)
						{
							m_Pivot.rotation   = Quaternion.LookRotation (-v);
						}
                        hitPlane = true;
                        HasAnchored=true;
                        break;
                    }
                }
                
                hitResults = UnityARSessionNativeInterface.GetARSessionNativeInterface().HitTest (point, ARHitTestResultType.ARHitTestResultTypeHorizontalPlane); 
                if (!hitPlane&&hitResults.Count > 0) {
                    foreach (var hitResult in hitResults) {
                        var prev = m_Target.parent;
						m_Target.parent=m_Pivot;
                        m_Pivot.position = UnityARMatrixOps.GetPosition (hitResult.worldTransform);
                        Vector3 v = Camera.main.transform.position - m_Pivot.position;
                        v.y = 0;
                        m_Pivot.rotation                   = Quaternion.LookRotation (-v);
						m_Target.parent=prev;
                        hitPlane = true;
                        break;
                    }
                }
                hitResults = UnityARSessionNativeInterface.GetARSessionNativeInterface().HitTest (point, ARHitTestResultType.ARHitTestResultTypeFeaturePoint); 
                if (!hitPlane&&hitResults.Count > 0) {
                    foreach (var hitResult in hitResults) {
                        var prev = m_Target.parent;
						m_Target.parent=m_Pivot;
                        m_Pivot.position = UnityARMatrixOps.GetPosition (hitResult.worldTransform);
                        Vector3 v = Camera.main.transform.position - m_Pivot.position;
                        v.y = 0;
                        m_Pivot.rotation                   = Quaternion.LookRotation (-v);
						m_Target.parent=prev;
                        hitPlane = true;
                        break;
                    }
                }
                
            }
		}
		
        // Use this for initialization

        void Awake()
        {
            UnityARSessionNativeInterface.ARAnchorUpdatedEvent+=AttemptAutoAnchor;
            // Sets the shared flag that ArDestroyLevelBackgrounds and GnogArCameraManager read to
            // decide whether ARKit is running.
            SingletonMonoBehaviour<IosArMeta>.Instance.IsArKitRunning=true;
        }
        void OnDestroy()
        {
            // Unsubscribing stops the static session event from calling a destroyed component.
            UnityARSessionNativeInterface.ARAnchorUpdatedEvent-=AttemptAutoAnchor;
            if(anchorManager!=null)
                anchorManager.Destroy();
        }
		void Start () {
			// Creates the plane tracker whose plane objects AttemptAutoAnchor looks up by anchor
			// identifier.
			anchorManager = new UnityARAnchorManager();
            
		    if(GnogDebug.Instance.DEBUG_IS_DEBUG_BUILD)
		    {
		        isDebugBuild=true;
		    }
            if(!checkedForPreviousAnchor)
            {
                checkedForPreviousAnchor = true;
            }
			
        }
		
		// Update is called once per frame
		void Update () {
			if(!isReady)
            {
                return;
            }
            //PATCH DEBUG CODE
			if (isDebugBuild&&Input.touchCount > 1 && m_Target != null&&m_Pivot!=null)
			{
				DebugAnchorRecheck();
			}
		}
	}
}
