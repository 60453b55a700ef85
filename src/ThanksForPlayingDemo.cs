/*
 * Runs the end-of-demo screen. Start clears PlayerPrefs, fades the logo in over startFadeInTime,
 * then turns the prompt on. Update polls input while the prompt shows. Confirming the restart
 * selection fades the logo out and reloads scene 0 with a full-wipe restart reason. The animating
 * and showingPrompt flags keep input from being read during fades.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ThanksForPlayingDemo : MonoBehaviour
{
    [SerializeField] GameObject musicObj;
    [SerializeField] GameObject logoQuad;
    Renderer logoRenderer;
    [SerializeField] GameObject trailerQuad;

    [SerializeField] Text txtRestart;
    [SerializeField] Text txtTrailer;
    [SerializeField] GameObject trailerObj;
    [SerializeField] Color clrSelected;
    [SerializeField] Color clrUnselected;
    [SerializeField] AnimationClip clipUp;
    [SerializeField] AnimationClip clipDn;


    [SerializeField] float startFadeInTime = 2.0f;
    [SerializeField] float fadeToTrailerTime = 4.0f;
    [SerializeField] float restartFadeOutTime = 2.0f;
    
    
    int selection = 0; // 0 = restart, 1 = trailer
    bool animating = false;
    bool showingPrompt = false;

    void UpdatePrompt()
    {
        // Ignores input while a fade is running.
        if (animating)
            return;

        // Mouse click, Return, Space or release of the joystick action button confirms the current
        // selection.
        if ( Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Return)  || Input.GetKeyDown(KeyCode.Space) || JoystickControls.ActionButton.WasReleased )
        {
            if (0 == selection)
            {
                // Cleared before the coroutine starts, so Update stops calling this and the
                // restart cannot be started twice.
                showingPrompt = false;

				StartCoroutine( DoRestart() );
				return;
            }
            else if ( 1 == selection )
            {
                showingPrompt = false;

				return;
            }
            else
            {
                Debug.LogError("Wrong selection thing.");
            }
        }
    }

	IEnumerator DoRestart()
	{
		var startTime = Time.time;
		// Alpha falls from 1 toward 0 over restartFadeOutTime; with 2 seconds, at 0.5 seconds
		// along is 0.25 and alpha is 0.75.
		while ((Time.time - startTime) < restartFadeOutTime)
		{
			var along = (Time.time - startTime) / restartFadeOutTime;
			var clr = logoRenderer.material.color;
			clr.a = 1-along;
			logoRenderer.material.color = clr;
			yield return null;
		}
		yield return null;

		var meta = FindObjectOfType<Meta>();
		if ( meta )
		{
			// Meta is told to wipe everything before scene 0 loads.
			meta.restartReason = Meta.RestartReason.FullWipe;
		}
		Application.LoadLevel(0);
	}

    IEnumerator Start()
    {
		// Wipe everything before restarting the demo. This 
		// fixes a bug where the game reported we had completed
		// all levels. The game would crash as we tried to 
		// load the next level (which doesn't exist)
		PlayerPrefs.DeleteAll();

        // Prompt input stays off until the fade-in finishes.
        animating = true;
        trailerQuad.SetActive(false);

        // Cached here for DoRestart, which can only start after Start sets showingPrompt at its
        // end.
        logoRenderer = logoQuad.GetComponent<Renderer>();


        var startTime = Time.time;
        while ((Time.time - startTime) < startFadeInTime)
        {
            var along = (Time.time - startTime) / startFadeInTime;
            var clr = logoRenderer.material.color;
            // Alpha rises with elapsed time over startFadeInTime.
            clr.a = along;
            logoRenderer.material.color = clr;
            yield return null;
        }
        animating = false;
        showingPrompt = true;
    }

    void Update()
    {
        if ( showingPrompt)
            UpdatePrompt();
    }
    
}
