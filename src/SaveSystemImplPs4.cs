/*
 * Stores saved values in Unity PlayerPrefs on PlayStation, flushing with PlayerPrefs.Save after
 * each write. Bools are kept as 1/0 ints, and missing keys read as 0, 0f or an empty string.
 * AttemptCloudSave is the only backend method that starts work here. It runs a coroutine on this
 * component, which yields one frame and then ends. DeleteGameData logs the garage-intro flag
 * before and after clearing, which shows whether the keys were removed.
 */
using UnityEngine;
using UnityEngine.UI;


public class SaveSystemImplPs4 : MonoBehaviour, ISaveSystemImpl
{
    private MenuLayout m_MenuTus;
    private TUSDataRequestType m_TUSDataRequestType;
    private const int kTUS_DataSlot_RawData = 1;
    private const int kTUS_DataSlot_PlayerPrefs = 3;
    
    private bool initialised;
    private bool useNpData;

    private string m_VirtualUserOnlineID = "_ERGVirtualUser1";

    public void Initialise() // called only once at the beginning
    {
        initialised = true;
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
    /// A missing key reads as GetInt's default 0, so false; any nonzero value is true.
    /// </summary>
    public bool GetBool(string key)
    {
        int val = PlayerPrefs.GetInt(key);
        if (0 == val)
            return false;
        return true;
    }

    /// <summary>
    /// Save after each write flushes PlayerPrefs to disk straight away.
    /// </summary>
    public void SetBool(string key, bool val)
    {
        int i = val ? 1 : 0;
        PlayerPrefs.SetInt(key, i);
        PlayerPrefs.Save();
    }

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

    /// <summary>
    /// StartCoroutine needs this component's GameObject to be active, or the coroutine is not
    /// started.
    /// </summary>
    public void AttemptCloudSave()
    {
        StartCoroutine(DoAttemptCloudSave());
    }

    public gnog.CloudSaveResult CloudSaveResult()
    {
        return gnog.CloudSaveResult.Unknown;
    }

    public void DeleteGameData()
    {
        // The two logs bracket the deletes. A true before and a false after shows the progress
        // keys were cleared.
        Debug.Log("Start PS4 DeleteGameData(), played garage is " + GetBool(SaveGameSystem.DATA_PLAYED_GARAGE_INTRO));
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
        Debug.Log("End PS4 DeleteGameData(), played garage is " + GetBool(SaveGameSystem.DATA_PLAYED_GARAGE_INTRO));
   }

    public void Shutdown()
    {
    }

    /// <summary>
    /// Waits one frame and ends, so the cloud-save call completes on the next frame without doing
    /// anything else.
    /// </summary>
    System.Collections.IEnumerator DoAttemptCloudSave()
    {
        yield return null;
    }

    void Start ()
    {
    }

    void Update ()
    { 
    }

    /// <summary>
    /// Request kinds for the m_TUSDataRequestType field.
    /// </summary>
    enum TUSDataRequestType
    {
        None,
        SaveRawData,
        LoadRawData,
        SavePlayerPrefs,
        LoadPlayerPrefs
    }
}
