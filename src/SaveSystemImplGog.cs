/*
 * Stores each value as a tagged entry in one ES2 file under Application.persistentDataPath, and is
 * used for GOG PC builds. Every key is turned into an ES2 identifier by GetEsId, so reads, writes,
 * existence checks and deletes all address the same file. Getters check Exists before loading, and
 * return false, -1 or an empty string for keys never saved. OnEnable sets the file path, and it
 * must run before any access.
 */
using UnityEngine;


public class SaveSystemImplGog : MonoBehaviour, ISaveSystemImpl
{
	const string GOG_SAVE_FILE_NAME = "idspispopd.gnog";
	const string GOG_SAVE_PWD = "SAVE_PASSWORD_PLACEHOLDER";

	/// <summary>
	/// Empty until OnEnable runs. Identifiers built before then would lack the directory part.
	/// </summary>
	string saveFilePathAndName;
    bool initialised;

    /// <summary>
    /// Appends the encryption options, the password constant and the key as the tag to the file
    /// path, so all keys share one file and differ only by tag.
    /// </summary>
    string GetEsId(string key)
    {
        return saveFilePathAndName + "?encrypt=true&encryptiontype=obfuscate&password=" +  GOG_SAVE_PWD + "&tag=" + key;
    }

	public void Initialise() // called only once at the beginning
    {
		initialised = true;
        print("[GNOG] Start GOG save system.");
    }

    public bool SaveSystemInitialised()
    {
        return true;
    }

    public bool HasData(string key)
    {
		return ES2.Exists(GetEsId(key));
    }

    public void DeleteKey(string key)
    {
		ES2.Delete(GetEsId(key));
    }


    /// <summary>
    /// Loading only after Exists means a missing tag returns false instead of reaching ES2.Load.
    /// </summary>
    public bool GetBool(string key)
    {
		if (ES2.Exists(GetEsId(key)))
		{
			return ES2.Load<bool>(GetEsId(key));
		}
		return false;
    }

    public void SetBool(string key, bool val)
    {
		ES2.Save<bool>(val, GetEsId(key));
    }

    
    /// <summary>
    /// Keys never saved return -1 here, which matches SaveGameSystem's no-backend value. The
    /// PlayerPrefs backends return 0 instead.
    /// </summary>
    public float GetFloat(string key)
    {
		if (ES2.Exists(GetEsId(key)))
		{
			return ES2.Load<float>(GetEsId(key));
		}
		return -1;
    }

    public void SetFloat(string key, float val)
    {
		ES2.Save<float>(val, GetEsId(key));
    }

    
    public int GetInt(string key)
    {
		if (ES2.Exists(GetEsId(key)))
		{
			return ES2.Load<int>(GetEsId(key));
		}
		return -1;
    }

    public void SetInt(string key, int val)
    {
		ES2.Save<int>(val, GetEsId(key));
    }

    
    public string GetString(string key)
    {
		if (ES2.Exists(GetEsId(key)))
		{
			return ES2.Load<string>(GetEsId(key));
		}
		return string.Empty;
    }

    public void SetString(string key, string val)
    {
		ES2.Save<string>(val, GetEsId(key));
    }

    public void AttemptCloudSave()
    {
        // no cloud on gog
    }

    public gnog.CloudSaveResult CloudSaveResult()
    {
        // no cloud on gog
        return gnog.CloudSaveResult.Unknown;
    }

    /// <summary>
    /// Goes through DeleteKey, so each key is removed by the same tagged identifier used to save
    /// it; settings keys are kept.
    /// </summary>
    public void DeleteGameData()
    {
        DeleteKey(SaveGameSystem.DATA_LAST_SAVE_TIME);
        DeleteKey(SaveGameSystem.DATA_PLAYED_GARAGE_INTRO);
        DeleteKey(SaveGameSystem.DATA_PLAYED_LVLSEL_INTRO);
        DeleteKey(SaveGameSystem.DATA_FINISHED_GAME_ONCE);
        DeleteKey(SaveGameSystem.DATA_LEVEL_COMPLETE_BEDROOM);
        DeleteKey(SaveGameSystem.DATA_LEVEL_COMPLETE_CABIN);
        DeleteKey(SaveGameSystem.DATA_LEVEL_COMPLETE_CANDY);
        DeleteKey(SaveGameSystem.DATA_LEVEL_COMPLETE_ELEVATOR);
        DeleteKey(SaveGameSystem.DATA_LEVEL_COMPLETE_LAB);
        DeleteKey(SaveGameSystem.DATA_LEVEL_COMPLETE_LOG);
        DeleteKey(SaveGameSystem.DATA_LEVEL_COMPLETE_SHUTTLE);
        DeleteKey(SaveGameSystem.DATA_LEVEL_COMPLETE_SUBMARINE);
        DeleteKey(SaveGameSystem.DATA_LEVEL_COMPLETE_SYNTH);
   }

	public void Shutdown()
    {
	}

    /// <summary>
    /// AddComponent on an active object runs OnEnable immediately, so the path is set before
    /// SaveGameSystem.Awake calls Initialise or any read.
    /// </summary>
    void OnEnable()
    {
		saveFilePathAndName = Application.persistentDataPath + "/" + GOG_SAVE_FILE_NAME;
    }
}
