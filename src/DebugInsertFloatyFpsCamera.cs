/*
 * Debug switch that swaps the scene camera for a free-flying first-person camera and then tunes
 * its movement. The Insert key calls InsertFpsCamera, which sets fpsCtrl. From then on, Update
 * stops listening for Insert and maps the D-pad or arrow keys to walk speed and look smoothing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using InControl;

public class DebugInsertFloatyFpsCamera : MonoBehaviour
{
#pragma warning disable 0649
    public GameObject pfbFloatyCam;
#pragma warning restore 0649

    UnityStandardAssets.Characters.FirstPerson.GnogPersonController fpsCtrl;

    void InsertFpsCamera()
    {
        Destroy(Camera.main.gameObject);
        // The new camera is placed one unit behind the origin; the cursor controller, every
        // GnogJoystickWiggle and every Collider found are then destroyed.
        GameObject fpsCamGo = GameObject.Instantiate(pfbFloatyCam, -1 * Vector3.forward, Quaternion.identity) as GameObject;
        fpsCtrl = fpsCamGo.GetComponent<UnityStandardAssets.Characters.FirstPerson.GnogPersonController>();

        CursorControls cs = GameObject.FindObjectOfType<CursorControls>();
        Destroy(cs);

        List<GnogJoystickWiggle> wiggleList = new List<GnogJoystickWiggle>(GameObject.FindObjectsOfType<GnogJoystickWiggle>());
        foreach (GnogJoystickWiggle wiggle in wiggleList)
        {
            Destroy(wiggle);
        }

        List<Collider> colliderList = new List<Collider>(GameObject.FindObjectsOfType<Collider>());
        foreach (Collider c in colliderList)
        {
            Destroy(c);
        }        
    }

    void Start()
    {
        if (!enabled)
        {
            Destroy(this);
            return;
        }

        GnogDebug debug = GameObject.FindObjectOfType<GnogDebug>();

        // With no GnogDebug in the scene the component stays; with one, it survives only in a
        // debug build.
        if (debug)
        {
            if (!debug.DEBUG_IS_DEBUG_BUILD)
            {
                Destroy(this);
            }
        }
    }

    void Update()
    {
        if (null == fpsCtrl)
        {
            if (Input.GetKeyDown(KeyCode.Insert))
            {
                InsertFpsCamera();
            }
        }
        else
        {
            if (InputManager.ActiveDevice.DPadUp.WasPressed || Input.GetKeyDown(KeyCode.UpArrow))
            {
                // Walk speed steps by 0.1 within 0 to 5, so 4.95 becomes 5.0; look smoothing below
                // steps by 0.1 but never goes below 0.1.
                fpsCtrl.m_WalkSpeed = Mathf.Clamp(fpsCtrl.m_WalkSpeed + 0.1f, 0.0f, 5.0f);
            }
            else if (InputManager.ActiveDevice.DPadDown.WasPressed || Input.GetKeyDown(KeyCode.DownArrow))
            {
                fpsCtrl.m_WalkSpeed = Mathf.Clamp(fpsCtrl.m_WalkSpeed - 0.1f, 0.0f, 5.0f);
            }
            else if (InputManager.ActiveDevice.DPadLeft.WasPressed || Input.GetKeyDown(KeyCode.LeftArrow))
            {
                fpsCtrl.m_MouseLook.smoothTime = Mathf.Clamp(fpsCtrl.m_MouseLook.smoothTime - 0.1f, 0.1f, 5.0f);
            }
            else if (InputManager.ActiveDevice.DPadRight.WasPressed || Input.GetKeyDown(KeyCode.RightArrow))
            {
                fpsCtrl.m_MouseLook.smoothTime = Mathf.Clamp(fpsCtrl.m_MouseLook.smoothTime + 0.1f, 0.1f, 5.0f);
            }
        }
    }
}
