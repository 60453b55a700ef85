/*
 * On Start, acts by platform type: nothing on Standalone, the iOS setup method on Mobile, and on
 * PlayStation the component destroys itself. Other types fall through.
 */
using UnityEngine;

public class GnogAnalytics : SingletonMonoBehaviour<GnogAnalytics>
{
    private void IosSetupFirebase()
    {
    }

    void Start()
    {
        switch (Gnog.Utility.GetPlatformType())
        {
            case PlatformType.Standalone:
                break;
            case PlatformType.Mobile:
                IosSetupFirebase();
                break;
            case PlatformType.PlayStation:
                Destroy(this);
                return;
        }
    }
}
