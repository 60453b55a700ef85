using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Starter : MonoBehaviour
{



    // ----------------------------------------------------------------------
    // ----------------------------------------------------------------------
    [SerializeField]
    private GameObject pfbMeta;
    private GameObject objMeta;

    IEnumerator Start()
    {
		// The title doesn't have a Meta so we should instantiate one. 
		// Otherwise subsequent scenes already have the Meta instantiated,
		// referenced via GlobalCache. 
		// Rinse and repeat for other managers below.
		Meta metaScript = GameObject.FindObjectOfType<Meta>(); 
		if ( metaScript )
			objMeta = metaScript.gameObject;
		else
			objMeta = Object.Instantiate(pfbMeta, Vector3.zero, Quaternion.identity);


		InControl.InControlManager inControlScript = objMeta.GetComponentInChildren<InControl.InControlManager>();
		if (inControlScript)	
		{
			// Waits until InControl's manager is active before leaving, so the next scene does not
			// read input before it is set up.
			while ( ! inControlScript.isActiveAndEnabled )
				yield return null;
		}

		// All set, go to the next scene.
        var currentScene = gameObject.scene;
        // The scene to start must come directly after this boot scene in the build order.
        SceneManager.LoadScene(currentScene.buildIndex + 1);

    }
}
