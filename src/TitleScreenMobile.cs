using UnityEngine;

/// <summary>
/// The mobile title screen. While one is in play, RestartAfterInactivity does not restart the game.
/// </summary>
public class TitleScreenMobile : MonoBehaviour
{
}
