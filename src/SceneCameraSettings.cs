/*
 * Keeps per-scene camera values and applies them to a camera when ResetCameraSettings is called.
 * On Awake, if a LevelMaster sits on the same object and the screen is close to 4:3, that level
 * camera's field of view is switched to fov_4_3.
 */
using UnityEngine;

public class SceneCameraSettings : MonoBehaviour
{
    [SerializeField] float fov;
    [SerializeField] float fov_4_3 = 34;
    public Rect rect;
    public StereoTargetEyeMask stereoTargetEye;
    public Camera cam;


    public void ResetCameraSettings()
    {

        print("Resetting camera settings");
        // Falls back to Camera.main when no camera was assigned.
        if (null == cam)
            cam = Camera.main;
        cam.fieldOfView = fov;
        cam.rect = rect;
        cam.stereoTargetEye = stereoTargetEye;
    }

    public void PrintCurrentCameraSettings()
    {
        print("FOV: " + cam.fieldOfView);
        print("Rect: " + cam.rect);
        print("Path: " + cam.renderingPath);
        print("Actual path: " + cam.actualRenderingPath);
        print("Target tex: " + cam.targetTexture);
        print("Target eye: " + cam.stereoTargetEye);
    }

    private void CheckCameraRatio()
    {
        var lm = GetComponent<LevelMaster>();
        if (lm)
        {
            var cam = lm.levelCamera;
            // The float cast avoids integer division; 1024x768 gives 1.3333, a diff of 0 below
            // 0.01, so fov_4_3 is used, while 1920x1080 gives 1.7778, a diff of 0.444, and leaves
            // the FOV unchanged.
            var ratio = Screen.width / ((float)Screen.height);
            var ratio4_3 = 4f / 3;
            var diff = Mathf.Abs(ratio - ratio4_3);

            var threshold = 0.010f;
            if (threshold > diff)
            {
                cam.fieldOfView = fov_4_3;
            }

        }
    }
    private void Awake()
    {
        CheckCameraRatio();
    }
}
