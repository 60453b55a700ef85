/*
 * Copies the colour field to a camera's background every frame, in edit mode too; the camera is
 * the assigned one, else this object's, else Camera.main.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimateCameraBackground : MonoBehaviour
{
    public new Camera camera;
    public Color colour = new Color(1, 1, 1, 0);

    void Start()
    {
        if (null == camera)
        {
            camera = gameObject.GetComponent<Camera>();
            if (null == camera)
            {
                camera = Camera.main;
            }
        }
    }

    void Update()
    {
        // update the colour
        if (null != camera)
        {
            camera.backgroundColor = colour;
        }
    }
}
