/*
 * Destroys a configured list of GameObjects when the game runs on a chosen platform, then may
 * remove itself. Either Awake or Start, as chosen by checkDuringFunction, runs CheckSystem once.
 * On mobile, the AR sub-setting decides by whether IosArMeta reports ARKit running.
 */
using System.Collections.Generic;
using Gnog;
using UnityEngine;

public class DestroyObjectsOnPlatform : MonoBehaviour
{
    public enum DesiredState { Awake, Start };
    public enum OnMobile { Both, Standard, AR };

    [SerializeField]
    PlatformType platform;

    [SerializeField]
    OnMobile mobileSetting;

    [SerializeField]
    DesiredState checkDuringFunction;

    [SerializeField]
    List<GameObject> objectsToDestroy = new List<GameObject>();

    [SerializeField]
    Destroyables destroySelfType = Destroyables.Component;

    void CheckSystem()
    {
        switch (platform)
        {
            case PlatformType.Mobile:
                if (Utility.IsMobile())
                {
                    // Both always destroys. AR needs an IosArMeta instance with ARKit running.
                    // Standard covers a missing instance or ARKit not running, so AR and Standard
                    // never both apply.
                    switch (mobileSetting)
                    {
                        case OnMobile.Both:
                            Destroyer();
                            break;

                        case OnMobile.AR:
                            if (null != SingletonMonoBehaviour<IosArMeta>.Instance && SingletonMonoBehaviour<IosArMeta>.Instance.IsArKitRunning)
                            {
                                Destroyer();
                            }
                            break;

                        case OnMobile.Standard:
                            if (null == SingletonMonoBehaviour<IosArMeta>.Instance || !SingletonMonoBehaviour<IosArMeta>.Instance.IsArKitRunning)
                            {
                                Destroyer();
                            }
                            break;
                    }
                }
                break;

            case PlatformType.PlayStation:
                if (Utility.IsPlayStation())
                {
                    Destroyer();
                }
                break;

            case PlatformType.Standalone:
                if (Utility.IsStandalone())
                {
                    Destroyer();
                }
                break;

            default:
                break;
        }

        // Runs whether or not the platform matched, so the component or its GameObject is removed
        // even when nothing was destroyed.
        switch (destroySelfType)
        {
            case Destroyables.Component:
                Destroy(this);
                break;

            case Destroyables.GameObject:
                Destroy(this.gameObject);
                break;

            case Destroyables.None:
                break;
        }
    }

    void Destroyer()
    {
        foreach (GameObject go in objectsToDestroy)
        {
            Destroy(go);
        }
    }

    void Awake()
    {
        // Awake is called even on a disabled component, so the enabled check keeps a disabled one
        // from acting.
        if (enabled)
        {
            if (checkDuringFunction == DesiredState.Awake)
            {
                CheckSystem();
            }
        }
    }

    void Start()
    {
        if (enabled)
        {
            if (checkDuringFunction == DesiredState.Start)
            {
                CheckSystem();
            }
        }
    }
}
