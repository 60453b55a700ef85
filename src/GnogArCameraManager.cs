/*
 * Drives a camera from the ARKit session: before each render it writes the native projection and
 * pose into the camera's local transform and scales the camera's parent by ArScale. The parent
 * acts as a rig, and the ArScale and Rotation setters and PutSceneRootAtThisPoint reposition it
 * around SceneRoot, which Awake takes from an ArSceneSetup recentre point on the same object. The
 * component removes itself in the editor or when ARKit is unsupported; Start also removes it when
 * ARKit is not running, and OnDestroy unhooks the render callback.
 */
using UnityEngine;
using UnityEngine.XR.iOS;

public class GnogArCameraManager : MonoBehaviour 
{
	public Camera m_camera;
	
	private UnityARSessionNativeInterface m_nativeArInterface;
	private Material savedClearMaterial;
	private Vector3 m_sceneRoot=Vector3.zero;
	
	
	[SerializeField]
	private float m_arScale=3.0f;
	private Quaternion m_rotation=Quaternion.identity;
	private Quaternion m_invRotation=Quaternion.identity;
	public Vector3 SceneRoot
    {
        get
        {
            return m_sceneRoot;
        }
        set
        {
            m_sceneRoot = value;
        }
    }
	public float ArScale
	{
		get 
		{ 
			return m_arScale;
		}
		set
		{
			m_arScale=value;
			Transform parent=m_camera.transform.parent;
			
            if (parent)
            {
		         Vector3 rp=parent.InverseTransformPoint(SceneRoot);
		   
		         // Example: SceneRoot (0,0,2) with the parent at the origin, unrotated and
		         // unscaled, gives rp (0,0,2); ArScale 3 yields (0,0,-6)+(0,0,2) = (0,0,-4).
		         parent.localPosition= -rp*ArScale+SceneRoot;
            }
            
            
		}
	}
	public Quaternion Rotation
	{
		get 
		{ 
			return m_rotation;
		}
		set
		{
			
             Transform parent=m_camera.transform.parent;
			
            // Without a parent the new rotation is not even stored, so the getter keeps the old
            // value.
            if (parent)
            {  
                m_rotation=value;
                // The cached inverse is also used by PutSceneRootAtThisPoint.
                m_invRotation=Quaternion.Inverse(Rotation);
                
                Vector3 rp=parent.InverseTransformPoint(SceneRoot);
                
                parent.localPosition=m_invRotation*(-rp*ArScale)+SceneRoot;
                parent.localRotation=m_invRotation;
			
            }
		}
	}
	public void SetSession(UnityARSessionNativeInterface s)
	{
		m_nativeArInterface=s;
    }
    
    
    public void PutSceneRootAtThisPoint(Vector3 point)
    {
      
            Transform parent=m_camera.transform.parent;
            if (parent)
            {
                Vector3 curent = parent.InverseTransformPoint(point-SceneRoot); // the  positon of the point relative to the root trannsformed into its own local space
                
                // Unlike the ArScale and Rotation setters, SceneRoot is not added back here.
                parent.localPosition = m_invRotation * (-curent * ArScale);
            }
      
    }
    
    
    
    
    
    public void SaveArCamSetup()
    {
        SingletonMonoBehaviour<IosArMeta>.Instance.SetArCamTransform(m_camera.transform);
    }
    
    void Awake()
    {
        if(Application.isEditor)
        {
            
            Destroy(this);
            return;
        }
        if(!SingletonMonoBehaviour<IosArMeta>.Instance.IsArKitSupported)
        {
            Destroy(this);
            return;
        }

        ArSceneSetup ars=GetComponent<ArSceneSetup>();
        if(ars)
        {
            // Needs m_arSceneRecentrePoint assigned; ArSceneSetup's own Destroy is deferred to the
            // end of the frame, so its fields are still readable here.
            SceneRoot = ars.m_arSceneRecentrePoint.position;
        }
        
    }
    
	// Use this for initialization
	void Start () 
	{
		if(!SingletonMonoBehaviour<IosArMeta>.Instance||!SingletonMonoBehaviour<IosArMeta>.Instance.IsArKitRunning)
        {
            Destroy(this);
        }
		m_nativeArInterface=UnityARSessionNativeInterface.GetARSessionNativeInterface();
		if (m_camera == null) 
		{
			m_camera = Camera.main;
		}

		// Hooking onBeforeRender applies the pose after Update and LateUpdate, just before the
		// frame is drawn.
		Application.onBeforeRender += OnBeforeRender;
	}

	void OnBeforeRender()
	{
		
			
			m_camera.projectionMatrix = m_nativeArInterface.GetCameraProjection();
            
            UnityEngine.Matrix4x4 matrix = m_nativeArInterface.GetCameraPose();

			m_camera.transform.localPosition= UnityARMatrixOps.GetPosition (matrix);
			m_camera.transform.localRotation= UnityARMatrixOps.GetRotation (matrix);
         
			Transform parent=m_camera.transform.parent;
			
            if (null != parent)
            {
                // Scale is reapplied every frame, so the parent's scale keeps following ArScale.
                parent.localScale = Vector3.one* ArScale;
            }




	}
	
    void OnDestroy()
    {
        Application.onBeforeRender-=OnBeforeRender;
        

    }
}
