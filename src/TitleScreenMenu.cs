using UnityEngine;

/// <summary>
/// The title screen's menu; its being there tells the VR hands they are on a menu. So far only
/// what the cursor's build needs.
/// </summary>
public class TitleScreenMenu : MonoBehaviour
{
}
