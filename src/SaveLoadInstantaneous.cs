/*
 * Holds an Animation between two points until told to finish, then removes its own scene.
 * FirstMarker records the normalized time the first time it is called. Each SecondMarker call then
 * jumps back to that time, so the stretch loops until ended is set. Start waits for ended and for
 * playback to stop, then unloads the scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class SaveLoadInstantaneous : MonoBehaviour
{
    [SerializeField] Image image;
    [SerializeField] AnimationClip animClip;
    Animation animComp;
    AnimationState animState;
    public bool ended;
    bool hitFirstMarker;
    float markerTime;
    [SerializeField] float fadeInTime = 0.5f;
    [SerializeField] float fadeOutTime = 0.5f;

    public void FirstMarker()
    {
        if (hitFirstMarker)
            return;

        hitFirstMarker = true;
        // Recorded only once, so later passes through the first point do not move the loop start.
        markerTime = animState.normalizedTime;
    }

    public void SecondMarker()
    {
        if (ended)
            return;

        // After ended is set, playback runs past this point to the clip's end, which the second
        // wait in Start depends on.
        animState.normalizedTime = markerTime;
    }

    IEnumerator Start()
    {
        animComp = GetComponent<Animation>();
        animState = animComp[animClip.name];

        while (false == ended)
            yield return null;

        while (animComp.isPlaying)
            yield return null;

        SceneManager.UnloadSceneAsync(gameObject.scene);
    }
}
