/*
 * Enables one camera of the list at a time, picked by truncating cameraNumber to an index, so 2.7
 * selects index 2. Start disables the rest, and Update switches cameras only when the index
 * changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimateThroughCameras : MonoBehaviour
{
    [SerializeField] private List<Camera> cameraList = new List<Camera>();

    public float cameraNumber;

    private int prev;

    void Start()
    {
        prev = (int) cameraNumber;
        foreach (Camera cam in cameraList)
        {
            cam.enabled = false;
        }

        cameraList[prev].enabled = true;
    }

    void Update()
    {
        int current = (int) cameraNumber;
        if (current != prev)
        {
            cameraList[prev].enabled = false;
            cameraList[current].enabled = true;
        }

        prev = current;
    }
}
