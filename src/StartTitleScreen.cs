/*
 * Holds two GameLevel references; its Start coroutine only waits one frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class StartTitleScreen : MonoBehaviour
{
    public GameLevel firstTitle;
    public GameLevel returnTitle;

    IEnumerator Start()
    {
        yield return null;

    }

}
