/*
 * Wraps Destroy in a public method so a caller can remove any given GameObject.
 */
using UnityEngine;

public class AnimationDestroyObject : MonoBehaviour {
   
    public void DestroyObject(GameObject obj)
    {
        Destroy(obj);
    }
  
}
