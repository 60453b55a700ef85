/*
 * Keeps one prefab instance per ARKit plane anchor. The constructor takes the plane prefab from
 * the scene's IosArMeta and subscribes to the session's anchor added, updated and removed events.
 * Added and updated anchors become a bounded plane that creates or moves the instance for that
 * anchor id, and removed anchors destroy it. Both dictionaries are keyed by anchor id and change
 * together. Being a plain class, it unsubscribes only when Destroy is called.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
namespace UnityEngine.XR.iOS
{
    public class GnogArAnchorManager 
	{

		public bool anchorOnce=false;

        /// <summary>
        /// Layer given to every collider in each new plane instance.
        /// </summary>
        public int planeLayer;
		
		private GameObject m_PlanePrefab;
		private Dictionary<string, ARPlaneAnchorGameObject> planeAnchorMap;
	    private Dictionary<string,GameObject> m_Planes= new Dictionary<string,GameObject>();
		public float minPlaneSize=-1;
		bool m_hasAnchored = false;
		
		
        

		public GnogArAnchorManager()
		{
			// Without an IosArMeta the prefab stays null, and added or updated anchors create
			// nothing.
			IosArMeta meta = GameObject.FindObjectOfType<IosArMeta>();
			if (meta) 
			{
				m_PlanePrefab = meta.ArPlanePrefab;
			}
			
			
            planeAnchorMap = new Dictionary<string, ARPlaneAnchorGameObject>();

			
            UnityARSessionNativeInterface.ARAnchorAddedEvent += PlaneAddedHandler;
			UnityARSessionNativeInterface.ARAnchorUpdatedEvent += PlaneUpdatedHandler;
			UnityARSessionNativeInterface.ARAnchorRemovedEvent += PlaneRemovedHandler;
			
		}
		
		
		
		
		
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
        // return the postion offset from true for a given anchor, but do y by geometry, don't attempt to be intelligent
        private Vector3 GetArPlaneCentre(ARPlaneAnchorGameObject anchorObj)
        {
            // The anchor centre is added with z negated, the same way GetWorldPosition does it.
            return anchorObj.gameObject.transform.position+new Vector3(anchorObj.planeAnchor.center.x,anchorObj.planeAnchor.center.y,-anchorObj.planeAnchor.center.z);
		}
		
		
		public List<ARPlaneAnchorGameObject> GetCurrentPlaneAnchors()
		{
			
			return planeAnchorMap.Values.ToList();
		}

		public Vector3 GetArCentre()
		{
		//The first plane should be the floor, SO GO OFF THAT
		var arp=planeAnchorMap.ElementAt(0).Value;
		// Takes the first stored plane; ElementAt throws when the map is empty.
		return GetArPlaneCentre(arp);
		}
		
		public void HideAllVisiblePlanes() 
		{
			foreach (string id  in planeAnchorMap.Keys)
			{
				// Instances are only deactivated and stay in the maps; later updates still move
				// them but never reactivate them.
				if(planeAnchorMap[id]!=null)
				{
					planeAnchorMap[id].gameObject.SetActive(false);
				}
				

			}
			
		}
		public void RemoveAllPlanesAndStartOver() 
		{
			// Event subscriptions remain, so the next added or updated anchor rebuilds a plane and
			// sets HasAnchored again.
			HasAnchored=false;
			DestroyStuff();
		}

		private void DestroyStuff()
		{
			// Iterates a copied list, then clears both maps once every instance is queued for
			// destruction.
			foreach (ARPlaneAnchorGameObject arp in GetCurrentPlaneAnchors())
			{
				
				
                GameObject.Destroy(arp.gameObject);

			}
			planeAnchorMap.Clear();
			m_Planes.Clear();
			
		}
		
		
		
		
		 Vector3 GetWorldPosition(ARPlaneAnchor arPlaneAnchor)
        {
            // The world centre is the anchor transform's position plus its centre offset with z
            // negated; a centre of (1,0,2) adds (1,0,-2).
            return UnityARMatrixOps.GetPosition(arPlaneAnchor.transform)+new Vector3(arPlaneAnchor.center.x,arPlaneAnchor.center.y,-arPlaneAnchor.center.z);
        }
        
		
		UnityARInterface.BoundedPlane GetBoundedPlane(ARPlaneAnchor arPlaneAnchor)
        {
            // Extents keep the plane's x and z sizes and drop the vertical y.
            return new UnityARInterface.BoundedPlane()
            {
				id = arPlaneAnchor.identifier,
            	center = GetWorldPosition (arPlaneAnchor),
            	rotation = UnityARMatrixOps.GetRotation (arPlaneAnchor.transform),
            	extents = new Vector2 (arPlaneAnchor.extent.x, arPlaneAnchor.extent.z),
            };
        }
		
		
		 protected virtual void CreateOrUpdateGameObject(UnityARInterface.BoundedPlane plane)
        {
            GameObject go;
            if (!m_Planes.TryGetValue(plane.id, out go))
            {
				// Instances share the main camera's parent, which GnogArCameraManager scales when
				// its camera is the main one, so plane coordinates match the camera's pose space.
				go =  GameObject.Instantiate(m_PlanePrefab, Camera.main.transform.parent);
                 Collider[] colliders= go.GetComponentsInChildren<Collider>();
                foreach(Collider c in colliders)
                {
                    c.gameObject.layer=planeLayer;
                }
                m_Planes.Add(plane.id, go);
                // The object sits on the plane's centre already, so its anchor's centre offset stays zero.
                planeAnchorMap.Add(plane.id, new ARPlaneAnchorGameObject { gameObject = go });
            }
            // Set by every add or update that reaches here.
            HasAnchored=true;
            
            
            // the object should already be a child of the session container
            if (null != go && null != go.transform)
            {
                go.transform.localPosition = plane.center;
			    go.transform.localRotation = plane.rotation;
                // Extents become the x and z scale with y left at 1; extents (2,1.5) give scale
                // (2,1,1.5).
                go.transform.localScale = new Vector3(plane.extents.x, 1f, plane.extents.y);
            }
        }
		
		protected virtual void PlaneAddedHandler(ARPlaneAnchor arPlaneAnchor)
		{
			var boundedPlane = GetBoundedPlane(arPlaneAnchor);
			if (m_PlanePrefab) 
			{
				CreateOrUpdateGameObject (boundedPlane);
			}
		}
		
		protected virtual void PlaneUpdatedHandler(ARPlaneAnchor arPlaneAnchor)
		{
			var boundedPlane = GetBoundedPlane(arPlaneAnchor);
			
			if (m_PlanePrefab) 
			{
				CreateOrUpdateGameObject (boundedPlane);
			}
        }
		
        protected virtual void PlaneRemovedHandler(ARPlaneAnchor arPlaneAnchor)
        {
            var boundedPlane = GetBoundedPlane(arPlaneAnchor);
            
            GameObject plane;
            // Anchors without an instance, such as those seen while the prefab was missing, are
            // ignored.
            if (m_Planes.TryGetValue (boundedPlane.id, out plane)) 
			{
				GameObject.Destroy (plane);
				m_Planes.Remove (boundedPlane.id);
				planeAnchorMap.Remove (boundedPlane.id);
			}
        }
		
        
        
		public void Destroy()
		{
			// Destroys the instances before unhooking the three session events.
			DestroyStuff();
			UnityARSessionNativeInterface.ARAnchorAddedEvent -= PlaneAddedHandler;
			UnityARSessionNativeInterface.ARAnchorUpdatedEvent -= PlaneUpdatedHandler;
			UnityARSessionNativeInterface.ARAnchorRemovedEvent -= PlaneRemovedHandler;
		}
		
    }
}
