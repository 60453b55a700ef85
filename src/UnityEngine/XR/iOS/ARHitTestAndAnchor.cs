/*
 * When two or more fingers touch, the start of the first touch is hit-tested against the ARKit
 * session and m_HitTransform is moved to the hit and turned about the vertical axis to face away
 * from the camera. Result types are tried in priority order: horizontal plane, then existing
 * plane, then feature point; only the first result of the first type that returns any is used, and
 * each hit logs its position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.XR.iOS
{
	public class ARHitTestAndAnchor : MonoBehaviour {
		public Transform m_HitTransform;
		
		// Update is called once per frame
		void Update () {
			

			// Needs at least two touches, though only touch 0 is read, and does nothing without a
			// target.
			if (Input.touchCount > 1 && m_HitTransform != null)
			{
				
				var touch = Input.GetTouch(0);
				if (touch.phase == TouchPhase.Began) {
					// Pixels become 0 to 1 viewport coordinates for the hit test; a touch at
					// (540,960) on a 1080 by 1920 screen gives (0.5,0.5).
					var screenPosition = Camera.main.ScreenToViewportPoint (touch.position);
					ARPoint point = new ARPoint {
						x = screenPosition.x,
						y = screenPosition.y
					};
                    
                    // prioritize reults types
                    bool hitPlane = false;
                    
                    List<ARHitTestResult> hitResults = UnityARSessionNativeInterface.GetARSessionNativeInterface().HitTest (point, ARHitTestResultType.ARHitTestResultTypeHorizontalPlane); 
                    if (hitResults.Count > 0) {
                        foreach (var hitResult in hitResults) {
						    Debug.Log ("Got hit!");
						    m_HitTransform.position = UnityARMatrixOps.GetPosition (hitResult.worldTransform);
						    Vector3 v = Camera.main.transform.position - m_HitTransform.position;
						    // Zeroing y keeps the turn to yaw only; -v then points horizontally
						    // from the camera toward the hit.
						    v.y = 0;
						    m_HitTransform.rotation = Quaternion.LookRotation (-v);
						    Debug.Log (string.Format ("x:{0:0.######} y:{1:0.######} z:{2:0.######}", m_HitTransform.position.x, m_HitTransform.position.y, m_HitTransform.position.z));
						    hitPlane = true;
						    break;
					    }
                    }
                    
                    // Later types are still queried after a hit, but hitPlane stops their results
                    // from moving the target.
                    hitResults = UnityARSessionNativeInterface.GetARSessionNativeInterface().HitTest (point, ARHitTestResultType.ARHitTestResultTypeExistingPlane); 
                    if (!hitPlane&&hitResults.Count > 0) {
                        foreach (var hitResult in hitResults) {
						    Debug.Log ("Got hit!");
						    m_HitTransform.position = UnityARMatrixOps.GetPosition (hitResult.worldTransform);
						    Vector3 v = Camera.main.transform.position - m_HitTransform.position;
						    v.y = 0;
						    m_HitTransform.rotation = Quaternion.LookRotation (-v);
						    Debug.Log (string.Format ("x:{0:0.######} y:{1:0.######} z:{2:0.######}", m_HitTransform.position.x, m_HitTransform.position.y, m_HitTransform.position.z));
						    hitPlane = true;
						    break;
					    }
                    }
                    hitResults = UnityARSessionNativeInterface.GetARSessionNativeInterface().HitTest (point, ARHitTestResultType.ARHitTestResultTypeFeaturePoint); 
                    if (!hitPlane&&hitResults.Count > 0) {
                        foreach (var hitResult in hitResults) {
						    Debug.Log ("Got hit!");
						    m_HitTransform.position = UnityARMatrixOps.GetPosition (hitResult.worldTransform);
						    Vector3 v = Camera.main.transform.position - m_HitTransform.position;
						    v.y = 0;
						    m_HitTransform.rotation = Quaternion.LookRotation (-v);
						    Debug.Log (string.Format ("x:{0:0.######} y:{1:0.######} z:{2:0.######}", m_HitTransform.position.x, m_HitTransform.position.y, m_HitTransform.position.z));
						    hitPlane = true;
						    break;
					    }
                    }
                }
			}
		}
	}
}
