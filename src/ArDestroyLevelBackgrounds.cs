/*
 * On Awake, destroys each listed object only when the IosArMeta singleton reports ARKit both
 * supported and running, then removes this component in either case.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArDestroyLevelBackgrounds : MonoBehaviour {

    [SerializeField]
    private List<GameObject> objectsToDestroy=new List<GameObject>();
    // Use this for initialization
    void Awake () {
		
		if(SingletonMonoBehaviour<IosArMeta>.Instance.IsArKitSupported&& SingletonMonoBehaviour<IosArMeta>.Instance.IsArKitRunning)
        {
            foreach(GameObject d in objectsToDestroy)
            {
                Destroy(d);
            }
        }
        Destroy(this);
	}
	
	
}
