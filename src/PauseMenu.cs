using UnityEngine;

/// <summary>
/// The standard pause menu, in the scene "pauseMenu-standard" that PauseMenuBase loads; its being
/// there tells the VR hands they are on a menu. So far only what the cursor's build needs.
/// </summary>
public class PauseMenu : MonoBehaviour
{
}
