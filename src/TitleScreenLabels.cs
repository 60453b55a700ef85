/*
 * Holds a title screen label string, plus a flag and text for an in-development notice.
 */
using UnityEngine;

public class TitleScreenLabels : MonoBehaviour
{
    public bool titleInDev;

    public string titleScreenLabel = string.Empty;
    public string titleInDevStr = "This game is still in development";
}
