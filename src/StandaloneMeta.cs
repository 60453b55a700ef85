using UnityEngine;

/// <summary>
/// Desktop only. On other platforms it removes itself; otherwise it spawns the GOG Galaxy manager
/// and manages the cursor lock.
/// </summary>
public class StandaloneMeta : MonoBehaviour
{
    [SerializeField] GameObject pfbGogManager;

    // I know, i know. Statics are bad. But in this case I just want to control cursor lock state
    // from anywhere and resume that state when user hasFocus again.
    public PcBuildType pcBuildType = PcBuildType.Unknown;
    /// <summary>
    /// Static record of the wanted lock state, so OnApplicationFocus can restore the lock when the
    /// window regains focus.
    /// </summary>
    static bool b_shouldBeLocked = true;
    public static void LockCursor()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        b_shouldBeLocked = true;
    }
    public static void UnlockCursor()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        b_shouldBeLocked = false;
    }


    // ---------------------------------------------------------------
    void Awake()
    {
        if ( ! Gnog.Utility.IsStandalone() )
        {
            Destroy(  gameObject );
            return;
        }        
        
        Debug.Log("[GNOG] Instantiating GOG Galaxy Manager.");
        var gog = Instantiate(pfbGogManager);
        // Parented so the manager is destroyed along with this object.
        gog.transform.SetParent(transform);
    }
    // ---------------------------------------------------------------
    void Start()
    {
        b_shouldBeLocked = true;
        LockCursor();
    }
    // ---------------------------------------------------------------
    void OnApplicationFocus(bool hasFocus)
    {
        // Only relocks on regaining focus. Losing focus changes nothing here.
        if (hasFocus)
        {
            if (b_shouldBeLocked)
            {
                LockCursor();
            }
        }
    }
}
