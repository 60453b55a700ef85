/*
 * Hides the cursor mesh at start unless startEnabled is set; after that, each press of C toggles
 * its renderer.
 */
using UnityEngine;

public class DebugHideCursor : MonoBehaviour
{
    public bool startEnabled = true;
    
    [SerializeField]
    private MeshRenderer cursorRenderer;
    
    void Start() 
    {
        if (startEnabled) 
        {
            return;
        }
        
        cursorRenderer.enabled = false;
    }
    	
	// Update is called once per frame
	void Update() 
    {
        if (Input.GetKeyDown(KeyCode.C)) 
        {
            cursorRenderer.enabled = !cursorRenderer.enabled;
        }
    }
}
