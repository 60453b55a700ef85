using UnityEngine;

/// <summary>
/// Simple class that mimics some inputs from a mouse. Useful for debugging games that are usually controlled differently.
/// </summary>
public class FakeMouseControls : MonoBehaviour 
{
    private CursorControls cursor;
    
    private GenericFacingControls[] facing;
    
	// Use this for initialization
	void Start() 
    {
        cursor = FindObjectOfType<CursorControls>();
        facing = FindObjectsOfType<GenericFacingControls>();
    }
	
	// Update is called once per frame
	void Update () 
    {
        // Without a cursor there is nothing to drive, so the whole object is removed.
        if (null == cursor)
        {
            Destroy(gameObject);
            return;
        }
        
        // shortcut; use the mouse to directly position the cursor
        if (Input.GetMouseButtonDown(0)) 
        {
            var cursorPosition = Vector3.zero;
            // Maps the mouse to -0.5..0.5 around the screen centre; for example, x 960 on a
            // 1920-wide screen gives 0.
            cursorPosition.x = Input.mousePosition.x / Screen.width - 0.5f;
            cursorPosition.y = Input.mousePosition.y / Screen.height - 0.5f;
            cursor.ForceScreenPosition(cursorPosition);
        }
        // and to flip
        else if (Input.GetMouseButtonUp(0)) 
        {
            var normalisedx = Input.mousePosition.x / Screen.width;
            
            // Releasing in the outer tenth of the screen flips every facing object: left edge one
            // way, right edge the other.
            if (0.1f > normalisedx) 
            {
                foreach (var head in facing) 
                {
                    head.Flip(true);
                }
            }
            else if (0.9f < normalisedx) 
            {
                foreach (var head in facing) 
                {
                    head.Flip(false);
                }
            }
            else 
            {
            }
        }
    }
}
