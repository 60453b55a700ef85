/*
 * Implements gnog.ISaveSystemImpl by storing every key as a separate tagged entry inside one ES2
 * file under Application.persistentDataPath. OnEnable builds the file path, and each read, write
 * and delete goes through GetEsId, which appends the encryption options and the key as the tag, so
 * the path has to be set before any of them runs. Getters check that the tag exists before loading
 * and otherwise return a default of false, -1 or an empty string. DeleteGameData removes a fixed
 * set of progress keys, while the cloud save members and Shutdown do no work here.
 */
using UnityEngine;
using System;

public class SaveSystemImplSteam : MonoBehaviour, gnog.ISaveSystemImpl
{
	/// <summary>
	/// Name of the single save file, joined to persistentDataPath in OnEnable.
	/// </summary>
	const string STEAM_SAVE_FILE_NAME = "idspispopd.gnog";
	const string STEAM_SAVE_PWD = "SAVE_PASSWORD_PLACEHOLDER";

    /// <summary>
    /// Set in OnEnable; every ES2 call depends on it through GetEsId.
    /// </summary>
    private string saveFilePathAndName;
    private bool initialised;


    private string GetEsId(string key)
    {
        return saveFilePathAndName + "?encrypt=true&encryptiontype=obfuscate&password="
           + STEAM_SAVE_PWD + "&tag=" + key;
    }
	// ----------------------------------------------------------------------

	public void Initialise()
	{
        initialised = true;

        print("[GNOG] Start Steam save system.");
	}
	// ----------------------------------------------------------------------
	public bool SaveSystemInitialised()
	{
		return false;
	}
    // ----------------------------------------------------------------------
    public bool HasData(string key)
    {
        return ES2.Exists(GetEsId(key));
    }
	// ----------------------------------------------------------------------
	public void DeleteKey(string key)
    {
        ES2.Delete(GetEsId(key));
    }
    // ----------------------------------------------------------------------
    public bool GetBool(string key)
    {
        // Checks existence before loading, so a missing key yields false instead of loading an
        // absent tag.
        if (ES2.Exists(GetEsId(key)))
            return (ES2.Load<bool>(GetEsId(key)));
        else
            return false;
    }
	// ----------------------------------------------------------------------
	public void SetBool(string key, bool val)
    {
        // Writes the value under this key's tag in the shared save file.
        ES2.Save(val, GetEsId(key));
    }
	// ----------------------------------------------------------------------
	public float GetFloat(string key)
    {
        // A missing key returns -1, so a stored -1 reads the same as no data.
        if (ES2.Exists(GetEsId(key)))
            return (ES2.Load<float>(GetEsId(key)));
        else
            return -1;
    }
	// ----------------------------------------------------------------------
	public void SetFloat(string key, float val)
    {
        ES2.Save(val, GetEsId(key));
    }
	// ----------------------------------------------------------------------
	public int GetInt(string key)
    {
        // Same rule as GetFloat: a missing key gives -1.
        if (ES2.Exists(GetEsId(key)))
            return (ES2.Load<int>(GetEsId(key)));
        else
            return -1;
    }
	// ----------------------------------------------------------------------
	public void SetInt(string key, int val)
    {
        ES2.Save(val, GetEsId(key));
    }
	// ----------------------------------------------------------------------
	public string GetString(string key)
    {
        // A missing key gives String.Empty.
        if (ES2.Exists(GetEsId(key)))
            return (ES2.Load<string>(GetEsId(key)));
        else
            return String.Empty;
    }
	// ----------------------------------------------------------------------
	public void SetString(string key, string val)
    {
        ES2.Save(val, GetEsId(key));
    }
	// ----------------------------------------------------------------------
	public void AttemptCloudSave()
	{
	}
	// ----------------------------------------------------------------------
	public gnog.CloudSaveResult CloudSaveResult()
	{
		// AttemptCloudSave does nothing, so the result reported here is Unknown in every case.
		return gnog.CloudSaveResult.Unknown;
	}
	// ----------------------------------------------------------------------
	public void DeleteGameData()
    {
        // Deletes the listed keys one by one; any key not named here stays in the file.
        DeleteKey("DATA_LAST_SAVE_TIME");
        DeleteKey("DATA_PLAYED_GARAGE_INTRO");
        DeleteKey("DATA_PLAYED_LVLSEL_INTRO");
        DeleteKey("DATA_FINISHED_GAME_ONCE");

        // One completion flag for each level.
        DeleteKey("DATA_LEVEL_COMPLETE_BEDROOM");
        DeleteKey("DATA_LEVEL_COMPLETE_CABIN");
        DeleteKey("DATA_LEVEL_COMPLETE_CANDY");
        DeleteKey("DATA_LEVEL_COMPLETE_ELEVATOR");
        DeleteKey("DATA_LEVEL_COMPLETE_LAB");
        DeleteKey("DATA_LEVEL_COMPLETE_LOG");
        DeleteKey("DATA_LEVEL_COMPLETE_SHUTTLE");
        DeleteKey("DATA_LEVEL_COMPLETE_SUBMARINE");
        DeleteKey("DATA_LEVEL_COMPLETE_SYNTH");
    }
	// ----------------------------------------------------------------------
	public void Shutdown()
	{
	}
	// ----------------------------------------------------------------------
	private void OnEnable()
	{
		// Runs when the component is enabled, before the save calls that need the path; enabling
		// it again rebuilds the same path.
		saveFilePathAndName = Application.persistentDataPath + "/" + STEAM_SAVE_FILE_NAME;
	}
}
