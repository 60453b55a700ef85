using UnityEngine;

public class ArSceneSetup : MonoBehaviour {

   
    
    public Transform m_rootTransform;// for al of the stuff taht was parented under the unityarcameramanager root transform object
	public Transform m_arAnchorPoint;
	public Transform m_arSceneRecentrePoint;

    public Transform m_xfmShiftedCamera; //a camera that is animated from a current start in
    
    [SerializeField]
    private LevelMaster lvlMaster;
    [SerializeField]
    private  bool isArInitScene=false;
    
    public GameObject[] enableObjectsOnAutoAnchor;
    public GameObject[] disableObjectsOnAutoAnchor;
    
    private bool setupDone=false;


   

    void Awake()
    {
        // Only this component goes, so the AR camera manager beside it stays. Unity defers Destroy
        // to the end of the frame, so other components' Awake on this object can still read these
        // fields.
        Destroy(this);
    }
    
}
