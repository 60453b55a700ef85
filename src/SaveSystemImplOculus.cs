/*
 * Stores saved values in Unity PlayerPrefs for Oculus PC builds, and SaveGameSystem pairs it with
 * the Oculus social platform. Each setter flushes to disk with PlayerPrefs.Save immediately. Bools
 * are stored as 1/0 ints. Missing keys read as 0, 0f or an empty string.
 */
using UnityEngine;


public class SaveSystemImplOculus : MonoBehaviour, ISaveSystemImpl
{
	const string OCULUS_SAVE_FILE_NAME = "idspispopd.gnog";
	const string OCULUS_SAVE_PWD = "SAVE_PASSWORD_PLACEHOLDER";
	bool initialised;

	public void Initialise() // called only once at the beginning
    {
        initialised = true;
        print("[GNOG] Start Steam save system.");
    }

    public bool SaveSystemInitialised()
    {
        return false;
    }

    public bool HasData(string key)
    {
		return PlayerPrefs.HasKey(key);
    }

    public void DeleteKey(string key)
    {
		PlayerPrefs.DeleteKey(key);
    }


    /// <summary>
    /// A missing key gives GetInt's default 0 and reads as false; any nonzero stored int reads as
    /// true.
    /// </summary>
    public bool GetBool(string key)
    {
        int val = PlayerPrefs.GetInt(key);
        if (0 == val)
            return false;
        return true;
    }

    /// <summary>
    /// The Save right after each write flushes it to disk at once, so a crash later does not lose
    /// it.
    /// </summary>
    public void SetBool(string key, bool val)
    {
        int i = val ? 1 : 0;
        PlayerPrefs.SetInt(key, i);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A key never saved returns 0, unlike the GOG backend's -1.
    /// </summary>
    public float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(key);
    }

    public void SetFloat(string key, float val)
    {
        PlayerPrefs.SetFloat(key, val);
        PlayerPrefs.Save();
    }

    public int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public void SetInt(string key, int val)
    {
        PlayerPrefs.SetInt(key, val);
        PlayerPrefs.Save();
    }

    public string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public void SetString(string key, string val)
    {
        PlayerPrefs.SetString(key, val);
        PlayerPrefs.Save();
    }


    public void AttemptCloudSave()
    {
        // not available
    }

    public gnog.CloudSaveResult CloudSaveResult()
    {
        return gnog.CloudSaveResult.Unknown;
    }

    /// <summary>
    /// Clears only progress and completion keys, so the audio, gamma, language and battery settings
    /// survive.
    /// </summary>
    public void DeleteGameData()
    {
        PlayerPrefs.DeleteKey(SaveGameSystem.DATA_LAST_SAVE_TIME);
        PlayerPrefs.DeleteKey(SaveGameSystem.DATA_PLAYED_GARAGE_INTRO);
        PlayerPrefs.DeleteKey(SaveGameSystem.DATA_PLAYED_LVLSEL_INTRO);
        PlayerPrefs.DeleteKey(SaveGameSystem.DATA_FINISHED_GAME_ONCE);
        PlayerPrefs.DeleteKey(SaveGameSystem.DATA_LEVEL_COMPLETE_BEDROOM);
        PlayerPrefs.DeleteKey(SaveGameSystem.DATA_LEVEL_COMPLETE_CABIN);
        PlayerPrefs.DeleteKey(SaveGameSystem.DATA_LEVEL_COMPLETE_CANDY);
        PlayerPrefs.DeleteKey(SaveGameSystem.DATA_LEVEL_COMPLETE_ELEVATOR);
        PlayerPrefs.DeleteKey(SaveGameSystem.DATA_LEVEL_COMPLETE_LAB);
        PlayerPrefs.DeleteKey(SaveGameSystem.DATA_LEVEL_COMPLETE_LOG);
        PlayerPrefs.DeleteKey(SaveGameSystem.DATA_LEVEL_COMPLETE_SHUTTLE);
        PlayerPrefs.DeleteKey(SaveGameSystem.DATA_LEVEL_COMPLETE_SUBMARINE);
        PlayerPrefs.DeleteKey(SaveGameSystem.DATA_LEVEL_COMPLETE_SYNTH);
   }

	public void Shutdown()
    {
	}

    void OnEnable()
    {
    }
}
