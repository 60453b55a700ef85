/*
 * Logs a snapshot of the save data when the right stick is clicked. Print reads a fixed set of
 * keys from SaveGameSystem.Instance, each as a float or bool, writes "No data" for any key HasData
 * reports missing, and joins them into one multi-line Debug.Log message. Awake and Start remove
 * the component when it is disabled, or when a GnogDebug on the same GameObject says this is not a
 * debug build.
 */
using UnityEngine;
using InControl;

public class DebugPrintSavedValues : MonoBehaviour
{
    bool WasButtonPressed()
    {
        return InputManager.ActiveDevice.RightStickButton.WasPressed;
    }

    void Print()
    {
        SaveGameSystem save = SaveGameSystem.Instance;
        string str = string.Empty;

        // Each line checks HasData before the typed read, so a missing key prints "No data"
        // instead of being read.
        str += "Last Save Time: " + (save.HasData("DATA_LAST_SAVE_TIME") ? save.GetFloat("DATA_LAST_SAVE_TIME").ToString() : "No data");

        str += "\nCompleted bedroom: " + (save.HasData("DATA_LEVEL_COMPLETE_BEDROOM") ? save.GetBool("DATA_LEVEL_COMPLETE_BEDROOM").ToString() : "No data");

        str += "\nCompleted cabin: " + (save.HasData("DATA_LEVEL_COMPLETE_CABIN") ? save.GetBool("DATA_LEVEL_COMPLETE_CABIN").ToString() : "No data");

        str += "\nCompleted candy: " + (save.HasData("DATA_LEVEL_COMPLETE_CANDY") ? save.GetBool("DATA_LEVEL_COMPLETE_CANDY").ToString() : "No data");

        str += "\nCompleted elevator: " + (save.HasData("DATA_LEVEL_COMPLETE_ELEVATOR") ? save.GetBool("DATA_LEVEL_COMPLETE_ELEVATOR").ToString() : "No data");

        str += "\nCompleted lab: " + (save.HasData("DATA_LEVEL_COMPLETE_LAB") ? save.GetBool("DATA_LEVEL_COMPLETE_LAB").ToString() : "No data");

        str += "\nCompleted log: " + (save.HasData("DATA_LEVEL_COMPLETE_LOG") ? save.GetBool("DATA_LEVEL_COMPLETE_LOG").ToString() : "No data");

        str += "\nCompleted shuttle: " + (save.HasData("DATA_LEVEL_COMPLETE_SHUTTLE") ? save.GetBool("DATA_LEVEL_COMPLETE_SHUTTLE").ToString() : "No data");

        str += "\nCompleted submarine: " + (save.HasData("DATA_LEVEL_COMPLETE_SUBMARINE") ? save.GetBool("DATA_LEVEL_COMPLETE_SUBMARINE").ToString() : "No data");

        str += "\nCompleted synth: " + (save.HasData("DATA_LEVEL_COMPLETE_SYNTH") ? save.GetBool("DATA_LEVEL_COMPLETE_SYNTH").ToString() : "No data");

        str += "\nPlayed garage once: " + (save.HasData("DATA_PLAYED_GARAGE_INTRO") ? save.GetBool("DATA_PLAYED_GARAGE_INTRO").ToString() : "No data");

        str += "\nPlayed lvlsel once: " + (save.HasData("DATA_PLAYED_LVLSEL_INTRO") ? save.GetBool("DATA_PLAYED_LVLSEL_INTRO").ToString() : "No data");

        str += "\nGamma: " + (save.HasData("DATA_SAVED_GAMMA_SETTING") ? save.GetFloat("DATA_SAVED_GAMMA_SETTING").ToString() : "No data");

        // Language is read with GetFloat, so it is logged as a number.
        str += "\nLanguage: " + (save.HasData("DATA_SAVED_LANGUAGE_SETTING") ? save.GetFloat("DATA_SAVED_LANGUAGE_SETTING").ToString() : "No data");

        str += "\nMusic vol.: " + (save.HasData("DATA_SAVED_MUSIC_VOL_SETTING")? save.GetFloat("DATA_SAVED_MUSIC_VOL_SETTING").ToString() : "No data");

        str += "\nSfx vol.: " + (save.HasData("DATA_SAVED_SFX_VOL_SETTING") ? save.GetFloat("DATA_SAVED_SFX_VOL_SETTING").ToString() : "No data");

        Debug.Log(str);
    }

    void Awake()
    {
        // Awake runs even on a disabled component, so this is where a disabled one removes itself.
        if (!enabled)
        {
            Destroy(this);
        }
    }

    void Start()
    {
        // Looks for GnogDebug on this GameObject only; if there is none, the component keeps
        // running.
        GnogDebug debug = GetComponent<GnogDebug>();

        if (debug)
        {
            if (!debug.DEBUG_IS_DEBUG_BUILD)
            {
                Destroy(this);
            }
        }
    }

    void Update()
    {
        if (WasButtonPressed())
        {
            Print();
        }
    }
}
