using UnityEngine;

/// <summary>
/// Generic component to govern an object that has animation capability inside or on it.
/// This component:
/// - Obtains a component that will definitely animate the object it's attached to
/// - Accepts control events
/// </summary>
public class GenericObjectController : MonoBehaviour 
{
    /// <summary>
    /// Holds an animation and a grab point; grabbing that point only logs a message.
    /// </summary>
    public Animation animatedObject;
    public GameObject snappingAffordance;
    
    void MsgGrabbedWidget(GameObject obj) 
    {
        if (obj ==  snappingAffordance) 
        {
            print("grabbed generic object on " + gameObject.name);
        }
    }
    
    void MsgReleasedWidget() 
    {
    }
}
