/*
 * Loads the cursor scene at level start and attaches the input objects that suit the platform. The
 * level-start handlers check cursorSpawned and skip the mobile title screen before starting the
 * SpawnCursor coroutine. MsgCursorDestroyed clears the flag so the next level start spawns again,
 * and ForceSpawn skips every check. SpawnCursor may first wait for AR anchoring, then loads the
 * additive "Cursor" scene, finds its CursorControls and parents joystick, mouse or touch input
 * objects under it.
 */
using Gnog;
using InControl;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.XR;

public class CursorSpawner : MonoBehaviour
{
    public float vrCursorDepthSmoothTime = 0.5f;

    public GameObject joystickPfb;
    public GameObject mousePfb;
    public GameObject touchPfb;

    GameObject cursorObj;

    GameObject gnogginCursorJoystick, gnogginCursorMouse, gnogginCursorTouch;

    /// <summary>
    /// True from the moment a spawn begins until MsgCursorDestroyed; the parameterless level-start
    /// handler returns early while it is set.
    /// </summary>
    bool cursorSpawned = false;

    void MsgGnogLevelActivated(string levelName)
    {
    }

    void MsgGnogLevelStarts()
    {
        if (cursorSpawned)
        {
            return;
        }

        if (SceneManager.GetSceneByName("titleScreen-mobile") == SceneManager.GetActiveScene())
        {
            return;
        }

        StartCoroutine(SpawnCursor());
    }

    /// <summary>
    /// With menu true, the spawned check is skipped, so a menu level start loads the cursor scene
    /// again even after a cursor was spawned.
    /// </summary>
    void MsgGnogLevelStarts(bool menu)
    {
        if (cursorSpawned && !menu)
        {
            return;
        }

        if (SceneManager.GetSceneByName("titleScreen-mobile") == SceneManager.GetActiveScene())
        {
            return;
        }

        StartCoroutine(SpawnCursor());
    }

    void MsgCursorDestroyed()
    {
        cursorSpawned = false;
        cursorObj = null;
    }

    public void ForceSpawn()
    {
        StartCoroutine(SpawnCursor());
    }

    IEnumerator SpawnCursor()
    {
        PlatformType platformType = Utility.GetPlatformType();

        // prepare for ARKit (wait for anchor system to work before torching the cursor)
        if (! Application.isEditor)
        {
            // Only on a device with ARKit supported and running, this polls every 0.1 s until the
            // anchor manager reports an anchor; in the editor or without an anchor manager there
            // is no wait.
            if (Utility.IsIos() && SingletonMonoBehaviour<IosArMeta>.Instance.IsArKitSupported && SingletonMonoBehaviour<IosArMeta>.Instance.IsArKitRunning)
            {
                UnityEngine.XR.iOS.GnogArAnchorManager anchorMgr = SingletonMonoBehaviour<IosArMeta>.Instance.AnchorManager;

                if (null != anchorMgr)
                {
                    while (! anchorMgr.HasAnchored)
                    {
                        yield return new WaitForSeconds(0.1f);
                    }
                }
            }
        }

        // Set before the scene load, so level-start messages that arrive during the load are
        // ignored.
        cursorSpawned = true;

        AsyncOperation async = SceneManager.LoadSceneAsync("Cursor", LoadSceneMode.Additive);
        // Yielding the AsyncOperation resumes only after the scene has loaded, so FindObjectOfType
        // can see its CursorControls.
        yield return async;
        CursorControls curCtrl = null;
        curCtrl = GameObject.FindObjectOfType <CursorControls>();

        curCtrl.cursorAnimator.SetBool("doIntro", true);
        cursorObj = curCtrl.gameObject;

        // Mobile gets joystick input in VR and touch otherwise, PlayStation always gets joystick,
        // and standalone without VR gets both joystick and mouse; standalone with VR attaches no
        // input object.
        switch (platformType)
        {
            case PlatformType.Mobile:
                if (Utility.GetVrEnabled())
                {
                    SpawnJoystick(cursorObj);
                }
                else
                {
                    SpawnTouch(cursorObj);
                }
                break;

            case PlatformType.PlayStation:
                SpawnJoystick(cursorObj);
                break;

            case PlatformType.Standalone:
                if (Utility.GetVrEnabled())
                {
                }
                else
                {
                    SpawnJoystick(cursorObj);
                    SpawnMouse(cursorObj);
                }
                break;
            default:
                Debug.Log("GNOG: Invalid platform type detected in CursorSpawner: " + Utility.GetPlatformType());
                break;
        }
    }

    void SpawnJoystick(GameObject cursorObj)
    {
        // Reuses a JoystickControls object already in the scene, otherwise instantiates the prefab
        // at the origin; either way it becomes a child of the cursor object.
        JoystickControls joystickInput = GameObject.FindObjectOfType<JoystickControls>();
        if (joystickInput)
        {
            gnogginCursorJoystick = joystickInput.gameObject;
        }
        else
        {
            gnogginCursorJoystick = Instantiate(joystickPfb, Vector3.zero, Quaternion.identity) as GameObject;
        }
        gnogginCursorJoystick.transform.parent = cursorObj.transform;
    }

    void SpawnMouse(GameObject cursorObj)
    {
        // Same reuse-or-instantiate rule as SpawnJoystick, for the mouse prefab.
        MouseControls mouseInput = GameObject.FindObjectOfType<MouseControls>();
        if (mouseInput)
        {
            gnogginCursorMouse = mouseInput.gameObject;
        }
        else
        {
            gnogginCursorMouse = Instantiate(mousePfb, Vector3.zero, Quaternion.identity) as GameObject;
        }
        gnogginCursorMouse.transform.parent = cursorObj.transform;
    }

    void SpawnTouch(GameObject cursorObj)
    {
        // Same reuse-or-instantiate rule, for the touch prefab.
        TouchControl touchInput = GameObject.FindObjectOfType<TouchControl>();
        if (touchInput)
        {
            gnogginCursorTouch = touchInput.gameObject;
        }
        else
        {
            gnogginCursorTouch = Instantiate(touchPfb, Vector3.zero, Quaternion.identity) as GameObject;
        }
        gnogginCursorTouch.transform.parent = cursorObj.transform;
    }

    void Awake()
    {
        // Hooks up the three events that the Msg methods above handle.
        Utility.AddSendMessageComponent(this.gameObject, Events.EvtGnogLevelActivated);
        Utility.AddSendMessageComponent(this.gameObject, Events.EvtGnogLevelStarts);
        Utility.AddSendMessageComponent(this.gameObject, Events.EvtCursorDestroyed);
    }
}
