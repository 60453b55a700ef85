/*
 * Stores saved values in Unity PlayerPrefs for iOS devices. Bools are kept as 1/0 ints, and
 * missing keys read as the PlayerPrefs defaults 0, 0f or an empty string. Unlike the other
 * PlayerPrefs backends, its setters do not call PlayerPrefs.Save.
 */
using UnityEngine;


public class SaveSystemImplIos : MonoBehaviour, ISaveSystemImpl
{
    private bool initialised;
    private bool useNpData;

    public void Initialise() // called only once at the beginning
    {
        initialised = true;
        print("[GNOG]: Start default standalone save system.");
    }

    public bool SaveSystemInitialised()
    {
        return initialised;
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
    /// A missing key gives GetInt's default 0, so it reads as false; any nonzero value reads as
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
    /// No PlayerPrefs.Save follows, so the value reaches disk when Unity next saves PlayerPrefs,
    /// such as on a normal quit. Until then it is only readable within this session.
    /// </summary>
    public void SetBool(string key, bool val)
    {
        PlayerPrefs.SetInt(key, val ? 1 : 0);
    }

    /// <summary>
    /// A key never saved returns 0f, not -1.
    /// </summary>
    public float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(key);
    }

    public void SetFloat(string key, float val)
    {
        PlayerPrefs.SetFloat(key, val);
    }

    public int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public void SetInt(string key, int val)
    {
        PlayerPrefs.SetInt(key, val);
    }

    public string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public void SetString(string key, string val)
    {
        PlayerPrefs.SetString(key, val);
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
    /// Removes the progress keys only; the settings keys stay stored.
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

    void Start()
    {
    }

    void Update()
    {
    }
}
