/*
 * Debug tool that moves the VR camera rig forward or back with the D-pad and shows its z position.
 * Start takes the main camera's parent and requires it to be named "Camera Root". UpdateText
 * writes to whichever of the UI Text and the TextMesh is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class DbgOffsetVrPositionSetting : MonoBehaviour
{
    [SerializeField]
    Text outText;
    
    [SerializeField]
    TextMesh textMesh;

    Transform xfmCameraRoot;
    VrCameraOffsetPosition offset;

    [SerializeField]
    float moveIncr = 0.05f;

    void UpdateText()
    {
        if (xfmCameraRoot)
        {
            Vector3 pos = xfmCameraRoot.position;
            string str = "VR camera z-pos: " + pos.z;
            if (outText)
            {
                outText.text = str;
            }
            if (textMesh)
            {
                textMesh.text = str;
            }
        }
    }

    void Start()
    {
        Camera cam = Camera.main;
        if (cam)
        {
            xfmCameraRoot = cam.transform.parent;
            // A missing or differently named parent destroys this whole GameObject, so it handles
            // no input.
            if (!xfmCameraRoot || !("Camera Root" == xfmCameraRoot.name))
            {
                Debug.LogWarning("Camera root is not named 'Camera Root' -- that ain't good.");
                Destroy(gameObject);
                return;
            }
        }

        UpdateText();
    }

    void Update()
    {
        if (InputManager.ActiveDevice.DPadUp.WasPressed)
        {
            // Moves along world forward by moveIncr per press: z 0.00 becomes 0.05, and the label
            // is refreshed.
            xfmCameraRoot.position += moveIncr * Vector3.forward;
            UpdateText();
        }
        if (InputManager.ActiveDevice.DPadDown.WasPressed)
        {
            xfmCameraRoot.position -= moveIncr * Vector3.forward;
            UpdateText();
        }
    }
}
